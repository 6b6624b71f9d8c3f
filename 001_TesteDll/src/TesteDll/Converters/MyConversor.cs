using System;

namespace TesteDll.Converters
{
    /// <summary>
    /// Every converter here follows one pattern: start from a fixed default, then let Enum.TryParse
    /// overwrite it. A code that matches no member returns that default and raises no error.
    /// </summary>
    public static class MyConversor
    {
        /// <summary>
        ///  Converter a chave de acesso, para pegar a CDV;
        /// </summary>
        public static string GetCDV(this string chaveAcesso)
        {
            // Takes only the last character of the key. An empty string makes Substring throw
            // ArgumentOutOfRangeException, and so does a null one, through Length.
            return chaveAcesso.Substring(chaveAcesso.Length - 1);
        }

        /// <summary>
        ///  Converter a chave de acesso, para pegar a CNF NFE
        /// </summary>
        public static string GetCNFE(this string chaveAcesso)
        {
            // Takes the 8 characters that sit just before the final one. For a 44-character key
            // that is positions 35 to 42, zero-based. Keys shorter than 9 characters throw.
            return chaveAcesso.Substring(chaveAcesso.Length - 9, 8);
        }

        /// <summary>
        ///  Evento / Converter o UF Emitente para tipo especifico necessário para criar o xml de nota fiscal
        /// </summary>
        public static notaNFE3.TUfEmi GetEstadoEmi(this string uf)
        {
            notaNFE3.TUfEmi tufEmi = notaNFE3.TUfEmi.AC;

            // Enum.TryParse writes default(TUfEmi) to the out variable when parsing fails, so the
            // AC set above is not what comes back on failure. The result is whatever member has
            // the value 0. A null or empty uf also fails and lands there.
            Enum.TryParse(uf, true, out tufEmi);

            return tufEmi;
        }

        public static notaNFE3.TUf GetEstado(this string uf)
        {
            notaNFE3.TUf tufEmi = notaNFE3.TUf.AC;
            // A failed parse overwrites the AC default with default(TUf), which is the member
            // whose value is 0.
            Enum.TryParse(uf, true, out tufEmi);

            return tufEmi;
        }

        /// <summary>
        ///  Referente ao Tipo UF
        /// </summary>
        public static notaNFE3.TCodUfIBGE GetTCodUfIBGE(this string valor)
        {
            notaNFE3.TCodUfIBGE tCodUfIBGE = notaNFE3.TCodUfIBGE.Item11;
            // Enum members are named "Item" plus the numeric code, so the prefix is needed to
            // match. For example, "35" becomes "Item35". A failed parse returns the zero-valued
            // member, not Item11.
            Enum.TryParse("Item" + valor, true, out tCodUfIBGE);

            return tCodUfIBGE;
        }

        /// <summary>
        /// AntigoPaisToPaisEmi - Procura de 1 a 4 caracterers no interio coom o código 
        /// </summary>
        public static notaNFE3.TEnderEmiCPais GetCPais(this int idPais)
        {
            notaNFE3.TEnderEmiCPais pais = notaNFE3.TEnderEmiCPais.Item1058;
            // Parsing also accepts a plain integer string, so a prefix followed by a number still
            // goes through member names only. An unknown country code gives the zero-valued member
            // instead of Item1058.
            Enum.TryParse("Item" + idPais.ToString(), true, out pais);

            return pais;
        }

        public static notaNFE3.TEnderEmiCPais GetCPais(this string idPais)
        {
            notaNFE3.TEnderEmiCPais pais = notaNFE3.TEnderEmiCPais.Item1058;
            // The string overload adds no padding, so "01058" looks for "Item01058" and does not
            // match Item1058.
            Enum.TryParse("Item" + idPais, true, out pais);
            
            return pais;
        }

        public static notaNFE3.Tpais GetTPais(this string idPais)
        {
            notaNFE3.Tpais pais = notaNFE3.Tpais.Item132;
            // A failure returns the zero-valued member of Tpais, not Item132.
            Enum.TryParse("Item" + idPais, true, out pais);
            return pais;
        }


        public static notaNFE3.TCfop GetTCfop(this string idCFOP)
        {
            notaNFE3.TCfop cfop = notaNFE3.TCfop.Item1101;
            // Pads to 4 digits so that a short code still matches a four-digit member: "101"
            // becomes "Item0101". Null throws NullReferenceException on PadLeft.
            Enum.TryParse("Item" + idCFOP.PadLeft(4, '0'), true, out cfop);
            return cfop;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeIdeIndPag - Para caso não tenha nada informado usar 0 - Pagamento à vista
        /// </summary>
        public static notaNFE3.TNFeInfNFeIdeIndPag GetTIdeIndPag(this int ideIndPag)
        {
            notaNFE3.TNFeInfNFeIdeIndPag tNFeInfNFeIdeIndPag = notaNFE3.TNFeInfNFeIdeIndPag.Item0;
            
            // The code is not padded, so only codes written exactly as in the member names match.
            // On failure, the Item0 default is replaced by the zero-valued member.
            Enum.TryParse("Item" + ideIndPag.ToString(), true, out tNFeInfNFeIdeIndPag);
            return tNFeInfNFeIdeIndPag;
        }

        public static notaNFE3.TMod GetTMod(this string valor)
        {
            notaNFE3.TMod tMod = notaNFE3.TMod.Item55;
            Enum.TryParse("Item" + valor, true, out tMod);
            return tMod;

        }

        /// <summary>
        ///  PARA EXPORT ERROR: Tipo Saida, = 1 / Tipo Entrada = 0
        /// </summary>
        public static notaNFE3.TNFeInfNFeIdeTpNF GetTIdeTpNF(this int valor)
        {
            notaNFE3.TNFeInfNFeIdeTpNF tNFeInfNFeIdeIndPag = notaNFE3.TNFeInfNFeIdeTpNF.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out tNFeInfNFeIdeIndPag);
            return tNFeInfNFeIdeIndPag;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeIdeTpImp - Para caso não tenha indicado no XML usar 0
        /// </summary>
        public static notaNFE3.TNFeInfNFeIdeTpImp GetTIdeTpImp(this int valor)
        {
            notaNFE3.TNFeInfNFeIdeTpImp tIdeTpImp = notaNFE3.TNFeInfNFeIdeTpImp.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out tIdeTpImp);
            return tIdeTpImp;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeIdeTpEmis - Para caso não tenha nada informado usar 1 - Normal
        /// </summary>
        public static notaNFE3.TNFeInfNFeIdeTpEmis GetTIdeTpEmis(this int valor)
        {
            notaNFE3.TNFeInfNFeIdeTpEmis tIdeTpEmis = notaNFE3.TNFeInfNFeIdeTpEmis.Item1;
            // When the code is unknown, the zero-valued member comes back rather than Item1,
            // unless Item1 itself has the value 0.
            Enum.TryParse("Item" + valor.ToString(), true, out tIdeTpEmis);
            return tIdeTpEmis;
        }

        /// <summary>
        /// retorna o tipo de TEnderEmiXPais - Caso não tenha nada informado usar Brasil
        /// </summary>
        public static notaNFE3.TEnderEmiXPais GetEmiXPais(this string valor)
        {
            notaNFE3.TEnderEmiXPais emiXPais = notaNFE3.TEnderEmiXPais.Brasil;
            // Only member names that start with "Item" can match here, so a name such as "Brasil"
            // passed in never parses. The result is then the zero-valued member.
            Enum.TryParse("Item" + valor.ToString(), true, out emiXPais);
            return emiXPais;
        }

        /// <summary>
        /// retorna o tipo de TFinNFe - Caso não tenha nada informado usar Normal
        /// </summary>
        public static notaNFE3.TFinNFe GetTFinNFe(this int valor)
        {
            notaNFE3.TFinNFe tfinNFe = notaNFE3.TFinNFe.Item1;
            // An unknown purpose code yields the member with value 0, not the Item1 default.
            Enum.TryParse("Item" + valor.ToString(), true, out tfinNFe);
            return tfinNFe;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeEmitCRT - Caso não tenha nada informado usar 1
        /// </summary>
        public static notaNFE3.TNFeInfNFeEmitCRT GetTEmitCRT(this int valor)
        {
            // An unknown CRT yields the member with value 0, not Item1.
            notaNFE3.TNFeInfNFeEmitCRT emitCRT = notaNFE3.TNFeInfNFeEmitCRT.Item1;
            Enum.TryParse("Item" + valor.ToString(), true, out emitCRT);
            return emitCRT;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeDetImpostoICMSICMS00ModBC - Caso não tenha nada informado usar Margem Valor Agregado (%)
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS00ModBC GetTDetImpostoICMSICMS00ModBC(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS00ModBC modBC = notaNFE3.TNFeInfNFeDetImpostoICMSICMS00ModBC.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBC);
            return modBC;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeDetImpostoICMSICMSPartModBC - Caso não tenha nada informado usar Margem Valor Agregado (%)
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMSPartModBC GetTDetImpostoICMSICMSPartModBC(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMSPartModBC modBC = notaNFE3.TNFeInfNFeDetImpostoICMSICMSPartModBC.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBC);
            return modBC;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeDetImpostoICMSICMS10ModBC - Caso não tenha nada informado usar Margem Valor Agregado (%)
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS10ModBC GetTDetImpostoICMSICMS10ModBC(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS10ModBC modBC = notaNFE3.TNFeInfNFeDetImpostoICMSICMS10ModBC.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBC);
            return modBC;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeDetImpostoICMSICMS20ModBC - Caso não tenha nada informado usar Margem Valor Agregado (%)
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS20ModBC GetTDetImpostoICMSICMS20ModBC(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS20ModBC modBC = notaNFE3.TNFeInfNFeDetImpostoICMSICMS20ModBC.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBC);
            return modBC;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeDetImpostoICMSICMS70ModBC - Caso não tenha nada informado usar Margem Valor Agregado (%)
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS70ModBC GetTDetImpostoICMSICMS70ModBC(this string valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS70ModBC modBC = notaNFE3.TNFeInfNFeDetImpostoICMSICMS70ModBC.Item0;
            // This one takes a string, so a leading zero or whitespace in valor stops the match.
            Enum.TryParse("Item" + valor, true, out modBC);
            return modBC;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeDetImpostoICMSICMS90ModBC - Caso não tenha nada informado usar Margem Valor Agregado (%)
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS90ModBC GetTDetImpostoICMSICMS90ModBC(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS90ModBC modBC = notaNFE3.TNFeInfNFeDetImpostoICMSICMS90ModBC.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBC);
            return modBC;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeDetImpostoICMSICMSSN900ModBC - Caso não tenha nada informado usar Margem Valor Agregado (%)
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN900ModBC GetTDetImpostoICMSICMSSN900ModBC(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN900ModBC modBC = notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN900ModBC.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBC);
            return modBC;
        }

        /// <summary>
        /// retorna o tipo de TNFeInfNFeDetImpostoICMSICMSPartModBCST - Caso não tenha nada informado usar 0
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMSPartModBCST GetTDetImpostoICMSICMSPartModBCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMSPartModBCST modBCST = notaNFE3.TNFeInfNFeDetImpostoICMSICMSPartModBCST.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBCST);
            return modBCST;
        }

        /// <summary>
        /// Nome da Regra: Retorna o tipo de TNFeInfNFeDetImpostoICMSICMS10ModBCST - Caso não tenha nada informado usar 0
        /// Descrição da Regra: Codigo selecionado no campo Aliquota de substituição
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS10ModBCST GetTDetImpostoICMSICMS10ModBCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS10ModBCST modBCST = notaNFE3.TNFeInfNFeDetImpostoICMSICMS10ModBCST.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBCST);
            return modBCST;
        }

        /// <summary>
        /// Nome da Regra: Retorna o tipo de TNFeInfNFeDetImpostoICMSICMS30ModBCST - Caso não tenha nada informado usar 0
        /// Descrição da Regra: Codigo selecionado no campo Aliquota de substituição
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS30ModBCST GetTDetImpostoICMSICMS30ModBCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS30ModBCST modBCST = notaNFE3.TNFeInfNFeDetImpostoICMSICMS30ModBCST.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBCST);
            return modBCST;
        }

        /// <summary>
        /// Nome da Regra: Retorna o tipo de TNFeInfNFeDetImpostoICMSICMS70ModBCST - Caso não tenha nada informado usar 0
        /// Descrição da Regra: Codigo selecionado no campo Aliquota de substituição
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS70ModBCST GetTDetImpostoICMSICMS70ModBCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS70ModBCST modBCST = notaNFE3.TNFeInfNFeDetImpostoICMSICMS70ModBCST.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBCST);
            return modBCST;

        }

        /// <summary>
        /// Nome da Regra: Retorna o tipo de TNFeInfNFeDetImpostoICMSICMS90ModBCST - Caso não tenha nada informado usar 0
        /// Descrição da Regra: Codigo selecionado no campo Aliquota de substituição
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS90ModBCST GetTDetImpostoICMSICMS90ModBCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS90ModBCST modBCST = notaNFE3.TNFeInfNFeDetImpostoICMSICMS90ModBCST.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBCST);
            return modBCST;
        }

        /// <summary>
        /// Nome da Regra: Retorna o tipo de TNFeInfNFeDetImpostoICMSICMSSN201ModBCST - Caso não tenha nada informado usar 0
        /// Descrição da Regra: Codigo selecionado no campo Aliquota de substituição
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN201ModBCST GetTDetImpostoICMSICMSSN201ModBCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN201ModBCST modBCST = notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN201ModBCST.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBCST);
            return modBCST;
        }

        /// <summary>
        /// Nome da Regra: Retorna o tipo de TNFeInfNFeDetImpostoICMSICMSSN202ModBCST - Caso não tenha nada informado usar 0
        /// Descrição da Regra: Codigo selecionado no campo Aliquota de substituição
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN202ModBCST GetTDetImpostoICMSICMSSN202ModBCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN202ModBCST modBCST = notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN202ModBCST.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBCST);
            return modBCST;
        }

        /// <summary>
        /// Nome da Regra: Retorna o tipo de TNFeInfNFeDetImpostoICMSICMSSN900ModBCST - Caso não tenha nada informado usar 0
        /// Descrição da Regra: Codigo selecionado no campo Aliquota de substituição
        /// </summary>
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN900ModBCST GetTDetImpostoICMSICMSSN900ModBCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN900ModBCST modBCST = notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN900ModBCST.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out modBCST);
            return modBCST;
        }

        /// <summary>
        /// Nome da Regra: Retorna o tipo de Torig - Caso não tenha nada informado usar Nacional
        /// Descrição da Regra: Codigo selecionado no campo Origem da mercadoria
        /// </summary>
        public static notaNFE3.Torig GetTOrigem(this int valor)
        {
            notaNFE3.Torig torig = notaNFE3.Torig.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out torig);
            return torig;
        }

        public static notaNFE3.TNFeInfNFeDetImpostoPISPISAliqCST GetTDetImpostoPISPISAliqCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoPISPISAliqCST torig = notaNFE3.TNFeInfNFeDetImpostoPISPISAliqCST.Item01;
            // CST codes in these enums have two digits, so 1 is padded to "Item01". A failure
            // yields the zero-valued member, not Item01.
            Enum.TryParse("Item" + valor.ToString().PadLeft(2, '0'), true, out torig);
            return torig;
        }

        public static notaNFE3.TNFeInfNFeDetImpostoPISPISNTCST GetTDetImpostoPISPISNTCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoPISPISNTCST torig = notaNFE3.TNFeInfNFeDetImpostoPISPISNTCST.Item04;
            // Pads to two digits: 4 becomes "Item04".
            Enum.TryParse("Item" + valor.ToString().PadLeft(2, '0'), true, out torig);
            return torig;
        }

        public static notaNFE3.TNFeInfNFeDetImpostoPISPISOutrCST GetTDetImpostoPISPISOutrCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoPISPISOutrCST torig = notaNFE3.TNFeInfNFeDetImpostoPISPISOutrCST.Item49;
            // Pads to two digits, for example 49 becomes "Item49". An unknown CST yields the
            // zero-valued member.
            Enum.TryParse("Item" + valor.ToString().PadLeft(2, '0'), true, out torig);
            return torig;
        }

        public static notaNFE3.TNFeInfNFeDetImpostoCOFINSCOFINSAliqCST GetTDetImpostoCOFINSCOFINSAliqCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoCOFINSCOFINSAliqCST torig = notaNFE3.TNFeInfNFeDetImpostoCOFINSCOFINSAliqCST.Item01;
            Enum.TryParse("Item" + valor.ToString().PadLeft(2, '0'), true, out torig);
            return torig;
        }

        public static notaNFE3.TAmb GetNFEConsTAmb(this int valor)
        {
            notaNFE3.TAmb tAmb = notaNFE3.TAmb.Item1;
            // An unknown environment code yields the zero-valued member, not Item1.
            Enum.TryParse("Item" + valor.ToString(), true, out tAmb);
            return tAmb;
        }

        // QUANDO EXISTIR ESTE CAMPO, PreencherPIS.Item03,    preencherCOFINS.Item03
        public static notaNFE3.TNFeInfNFeDetImpostoPISPISQtdeCST GetTDetImpostoPISPISQtdeCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoPISPISQtdeCST tDetImpostoPISPISQtdeCST = notaNFE3.TNFeInfNFeDetImpostoPISPISQtdeCST.Item03;
            // Pads to two digits: 3 becomes "Item03".
            Enum.TryParse("Item" + valor.ToString().PadLeft(2, '0'), true, out tDetImpostoPISPISQtdeCST);
            return tDetImpostoPISPISQtdeCST;
        }

        // QUANDO EXISTIR ESTE CAMPO, preencherCOFINS.Item03
        public static notaNFE3.TNFeInfNFeDetImpostoCOFINSCOFINSQtdeCST GetTDetImpostoCOFINSCOFINSQtdeCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoCOFINSCOFINSQtdeCST tDetImpostoPISPISQtdeCST = notaNFE3.TNFeInfNFeDetImpostoCOFINSCOFINSQtdeCST.Item03;
            Enum.TryParse("Item" + valor.ToString().PadLeft(2, '0'), true, out tDetImpostoPISPISQtdeCST);
            return tDetImpostoPISPISQtdeCST;
        }

        public static notaNFE3.TNFeInfNFeDetImpostoCOFINSCOFINSNTCST GetTDetImpostoCOFINSCOFINSNTCST(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoCOFINSCOFINSNTCST tDetImpostoPISPISQtdeCST = notaNFE3.TNFeInfNFeDetImpostoCOFINSCOFINSNTCST.Item04;
            Enum.TryParse("Item" + valor.ToString().PadLeft(2, '0'), true, out tDetImpostoPISPISQtdeCST);
            return tDetImpostoPISPISQtdeCST;
        }

        public static notaNFE3.TNFeInfNFeTranspModFrete GetTNFeInfNFeTranspModFrete(this int valor)
        {
            notaNFE3.TNFeInfNFeTranspModFrete tNFeInfNFeTranspModFrete = notaNFE3.TNFeInfNFeTranspModFrete.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out tNFeInfNFeTranspModFrete);
            return tNFeInfNFeTranspModFrete;
        }

        public static notaNFE3.TCListServ GetTCListServ(this int valor)
        {
            notaNFE3.TCListServ torig = notaNFE3.TCListServ.Item0101;
            // Pads to 4 digits so that 101 becomes "Item0101", as in the member names.
            Enum.TryParse("Item" + valor.ToString().PadLeft(4, '0'), true, out torig);
            return torig;
        }

        //CST = 30;40;41

        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS40MotDesICMS GetTDetImpostoICMSICMS40MotDesICMS(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS40MotDesICMS tDetImpostoICMSICMS40MotDesICMS = notaNFE3.TNFeInfNFeDetImpostoICMSICMS40MotDesICMS.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out tDetImpostoICMSICMS40MotDesICMS);
            return tDetImpostoICMSICMS40MotDesICMS;
        }

        // CST= 40; 
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS40CST GetTDetImpostoICMSICMS40CST(this string valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS40CST tDetImpostoICMSICMS40Cst = notaNFE3.TNFeInfNFeDetImpostoICMSICMS40CST.Item40;
            // The string is used as given, so "40" matches Item40 but " 40" does not.
            Enum.TryParse("Item" + valor, true, out tDetImpostoICMSICMS40Cst);
            return tDetImpostoICMSICMS40Cst;
        }

        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMSSTCST GetTDetImpostoICMSICMSSTCST(this string valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMSSTCST tDetImpostoICMSICMS40Cst = notaNFE3.TNFeInfNFeDetImpostoICMSICMSSTCST.Item41;
            // A failure replaces the Item41 default with the zero-valued member.
            Enum.TryParse("Item" + valor, true, out tDetImpostoICMSICMS40Cst);
            return tDetImpostoICMSICMS40Cst;
        }

        //  CST = 51
        public static notaNFE3.TNFeInfNFeDetImpostoICMSICMS51ModBC GetTDetImpostoICMSICMS51CSTModBC(this int valor)
        {
            notaNFE3.TNFeInfNFeDetImpostoICMSICMS51ModBC tDetImpostoICMSICMS40MotDesICMS = notaNFE3.TNFeInfNFeDetImpostoICMSICMS51ModBC.Item0;
            Enum.TryParse("Item" + valor.ToString(), true, out tDetImpostoICMSICMS40MotDesICMS);
            return tDetImpostoICMSICMS40MotDesICMS;
        }

        public static notaNFE3.TCOrgaoIBGE GetOrgaoIBGE(this int uf)
        {
            notaNFE3.TCOrgaoIBGE orgao = notaNFE3.TCOrgaoIBGE.Item11;
            // The numeric UF code is written straight into the name: 35 becomes "Item35".
            Enum.TryParse("Item" + uf.ToString(), true, out orgao);
            return orgao;
        }

        public static eventoNFe3.TCOrgaoIBGE GetOrgaoIBGEEvento(this int uf)
        {
            eventoNFe3.TCOrgaoIBGE orgao = eventoNFe3.TCOrgaoIBGE.Item11;
            // Same conversion as GetOrgaoIBGE, but it targets the event schema's own TCOrgaoIBGE
            // type, which is a separate enum.
            Enum.TryParse("Item" + uf.ToString(), true, out orgao);
            return orgao;
        }

        public static eventoCancelamentoNFe3.TCOrgaoIBGE GetOrgaoIBGEEventoCancelamento(this int uf)
        {
            eventoCancelamentoNFe3.TCOrgaoIBGE orgao = eventoCancelamentoNFe3.TCOrgaoIBGE.Item11;
            // The cancellation-event schema has its own TCOrgaoIBGE type, so it needs its own
            // converter.
            Enum.TryParse("Item" + uf.ToString(), true, out orgao);
            return orgao;
        }

        public static consultaCadNFE3.TUfCons GetTUfConsConsulta(this string uf)
        {
            consultaCadNFE3.TUfCons ufCons = consultaCadNFE3.TUfCons.AC;
            // Matches the UF acronym by name, ignoring case, so "sp" and "SP" give the same
            // result.
            Enum.TryParse(uf, true, out ufCons);
            return ufCons;
        }

    }

}
