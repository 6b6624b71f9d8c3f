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
    public class TRetConsCadInfConsInfCad : INotifyPropertyChanged {
        
        public string IE;
        
        [XmlChoiceIdentifierAttribute("ItemElementName")]
        [XmlElementAttribute("CNPJ", typeof(string))]
        [XmlElementAttribute("CPF", typeof(string))]
        public string Item;
        
        [XmlIgnoreAttribute()]
        public ItemChoiceType3 ItemElementName;
        
        public TUf UF;
        
        public TRetConsCadInfConsInfCadCSit cSit;
        
        public TRetConsCadInfConsInfCadIndCredNFe indCredNFe;
        
        public TRetConsCadInfConsInfCadIndCredCTe indCredCTe;
        
        public string xNome;
        
        public string xFant;
        
        [XmlElementAttribute(DataType="token")]
        public string xRegApur;
        
        [XmlElementAttribute(DataType="token")]
        public string CNAE;
        
        [XmlElementAttribute(DataType="date")]
        public System.DateTime dIniAtiv;
        
        [XmlIgnoreAttribute()]
        public bool dIniAtivSpecified;
        
        [XmlElementAttribute(DataType="date")]
        public System.DateTime dUltSit;
        
        [XmlIgnoreAttribute()]
        public bool dUltSitSpecified;
        
        [XmlElementAttribute(DataType="date")]
        public System.DateTime dBaixa;
        
        [XmlIgnoreAttribute()]
        public bool dBaixaSpecified;
        
        public string IEUnica;
        
        public string IEAtual;
        
        public TEndereco ender;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
