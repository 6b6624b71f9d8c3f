namespace TesteDll.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/Nferecepcao/NFeRecepcao2.asmx")]
        public string TesteDll_NfeRecepcao2_se_homolog_NfeRecepcao2 {
            get {
                return ((string)(this["TesteDll_NfeRecepcao2_se_homolog_NfeRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeCancelamento/NfeCancelamen" +
            "to2.asmx")]
        public string TesteDll_NfeCancelamento2_se_homolog_NfeCancelamento2 {
            get {
                return ((string)(this["TesteDll_NfeCancelamento2_se_homolog_NfeCancelamento2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeConsulta/NfeConsulta2.asmx" +
            "")]
        public string TesteDll_NfeConsulta2_se_homolog_NfeConsulta2 {
            get {
                return ((string)(this["TesteDll_NfeConsulta2_se_homolog_NfeConsulta2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/nfeinutilizacao/nfeinutilizac" +
            "ao2.asmx")]
        public string TesteDll_NfeInutilizacao2_se_homolog_NfeInutilizacao2 {
            get {
                return ((string)(this["TesteDll_NfeInutilizacao2_se_homolog_NfeInutilizacao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeStatusServico/NfeStatusSe" +
            "rvico2.asmx")]
        public string TesteDll_NfeStatusServico2_homolog_NfeStatusServico2 {
            get {
                return ((string)(this["TesteDll_NfeStatusServico2_homolog_NfeStatusServico2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeRetRecepcao/NfeRetRecepca" +
            "o2.asmx")]
        public string TesteDll_NfeRetRecepcao2_se_homolog_NfeRetRecepcao2 {
            get {
                return ((string)(this["TesteDll_NfeRetRecepcao2_se_homolog_NfeRetRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefazvirtual.rs.gov.br/ws/Nferecepcao/NFeRecepcao2.asmx")]
        public string TesteDll_NfeRecepcao2_se_NfeRecepcao2 {
            get {
                return ((string)(this["TesteDll_NfeRecepcao2_se_NfeRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefazvirtual.rs.gov.br/ws/NfeRetRecepcao/NfeRetRecepcao2.asmx")]
        public string TesteDll_NFeRetRecepcao2_se_NfeRetRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRetRecepcao2_se_NfeRetRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefazvirtual.rs.gov.br/ws/NfeCancelamento/NfeCancelamento2.asmx")]
        public string TesteDll_NFeCancelamento2_se_NfeCancelamento2 {
            get {
                return ((string)(this["TesteDll_NFeCancelamento2_se_NfeCancelamento2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.svrs.rs.gov.br/ws/nfeinutilizacao/nfeinutilizacao2.asmx")]
        public string TesteDll_NFeInutilizacao2_se_NfeInutilizacao2 {
            get {
                return ((string)(this["TesteDll_NFeInutilizacao2_se_NfeInutilizacao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.ba.gov.br/webservices/nfenw/NfeRecepcao2.asmx")]
        public string TesteDll_NFeRecepcao2_ba_NfeRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRecepcao2_ba_NfeRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.ba.gov.br/webservices/nfenw/NfeRetRecepcao2.asmx")]
        public string TesteDll_NFeRetRecepcao2_ba_NfeRetRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRetRecepcao2_ba_NfeRetRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.ba.gov.br/webservices/nfenw/NfeCancelamento2.asmx")]
        public string TesteDll_NFeCancelamento2_ba_NfeCancelamento2 {
            get {
                return ((string)(this["TesteDll_NFeCancelamento2_ba_NfeCancelamento2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.ba.gov.br/webservices/nfenw/NfeInutilizacao2.asmx")]
        public string TesteDll_NFeInutilizacao2_ba_NfeInutilizacao2 {
            get {
                return ((string)(this["TesteDll_NFeInutilizacao2_ba_NfeInutilizacao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.ba.gov.br/webservices/sre/nferecepcaoevento.asmx")]
        public string TesteDll_NFeRecepcaoEvento_ba_RecepcaoEvento {
            get {
                return ((string)(this["TesteDll_NFeRecepcaoEvento_ba_RecepcaoEvento"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.fazenda.sp.gov.br/nfeweb/services/nferecepcao2.asmx")]
        public string TesteDll_NFeRecepcao2_sp_NfeRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRecepcao2_sp_NfeRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.fazenda.sp.gov.br/nfeweb/services/nferetrecepcao2.asmx")]
        public string TesteDll_NFeRetRecepcao2_sp_NfeRetRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRetRecepcao2_sp_NfeRetRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.fazenda.sp.gov.br/nfeweb/services/nfecancelamento2.asmx")]
        public string TesteDll_NfeCancelamento2_sp_NfeCancelamento2 {
            get {
                return ((string)(this["TesteDll_NfeCancelamento2_sp_NfeCancelamento2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.fazenda.sp.gov.br/nfeweb/services/nfeinutilizacao2.asmx")]
        public string TesteDll_NfeInutilizacao2_sp_NfeInutilizacao2 {
            get {
                return ((string)(this["TesteDll_NfeInutilizacao2_sp_NfeInutilizacao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.fazenda.sp.gov.br/ws/recepcaoevento.asmx")]
        public string TesteDll_NFeRecepcaoEvento_sp_RecepcaoEvento {
            get {
                return ((string)(this["TesteDll_NFeRecepcaoEvento_sp_RecepcaoEvento"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://ssefa00029.fazenda.pr.gov.br:8543/nfe/NFeRecepcao2")]
        public string TesteDll_NfeRecepcao2_pr_NfeRecepcao2 {
            get {
                return ((string)(this["TesteDll_NfeRecepcao2_pr_NfeRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://ssefa00030.fazenda.pr.gov.br:8543/nfe/NFeRetRecepcao2")]
        public string TesteDll_NFeRetRecepcao2_pr_NfeRetRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRetRecepcao2_pr_NfeRetRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://ssefa00013.fazenda.pr.gov.br:8443/nfe/NFeCancelamento2")]
        public string TesteDll_NFeCancelamento2_pr_NfeCancelamento2 {
            get {
                return ((string)(this["TesteDll_NFeCancelamento2_pr_NfeCancelamento2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://ssefa00029.fazenda.pr.gov.br:8543/nfe/NFeInutilizacao2")]
        public string TesteDll_NFeInutilizacao2_pr_NfeInutilizacao2 {
            get {
                return ((string)(this["TesteDll_NFeInutilizacao2_pr_NfeInutilizacao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeRecepcao2")]
        public string TesteDll_NFeRecepcao2_mt_NfeRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRecepcao2_mt_NfeRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeRetRecepcao2")]
        public string TesteDll_NFeRetRecepcao_mt_NfeRetRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRetRecepcao_mt_NfeRetRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeCancelamento2")]
        public string TesteDll_NFeCancelamento2_mt_NfeCancelamento2 {
            get {
                return ((string)(this["TesteDll_NFeCancelamento2_mt_NfeCancelamento2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeInutilizacao2")]
        public string TesteDll_NFeInutilizacao2_mt_NfeInutilizacao2 {
            get {
                return ((string)(this["TesteDll_NFeInutilizacao2_mt_NfeInutilizacao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.mt.gov.br/nfews/v2/services/RecepcaoEvento")]
        public string TesteDll_NFeRecepcaoEvento_mt_RecepcaoEvento {
            get {
                return ((string)(this["TesteDll_NFeRecepcaoEvento_mt_RecepcaoEvento"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeRecepcao2")]
        public string TesteDll_NFeRecepcao2_go_NfeRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRecepcao2_go_NfeRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeRetRecepcao2")]
        public string TesteDll_NFeRetRecepcao2_go_NfeRetRecepcao2 {
            get {
                return ((string)(this["TesteDll_NFeRetRecepcao2_go_NfeRetRecepcao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeCancelamento2")]
        public string TesteDll_NFeCancelamento_go_NfeCancelamento2 {
            get {
                return ((string)(this["TesteDll_NFeCancelamento_go_NfeCancelamento2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeInutilizacao2")]
        public string TesteDll_NFeInutilizacao2_go_NfeInutilizacao2 {
            get {
                return ((string)(this["TesteDll_NFeInutilizacao2_go_NfeInutilizacao2"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeRecepcaoEvento")]
        public string TesteDll_NFeRecepcaoEvento_go_NfeRecepcaoEvento {
            get {
                return ((string)(this["TesteDll_NFeRecepcaoEvento_go_NfeRecepcaoEvento"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/recepcaoevento/recepcaoevento" +
            ".asmx")]
        public string TesteDll_NFeRecepcaoEvento_homolog_RecepcaoEvento {
            get {
                return ((string)(this["TesteDll_NFeRecepcaoEvento_homolog_RecepcaoEvento"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefazvirtual.rs.gov.br/ws/recepcaoevento/recepcaoevento.asmx")]
        public string TesteDll_NFeRecepcaoEvento_se_RecepcaoEvento {
            get {
                return ((string)(this["TesteDll_NFeRecepcaoEvento_se_RecepcaoEvento"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://aracajuse.webiss.com.br/servicos/wsnfse/NfseServices.svc")]
        public string TesteDll_NFSe_v107_ws_NfseServices {
            get {
                return ((string)(this["TesteDll_NFSe_v107_ws_NfseServices"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://aracajuse.webiss.com.br/servicos/wsnfse_homolog/NfseServices.svc")]
        public string TesteDll_NFSe_v107_ws_homolog_NfseServices {
            get {
                return ((string)(this["TesteDll_NFSe_v107_ws_homolog_NfseServices"]));
            }
        }
    }
}
