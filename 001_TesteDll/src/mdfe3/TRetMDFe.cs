using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace mdfe3 {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.portalfiscal.inf.br/mdfe")]
    [System.Xml.Serialization.XmlRootAttribute("retMDFe", Namespace="http://www.portalfiscal.inf.br/mdfe", IsNullable=false)]
    public class TRetMDFe : object, System.ComponentModel.INotifyPropertyChanged {
        
        public TAmb tpAmb;
        
        public TCodUfIBGE cUF;
        
        public string verAplic;
        
        public string cStat;
        
        public string xMotivo;
        
        public TProtMDFe protMDFe;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string versao;
        
        [field:NonSerializedAttribute()]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
