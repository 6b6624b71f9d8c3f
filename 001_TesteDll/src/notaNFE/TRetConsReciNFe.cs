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
    [XmlRootAttribute("retConsReciNFe", Namespace="http://www.portalfiscal.inf.br/nfe", IsNullable=false)]
    public class TRetConsReciNFe : INotifyPropertyChanged {
        
        public TAmb tpAmb;
        
        public string verAplic;
        
        public string nRec;
        
        public string cStat;
        
        public string xMotivo;
        
        public TCodUfIBGE cUF;
        
        public string cMsg;
        
        public string xMsg;
        
        [XmlElementAttribute("protNFe")]
        public TProtNFe[] protNFe;
        
        [XmlAttributeAttribute()]
        public string versao;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
