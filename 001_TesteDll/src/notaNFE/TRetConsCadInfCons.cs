namespace notaNFE {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    
    
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.portalfiscal.inf.br/nfe")]
    public class TRetConsCadInfCons : INotifyPropertyChanged {
        
        public string verAplic;
        
        public string cStat;
        
        public string xMotivo;
        
        public TUfCons UF;
        
        [XmlElementAttribute("CNPJ", typeof(string))]
        [XmlElementAttribute("IE", typeof(string))]
        [XmlElementAttribute("CPF", typeof(string))]
        [XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item;
        
        [XmlIgnoreAttribute()]
        public ItemChoiceType2 ItemElementName;
        
        public System.DateTime dhCons;
        
        public TCodUfIBGE cUF;
        
        [XmlElementAttribute("infCad")]
        public TRetConsCadInfConsInfCad[] infCad;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
