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
    [XmlTypeAttribute(Namespace="http://www.portalfiscal.inf.br/nfe")]
    public class TEndereco : INotifyPropertyChanged {
        
        public string xLgr;
        
        public string nro;
        
        public string xCpl;
        
        public string xBairro;
        
        public string cMun;
        
        public string xMun;
        
        public TUf UF;
        
        public string CEP;
        
        public Tpais cPais;
        
        [XmlIgnoreAttribute()]
        public bool cPaisSpecified;
        
        public string xPais;
        
        public string fone;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
