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
    public class TRetEventoInfEvento : INotifyPropertyChanged {
        
        public TAmb tpAmb;
        
        public string verAplic;
        
        public TCOrgaoIBGE cOrgao;
        
        public string cStat;
        
        public string xMotivo;
        
        public string chNFe;
        
        public string tpEvento;
        
        public string xEvento;
        
        public string nSeqEvento;
        
        [XmlElementAttribute("CPFDest", typeof(string))]
        [XmlElementAttribute("CNPJDest", typeof(string))]
        [XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item;
        
        [XmlIgnoreAttribute()]
        public ItemChoiceType1 ItemElementName;
        
        public string emailDest;
        
        public string dhRegEvento;
        
        public string nProt;
        
        [XmlAttributeAttribute(DataType="ID")]
        public string Id;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
