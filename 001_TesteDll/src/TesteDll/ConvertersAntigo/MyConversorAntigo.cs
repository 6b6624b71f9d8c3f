/*
 * Converts plain string and int codes into enum values of the notaNFE3, eventoNFe3,
 * eventoCancelamentoNFe3 and consultaCadNFE3 types, and includes two substring helpers that cut
 * parts out of an access key. Nearly every converter has the same shape: it builds a member name
 * by putting "Item" before the code, sometimes left-padding the code with zeros, and passes that
 * name to Enum.TryParse with case ignored, returning whatever the out variable then holds. The
 * methods are independent extension methods with no shared state, so they can be called in any
 * order, for example "55".GetTMod() or 1.GetTFinNFe().
 */
using pair = System.Collections.Generic.KeyValuePair<string, string>;
using notaNFE3;
using System;
using System.Collections.Generic;

namespace TesteDll.ConvertersAntigo
{
    public static class MyConversorAntigo
    {


        /// <summary>
        /// Returns the last character of the key as a one-character string. An empty string makes
        /// Substring receive -1 and throw, and a null key throws on Length.
        /// </summary>
        public static string GetCDV(this string chaveAcesso)
        {
            return chaveAcesso.Substring(chaveAcesso.Length - 1);
        }

        /// <summary>
        /// Returns the eight characters that end just before the last one. For a 44-character key
        /// that is Substring(35, 8), covering indexes 35 to 42. Keys shorter than nine characters
        /// throw.
        /// </summary>
        public static string GetCNFE(this string chaveAcesso)
        {
            return chaveAcesso.Substring(chaveAcesso.Length - 9, 8);
        }

        /// <summary>
        /// The code is parsed as a bare member name with no "Item" prefix and with case ignored, so
        /// "sp" and "SP" give the same result. A null uf makes TryParse return false instead of
        /// throwing.
        /// </summary>
        public static TUfEmi GetEstadoEmi(this string uf)
        {

            var _uf = TUfEmi.AC;
            Enum.TryParse<TUfEmi>(uf, true, out _uf);
            return _uf;

        }
        public static TUf GetEstado(this string uf)
        {

            var _uf = TUf.AC;
            Enum.TryParse<TUf>(uf, true, out _uf);
            return _uf;

        }

        /// <summary>
        /// Prefixes "Item" with no padding, so "35" is looked up as "Item35".
        /// </summary>
        public static TCodUfIBGE GetTCodUfIBGE(this string valor)
        {

            var _uf = TCodUfIBGE.Item11;
            Enum.TryParse<TCodUfIBGE>("Item" + valor, true, out _uf);
            return _uf;

        }

        /// <summary>
        /// The int and string overloads build the same name, so 1058 and "1058" reach the same
        /// member. The string form keeps any leading zeros or inner spaces it is given, which
        /// changes the name being looked up.
        /// </summary>
        public static TEnderEmiCPais GetCPais(this int idPais)
        {
            var _uf = TEnderEmiCPais.Item1058;
            Enum.TryParse<TEnderEmiCPais>("Item" + idPais.ToString(), true, out _uf);
            return _uf;

        }
        public static TEnderEmiCPais GetCPais(this string idPais)
        {

            var _uf = TEnderEmiCPais.Item1058;
            Enum.TryParse<TEnderEmiCPais>("Item" + idPais, true, out _uf);
            return _uf;

        }
        /// <summary>
        /// Same string pattern as GetCPais, but it targets the separate Tpais type, so "1058" here
        /// is looked up as Tpais "Item1058".
        /// </summary>
        public static Tpais GetTPais(this string idPais)
        {

            var _uf = Tpais.Item132;
            Enum.TryParse<Tpais>("Item" + idPais, true, out _uf);
            return _uf;

        }
        /// <summary>
        /// Pads to four digits, so "102" becomes "Item0102" and "5102" is unchanged. A null code
        /// throws in PadLeft, because PadLeft is called on the string itself.
        /// </summary>
        public static TCfop GetTCfop(this string idCFOP)
        {
            var _uf = TCfop.Item1101;
            Enum.TryParse<TCfop>("Item" + idCFOP.PadLeft(4, '0'), true, out _uf);
            return _uf;

        }
        /// <summary>
        /// Int codes are formatted with ToString and not padded, so 0 becomes "Item0" and a
        /// negative number yields a name such as "Item-1".
        /// </summary>
        public static TNFeInfNFeIdeIndPag GetTIdeIndPag(this int ideIndPag)
        {
            var _uf = TNFeInfNFeIdeIndPag.Item0;
            Enum.TryParse<TNFeInfNFeIdeIndPag>("Item" + ideIndPag.ToString(), true, out _uf);
            return _uf;

        }

        /// <summary>
        /// String codes are appended exactly as given, so "55" becomes "Item55" while "055" builds
        /// a different name.
        /// </summary>
        public static TMod GetTMod(this string valor)
        {

            var _uf = TMod.Item55;
            Enum.TryParse<TMod>("Item" + valor, true, out _uf);
            return _uf;

        }

        /// <summary>
        /// Same unpadded int pattern: 1 is looked up as "Item1".
        /// </summary>
        public static TNFeInfNFeIdeTpNF GetTIdeTpNF(this int valor)
        {

            var _uf = TNFeInfNFeIdeTpNF.Item0;
            Enum.TryParse<TNFeInfNFeIdeTpNF>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        public static TNFeInfNFeIdeTpImp GetTIdeTpImp(this int valor)
        {

           var _uf = TNFeInfNFeIdeTpImp .Item0;
            Enum.TryParse<TNFeInfNFeIdeTpImp>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }


        /// <summary>
        /// Same unpadded int pattern as the other ide converters: 1 becomes "Item1".
        /// </summary>
        public static TNFeInfNFeIdeTpEmis GetTIdeTpEmis(this int valor)
        {
            var _uf = TNFeInfNFeIdeTpEmis.Item1;

            Enum.TryParse<TNFeInfNFeIdeTpEmis>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        /// <summary>
        /// Unlike the other string converters, this one calls ToString on the code, so a null valor
        /// throws a NullReferenceException instead of failing the parse.
        /// </summary>
        public static TEnderEmiXPais GetEmiXPais(this string valor)
        {
            var _uf = TEnderEmiXPais  .Brasil ;

            Enum.TryParse<TEnderEmiXPais>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        /// <summary>
        /// Same unpadded int pattern: 4 becomes "Item4".
        /// </summary>
        public static TFinNFe GetTFinNFe(this int valor)
        {
            var _uf = TFinNFe  .Item1 ;

            Enum.TryParse<TFinNFe>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        public static TNFeInfNFeEmitCRT GetTEmitCRT(this int valor)
        {
            var _uf = TNFeInfNFeEmitCRT.Item1;

            Enum.TryParse<TNFeInfNFeEmitCRT>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }



        /// <summary>
        /// Each ModBC converter from here on targets its own generated enum for one ICMS group. The
        /// types are distinct, so a result from one cannot be assigned to another even when the
        /// member names match.
        /// </summary>
        public static TNFeInfNFeDetImpostoICMSICMS00ModBC GetTDetImpostoICMSICMS00ModBC(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS00ModBC.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS00ModBC>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        public static TNFeInfNFeDetImpostoICMSICMSPartModBC GetTDetImpostoICMSICMSPartModBC(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMSPartModBC.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMSPartModBC>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }
        public static TNFeInfNFeDetImpostoICMSICMS10ModBC GetTDetImpostoICMSICMS10ModBC(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS10ModBC.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS10ModBC>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }
        public static TNFeInfNFeDetImpostoICMSICMS20ModBC GetTDetImpostoICMSICMS20ModBC(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS20ModBC.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS20ModBC>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }
        /// <summary>
        /// The only ModBC converter that takes a string; the text is appended without padding, so
        /// "3" becomes "Item3".
        /// </summary>
        public static TNFeInfNFeDetImpostoICMSICMS70ModBC GetTDetImpostoICMSICMS70ModBC(this string valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS70ModBC.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS70ModBC>("Item" + valor, true, out _uf);
            return _uf;

        }
        public static TNFeInfNFeDetImpostoICMSICMS90ModBC GetTDetImpostoICMSICMS90ModBC(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS90ModBC.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS90ModBC>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }
        public static TNFeInfNFeDetImpostoICMSICMSSN900ModBC GetTDetImpostoICMSICMSSN900ModBC(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMSSN900ModBC.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMSSN900ModBC>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        /// <summary>
        /// The ModBCST converters share the unpadded int pattern: 4 becomes "Item4".
        /// </summary>
        public static TNFeInfNFeDetImpostoICMSICMSPartModBCST GetTDetImpostoICMSICMSPartModBCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMSPartModBCST.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMSPartModBCST>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

    
        public static TNFeInfNFeDetImpostoICMSICMS10ModBCST GetTDetImpostoICMSICMS10ModBCST (this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS10ModBCST.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS10ModBCST>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }


        public static TNFeInfNFeDetImpostoICMSICMS30ModBCST GetTDetImpostoICMSICMS30ModBCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS30ModBCST.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS30ModBCST>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }
        public static TNFeInfNFeDetImpostoICMSICMS70ModBCST GetTDetImpostoICMSICMS70ModBCST (this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS70ModBCST.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS70ModBCST>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        public static TNFeInfNFeDetImpostoICMSICMS90ModBCST GetTDetImpostoICMSICMS90ModBCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS90ModBCST.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS90ModBCST>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        /// <summary>
        /// The Simples Nacional ModBCST converters follow the same pattern, each with its own
        /// target type.
        /// </summary>
        public static TNFeInfNFeDetImpostoICMSICMSSN201ModBCST GetTDetImpostoICMSICMSSN201ModBCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMSSN201ModBCST.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMSSN201ModBCST>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }
        public static TNFeInfNFeDetImpostoICMSICMSSN202ModBCST GetTDetImpostoICMSICMSSN202ModBCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMSSN202ModBCST.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMSSN202ModBCST>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }
        public static TNFeInfNFeDetImpostoICMSICMSSN900ModBCST GetTDetImpostoICMSICMSSN900ModBCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMSSN900ModBCST.Item0;

            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMSSN900ModBCST>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        /// <summary>
        /// Origin codes go into the name without padding, so 0 becomes "Item0".
        /// </summary>
        public static Torig GetTOrigem(this int valor)
        {
            var _uf = Torig.Item0;

            Enum.TryParse<Torig>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        /// <summary>
        /// PIS and COFINS CSTs are looked up with two-digit names, so PadLeft turns 1 into "Item01"
        /// while 49 stays "Item49". Values of 100 or more keep all their digits, and -1 gives
        /// "Item-1".
        /// </summary>
        public static TNFeInfNFeDetImpostoPISPISAliqCST GetTDetImpostoPISPISAliqCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoPISPISAliqCST.Item01;
            Enum.TryParse<TNFeInfNFeDetImpostoPISPISAliqCST>("Item"+ valor.ToString().PadLeft(2,'0'), true, out _uf);
            return _uf;
        }

        /// <summary>
        /// Same two-digit padding, so 4 is looked up as "Item04".
        /// </summary>
        public static TNFeInfNFeDetImpostoPISPISNTCST GetTDetImpostoPISPISNTCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoPISPISNTCST.Item04;
            Enum.TryParse<TNFeInfNFeDetImpostoPISPISNTCST>("Item" + valor.ToString().PadLeft(2, '0'), true, out _uf);
            return _uf;
        }


        /// <summary>
        /// Same two-digit padding: 99 stays "Item99" and 9 becomes "Item09".
        /// </summary>
        public static TNFeInfNFeDetImpostoPISPISOutrCST GetTDetImpostoPISPISOutrCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoPISPISOutrCST.Item49;
            Enum.TryParse<TNFeInfNFeDetImpostoPISPISOutrCST>("Item" + valor.ToString().PadLeft(2, '0'), true, out _uf);
            return _uf;
        }

        public static TNFeInfNFeDetImpostoCOFINSCOFINSAliqCST GetTDetImpostoCOFINSCOFINSAliqCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoCOFINSCOFINSAliqCST.Item01;
            Enum.TryParse<TNFeInfNFeDetImpostoCOFINSCOFINSAliqCST>("Item" + valor.ToString().PadLeft(2, '0'), true, out _uf);
            return _uf;
        }

        /// <summary>
        /// Same unpadded pattern for the environment code: 2 becomes "Item2".
        /// </summary>
        public static TAmb GetNFEConsTAmb(this int valor)
        {
            var _uf = TAmb.Item1;
            Enum.TryParse<TAmb>("Item" + valor.ToString(), true, out _uf);
            return _uf;
        }
        /// <summary>
        /// Two-digit padding again, so 3 becomes "Item03".
        /// </summary>
        public static TNFeInfNFeDetImpostoPISPISQtdeCST GetTDetImpostoPISPISQtdeCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoPISPISQtdeCST.Item03;
            Enum.TryParse<TNFeInfNFeDetImpostoPISPISQtdeCST>("Item" + valor.ToString().PadLeft(2, '0'), true, out _uf);
            return _uf;
        }

        public static TNFeInfNFeDetImpostoCOFINSCOFINSQtdeCST GetTDetImpostoCOFINSCOFINSQtdeCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoCOFINSCOFINSQtdeCST.Item03;
            Enum.TryParse<TNFeInfNFeDetImpostoCOFINSCOFINSQtdeCST>("Item" + valor.ToString().PadLeft(2, '0'), true, out _uf);
            return _uf;
        }
        public static TNFeInfNFeDetImpostoCOFINSCOFINSNTCST GetTDetImpostoCOFINSCOFINSNTCST(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoCOFINSCOFINSNTCST.Item04;
            Enum.TryParse<TNFeInfNFeDetImpostoCOFINSCOFINSNTCST>("Item" + valor.ToString().PadLeft(2, '0'), true, out _uf);
            return _uf;
        }

        /// <summary>
        /// Unpadded int pattern: 9 is looked up as "Item9".
        /// </summary>
        public static TNFeInfNFeTranspModFrete GetTNFeInfNFeTranspModFrete(this int valor)
        {
            var _uf = TNFeInfNFeTranspModFrete.Item0;
            Enum.TryParse<TNFeInfNFeTranspModFrete>("Item" + valor.ToString(), true, out _uf);
            return _uf;

        }

        /// <summary>
        /// Pads to four digits, so 101 becomes "Item0101". Four-digit values pass through unchanged.
        /// </summary>
        public static TCListServ GetTCListServ(this int valor)
        {
            var _uf = TCListServ.Item0101;
            Enum.TryParse<TCListServ>("Item" + valor.ToString().PadLeft(4,'0'), true, out _uf);
            return _uf;

        }


        /// <summary>
        /// Unpadded int pattern: 9 is looked up as "Item9", with no two-digit padding.
        /// </summary>
        public static TNFeInfNFeDetImpostoICMSICMS40MotDesICMS GetTDetImpostoICMSICMS40MotDesICMS(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS40MotDesICMS.Item0;
            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS40MotDesICMS>("Item"+valor.ToString(), true, out _uf);
            return _uf;
        }

        /// <summary>
        /// Takes the code as a string with no padding, so "40" is looked up as "Item40" and "4" as
        /// "Item4".
        /// </summary>
        public static TNFeInfNFeDetImpostoICMSICMS40CST GetTDetImpostoICMSICMS40CST(this string valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS40CST.Item40;
            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS40CST>("Item"+ valor  , true, out _uf);
            return _uf;
        }

        /// <summary>
        /// Same unpadded string pattern as GetTDetImpostoICMSICMS40CST, targeting a different type.
        /// </summary>
        public static TNFeInfNFeDetImpostoICMSICMSSTCST  GetTDetImpostoICMSICMSSTCST(this string valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMSSTCST.Item41;
            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMSSTCST>("Item" + valor, true, out _uf);
            return _uf;
        }

        /// <summary>
        /// Unpadded int pattern for the ICMS51 group: 3 becomes "Item3".
        /// </summary>
        public static TNFeInfNFeDetImpostoICMSICMS51ModBC GetTDetImpostoICMSICMS51CSTModBC(this int valor)
        {
            var _uf = TNFeInfNFeDetImpostoICMSICMS51ModBC.Item0;  
            Enum.TryParse<TNFeInfNFeDetImpostoICMSICMS51ModBC>("Item"+valor.ToString(), true, out _uf);
            return _uf;
        }

        /// <summary>
        /// The three OrgaoIBGE converters build the same "Item" name from an int but target enums
        /// in three different namespaces, because those are separate types; 35 becomes "Item35" in
        /// each.
        /// </summary>
        public static TCOrgaoIBGE GetOrgaoIBGE(this int uf)
        {
            var _uf =  TCOrgaoIBGE.Item11;
            Enum.TryParse<TCOrgaoIBGE>( "Item" + uf.ToString(), true, out _uf);
            return  _uf;
        }

        public static eventoNFe3.TCOrgaoIBGE GetOrgaoIBGEEvento(this int uf)
        {
            var _uf = eventoNFe3.TCOrgaoIBGE.Item11;
            Enum.TryParse<eventoNFe3.TCOrgaoIBGE>("Item" + uf.ToString(), true, out _uf);
            return _uf;
        }

        public static eventoCancelamentoNFe3.TCOrgaoIBGE GetOrgaoIBGEEventoCancelamento(this int uf)
        {
            var _uf = eventoCancelamentoNFe3.TCOrgaoIBGE.Item11;
            Enum.TryParse<eventoCancelamentoNFe3.TCOrgaoIBGE>("Item" + uf.ToString(), true, out _uf);
            return _uf;
        }

        /// <summary>
        /// Like GetEstado, parses the code as a bare member name with no "Item" prefix, ignoring
        /// case.
        /// </summary>
        public static consultaCadNFE3.TUfCons GetTUfConsConsulta(this string uf)
        {
            var _uf = consultaCadNFE3.TUfCons.AC;

            Enum.TryParse<consultaCadNFE3.TUfCons>(uf, true, out _uf);
            return _uf;

        }


    }
}
