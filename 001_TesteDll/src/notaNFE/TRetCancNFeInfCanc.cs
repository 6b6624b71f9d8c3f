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
    public class TRetCancNFeInfCanc : INotifyPropertyChanged {
        
        public TAmb tpAmb;
        
        public string verAplic;
        
        public string cStat;
        
        public string xMotivo;
        
        public TCodUfIBGE cUF;
        
        public string chNFe;
        
        public System.DateTime dhRecbto;
        
        [XmlIgnoreAttribute()]
        public bool dhRecbtoSpecified;
        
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
