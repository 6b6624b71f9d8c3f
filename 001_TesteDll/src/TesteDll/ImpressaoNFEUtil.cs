/*
 * Turns NF-e, NFC-e and SAT (CF-e) XML strings into the print models of SiNetWeb.ModelDANFE: one
 * header per note, a flat list of product lines, and a block of installment text. Each public list
 * method walks listaXML in order and numbers notes from 1 as IdNota, so results from the header,
 * product and installment methods can be joined on that number. NF-e XML is read first as a
 * processed note (TNfeProc) and, if that fails, as a bare TNFe wrapped in an empty TNfeProc. The
 * header method calls GerarQRCode and the three lookup dictionaries, and any unknown code throws
 * and stops the whole batch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace TesteDll
{
	/// <summary>
	/// Stateless helper: every member is static and each call builds its own dictionaries and
	/// lists.
	/// </summary>
	public class ImpressaoNFEUtil
	{
		/// <summary>
		/// Maps NF-e payment type codes (tPag) to printed labels; codes 6 to 9 and 14 to 98 are
		/// absent, so a note using them makes GetImpressaoCabXML throw. A new dictionary is built
		/// on every call.
		/// </summary>
		public static Dictionary<int, string> GetFormaPag()
		{
			Dictionary<int, string> dict = new Dictionary<int, string>();
			dict.Add(1, "1 - Dinheiro");
			dict.Add(2, "2 - Cheque");
			dict.Add(3, "3 - Cartão Crédito");
			dict.Add(4, "4 - Cartão Débito");
			dict.Add(5, "5 - Crédito Loja");
			dict.Add(10, "10 - Vale Alimentação");
			dict.Add(11, "11 - Vale Refeição");
			dict.Add(12, "12 - Vale Presente");
			dict.Add(13, "13 - Vale Combustível");
			dict.Add(99, "99 - Outros");
			return dict;
		}
		/// <summary>
		/// Maps the indPag value (0, 1 or 2) to its label; any other value reaches the exception in
		/// GetImpressaoCabXML.
		/// </summary>
		public static Dictionary<int, string> GetTipoPag()
		{
			Dictionary<int, string> dict = new Dictionary<int, string>();
			dict.Add(0, "0 Pagamento à Vista");
			dict.Add(1, "1 Pagamento a prazo");
			dict.Add(2, "2 Outros");
			return dict;
		}
		/// <summary>
		/// Maps the freight mode modFrete to its label; only 0, 1, 2 and 9 are known, and any other
		/// value makes the header method throw.
		/// </summary>
		public static Dictionary<int, string> GetModalidade()
		{
			Dictionary<int, string> dict = new Dictionary<int, string>();
			dict.Add(0, "Emitente");
			dict.Add(1, "Destinatário");
			dict.Add(2, "Terceiros");
			dict.Add(9, "Sem Frete");
			return dict;
		}

		/// <summary>
		/// Builds the NFC-e consultation URL with its hash, or returns null when the note is not
		/// model Item65, csc is null or empty, or the signature has no DigestValue. The query
		/// string is built, the CSC is appended to it only for hashing with Util.GerarSHA1_2, and
		/// the result is the state URL from Util.GetUrlUF plus the query plus cHashQRCode, so the
		/// CSC itself is never part of the returned text.
		/// </summary>
		public static string GerarQRCode(int idCSC, string csc, notaNFE3.TNFe tNFe)
		{
			if (tNFe.infNFe.ide.mod == notaNFE3.TMod.Item65)
			{
				if (!string.IsNullOrEmpty(csc))
				{
					if (tNFe.Signature != null && tNFe.Signature.SignedInfo != null && tNFe.Signature.SignedInfo.Reference != null && tNFe.Signature.SignedInfo.Reference.DigestValue != null)
					{
						// The access key drops the first three characters of infNFe.Id, so a
						// 47-character Id gives the 44-character key.
						string nVersaoQRCode = "100";
						//consultar: http://hom.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/ConsultaQRCode.aspx?chNFe={0}&nVersao={1}&tpAmb={2}&dhEmi={3}&vNF={4}&vICMS={5}&digVal={6}&cIdToken={7}&cHashQRCode={8})
						string chaveAcesso = tNFe.infNFe.Id.Substring(3, tNFe.infNFe.Id.Length - 3);
						// tpAmb comes from the enum member name run through Util.ExtraiNumeros; it
						// is later converted to int for the URL lookup, so it has to hold only
						// digits.
						string tpAmb = Util.ExtraiNumeros(tNFe.infNFe.ide.tpAmb.ToString());
						// Left empty when there is no recipient, which selects the query variant
						// without cDest below.
						string destCPFCNPJ = "";
						if(tNFe.infNFe.dest != null)
						{
							destCPFCNPJ = tNFe.infNFe.dest.Item;
						}
						// dhEmi, vNF and vICMS are copied exactly as they appear in the XML, with
						// no reformatting.
						string dhEmi = tNFe.infNFe.ide.dhEmi;
						string vNF = tNFe.infNFe.total.ICMSTot.vNF;
						string vICMS = tNFe.infNFe.total.ICMSTot.vICMS;

						//Signature/SignedInfo/Reference/DigestValue na resposta da autorizacao (tag base64Binary)
						string digestValue = "";

						try
						{
							// The digest is read by serializing the DigestValue object and cutting
							// out the text between the base64Binary tags; 14 is the length of the
							// opening tag.
							string SignatureString = Util.SerializarNFe(tNFe.Signature.SignedInfo.Reference.DigestValue);

							int indiceInicio = SignatureString.IndexOf("<base64Binary>");
							int indiceFinal = SignatureString.IndexOf("</base64Binary>");
							// If either tag is missing, IndexOf returns -1 and Substring throws;
							// the catch below rethrows the same exception to the caller.
							digestValue = SignatureString.Substring(indiceInicio + 14, indiceFinal - indiceInicio - 14);
						}
						catch
						{
							throw;
						}

						//DigestValueEmHexa
						string digVaHex = Util.ConvertStringToHex(digestValue);
						//IdTokenComZero (6 digitos)
						string IdTokenComZero = idCSC.ToString("000000");
						// The emission timestamp goes into the query as the hex of its text, not
						// as the raw value.
						string dhEmiHex = Util.ConvertStringToHex(dhEmi);
						//CSC
						string valCSC = csc;

						string parteQrCode = "";
						// The two variants differ only in the cDest parameter, which is present
						// only when the recipient has a document.
						if (!string.IsNullOrEmpty(destCPFCNPJ))
						{
							parteQrCode = $"chNFe={chaveAcesso}&nVersao={nVersaoQRCode}&tpAmb={tpAmb}&cDest={destCPFCNPJ}&dhEmi={dhEmiHex}&vNF={vNF}&vICMS={vICMS}&digVal={digVaHex}&cIdToken={IdTokenComZero}";
						}
						else
						{
							parteQrCode = $"chNFe={chaveAcesso}&nVersao={nVersaoQRCode}&tpAmb={tpAmb}&dhEmi={dhEmiHex}&vNF={vNF}&vICMS={vICMS}&digVal={digVaHex}&cIdToken={IdTokenComZero}";
						}

						//urlChave NFC-e (um igual ao outro, mudando apenas a ultima parte, CSC)
						string urlChave = parteQrCode + valCSC;

						//SHA-1
						string hashQRCode = Util.GerarSHA1_2(urlChave);

						//NFC-e
						int tipoAmb = Convert.ToInt32(tpAmb);
						// The hash was taken over the query string followed by the CSC. The state
						// code from cUF and the environment number choose the base URL.
						int ufIBGE = Convert.ToInt32(Util.ExtraiNumeros(tNFe.infNFe.ide.cUF.ToString()));
						return Util.GetUrlUF(ufIBGE, tipoAmb) + parteQrCode + "&cHashQRCode=" + hashQRCode;
					}
				}
			}
			// Reached for NF-e model 55 notes, a missing CSC or an unsigned note, so callers must
			// accept null.
			return null;
		}

		/// <summary>
		/// Builds one DuplicatasNFeCAB per XML, holding the note's installments (cobr/dup) as text
		/// rows spread over up to four fields of five rows each.
		/// </summary>
		public static List<SiNetWeb.ModelDANFE.DuplicatasNFeCAB> GetListaDuplicatasXML(List<string> listaXML)
		{
			List<SiNetWeb.ModelDANFE.DuplicatasNFeCAB> lista = new List<SiNetWeb.ModelDANFE.DuplicatasNFeCAB>();
			// Position of the XML in the list, starting at 1, matching the IdNota given by the
			// header and product methods.
			int index = 1;
			foreach (string xml in listaXML)
			{
				SiNetWeb.ModelDANFE.DuplicatasNFeCAB duplicatas = new SiNetWeb.ModelDANFE.DuplicatasNFeCAB();
				duplicatas.IdNota = index;
				index++;
				//INICIO LEITURA XML
				notaNFE3.TNfeProc tNfeProc = null;
				// A processed note (note plus authorization protocol) is tried first; plain signed
				// notes fall back to the TNFe parse.
				try
				{
					tNfeProc = (notaNFE3.TNfeProc)Util.DeserializarNFe(xml, typeof(notaNFE3.TNfeProc));
				}
				catch
				{
					try
					{
						// Fallback: the bare note is wrapped in a new TNfeProc whose protNFe stays
						// unset.
						tNfeProc = new notaNFE3.TNfeProc();
						notaNFE3.TNFe tNFe = (notaNFE3.TNFe)Util.DeserializarNFe(xml, typeof(notaNFE3.TNFe));
						tNfeProc.NFe = tNFe;
					}
					catch
					{
						// Any XML that fits neither shape aborts the whole list with this message.
						throw new Exception("Não foi possível gerar informaçõess de impressão para a nota");
					}
				}
				//FIM LEITURA XML
				//***********************************************************
				CultureInfo ptCulture = new CultureInfo("en-US");
				// Counts installments within one note; it picks the target field below.
				int i = 0;
				// Inclusão das Duplicatas
				if (tNfeProc.NFe.infNFe.cobr != null && tNfeProc.NFe.infNFe.cobr.dup != null)
				{
					// The four fields are reset to empty only when the note has installments;
					// otherwise they keep the values a new DuplicatasNFeCAB starts with.
					duplicatas.campo1 = "";
					duplicatas.campo2 = "";
					duplicatas.campo3 = "";
					duplicatas.campo4 = "";
					foreach (notaNFE3.TNFeInfNFeCobrDup dup in tNfeProc.NFe.infNFe.cobr.dup)
					{
						i++;
						string titulo = "";
						if (dup.nDup != null)
						{
							titulo = dup.nDup;
						}
						// Ten spaces, the width of a dd/MM/yyyy date, keep the columns lined up
						// when the due date is missing or cannot be parsed.
						string dt = "          ";
						if (dup.dVenc != null)
						{
							try
							{
								// Parse errors are swallowed and the blank date is kept.
								dt = DateTime.Parse(dup.dVenc).ToString("dd/MM/yyyy");
							}
							catch { }
						}
						string vlr = "";
						if (dup.vDup != null)
						{
							try
							{
								// Amounts are read with en-US rules (dot as decimal mark) and
								// printed as n2 in the current culture; a bad value leaves the
								// column empty.
								vlr = decimal.Parse(dup.vDup, ptCulture).ToString("n2");
							}
							catch { }
						}
						// A title longer than 15 is padded to its own length, so it is printed
						// whole; for example a 20-character title gives tam 20 and is left
						// unchanged.
						int tam = 15;
						if (titulo.Length > 15)
						{
							tam = titulo.Length;
						}
						// Rows 1-5 go to campo1, 6-10 to campo2, 11-15 to campo3 and 16-20 to
						// campo4; for example seven installments fill campo1 with five rows and
						// campo2 with two. Each row ends with a newline.
						if (i <= 5)
						{
							// PadLeft takes a total width, so titles are aligned to 15 characters.
							duplicatas.campo1 += dt + " | " + titulo.PadLeft(tam, ' ') + " | " + vlr + "\n";
						}
						if (i > 5 && i <= 10)
						{
							duplicatas.campo2 += dt + " | " + titulo.PadLeft(tam, ' ') + " | " + vlr + "\n";
						}
						if (i > 10 && i <= 15)
						{
							duplicatas.campo3 += dt + " | " + titulo.PadLeft(tam, ' ') + " | " + vlr + "\n";
						}
						// Installments past the twentieth match none of the ranges and are not
						// printed.
						if (i > 15 && i <= 20)
						{
							duplicatas.campo4 += dt + " | " + titulo.PadLeft(tam, ' ') + " | " + vlr + "\n";
						}
					}
				}
				// Every note adds an entry, even one without installments, so IdNota stays aligned
				// with the input list.
				lista.Add(duplicatas);
			}

			return lista;
		}

		/// <summary>
		/// Builds the header model (ImpresaoNFeCab) for each NF-e/NFC-e XML: number, key, dates,
		/// emitter, recipient, freight, references, totals, payments and the NFC-e QR code.
		/// listaCancelada is read by the same position as listaXML, so it must hold at least as
		/// many entries. Unknown freight, indPag, tPag codes or an unparsable XML throw and stop
		/// the whole batch.
		/// </summary>
		public static List<SiNetWeb.ModelDANFE.ImpresaoNFeCab> GetImpressaoCabXML(List<string> listaXML, List<bool> listaCancelada, int idCSC, string csc)
		{
			List<SiNetWeb.ModelDANFE.ImpresaoNFeCab> lista = new List<SiNetWeb.ModelDANFE.ImpresaoNFeCab>();
			// en-US is used for parsing because XML decimal values use a dot as the separator.
			CultureInfo ptCulture = new CultureInfo("en-US");
			int index = 1;
			// Position into listaCancelada; it moves forward once per XML, at the end of the loop.
			int indexCancelada = 0;
			foreach (string xml in listaXML)
			{
				SiNetWeb.ModelDANFE.ImpresaoNFeCab impresaoNFe = new SiNetWeb.ModelDANFE.ImpresaoNFeCab();
				impresaoNFe.IdNota = index;
				index++;
				//INICIO LEITURA XML
				notaNFE3.TNfeProc tNfeProc = null;
				try
				{
					tNfeProc = (notaNFE3.TNfeProc)Util.DeserializarNFe(xml, typeof(notaNFE3.TNfeProc));
				}
				catch
				{
					try
					{
						tNfeProc = new notaNFE3.TNfeProc();
						notaNFE3.TNFe tNFe = (notaNFE3.TNFe)Util.DeserializarNFe(xml, typeof(notaNFE3.TNFe));
						tNfeProc.NFe = tNFe;
					}
					catch (Exception ex)
					{
						// Unlike the other list methods, this message carries the inner exception
						// text.
						throw new Exception("Não foi possível gerar informações de impressão para a nota" + "\n\nERRO: " + ex.ToString());
					}
				}

				//Leitura também no layout da versão 2.0, para obter a data de emissão de notas dessa versão
				notaNFE2.TNfeProc tNfeProcv2 = null;
				// A second parse with the notaNFE2 layout only supplies dEmi for notes that have
				// no dhEmi.
				try
				{
					tNfeProcv2 = (notaNFE2.TNfeProc)Util.DeserializarNFe(xml, typeof(notaNFE2.TNfeProc));
				}
				catch
				{
					try
					{
						tNfeProcv2 = new notaNFE2.TNfeProc();
						// Failures here are ignored, so tNfeProcv2 can be null or a TNfeProc with
						// no NFe; the checks before dEmi cover both.
						notaNFE2.TNFe tNFe = (notaNFE2.TNFe)Util.DeserializarNFe(xml, typeof(notaNFE2.TNFe));
						tNfeProcv2.NFe = tNFe;
					}
					catch { }
				}
				//FIM LEITURA XML
				//***********************************************************
				string numero = tNfeProc.NFe.infNFe.ide.nNF.PadLeft(9, '0');
				// nNF is left-padded to 9 digits and split in groups of three; for example "1234"
				// becomes "000001234" and then "000.001.234".
				numero = string.Format("{0}.{1}.{2}", numero.Substring(0, 3), numero.Substring(3, 3), numero.Substring(6, 3));
				impresaoNFe.Numero = numero;

				//Protocolo de recebimento
				if (tNfeProc.protNFe != null && tNfeProc.protNFe.infProt != null)
				{
					// The protocol is filled only when the XML was a processed note; the bare-note
					// fallback leaves it unset.
					impresaoNFe.protocolo = tNfeProc.protNFe.infProt.nProt + " - " + tNfeProc.protNFe.infProt.dhRecbto;
				}

				//Descrição e Chave de acesso
				if (!string.IsNullOrEmpty(tNfeProc.NFe.infNFe.Id))
				{
					// The key is shown in eleven groups of four only when it has exactly 44
					// characters; any other length is shown as it is.
					impresaoNFe.Chave_acesso_TRIM = tNfeProc.NFe.infNFe.Id.Substring(3, tNfeProc.NFe.infNFe.Id.Length - 3);
					string chaveacesso_aux = impresaoNFe.Chave_acesso_TRIM;
					if (chaveacesso_aux.Length == 44)
					{
						impresaoNFe.Chave_acesso = string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", chaveacesso_aux.Substring(0, 4), chaveacesso_aux.Substring(4, 4), chaveacesso_aux.Substring(8, 4), chaveacesso_aux.Substring(12, 4), chaveacesso_aux.Substring(16, 4), chaveacesso_aux.Substring(20, 4), chaveacesso_aux.Substring(24, 4), chaveacesso_aux.Substring(28, 4), chaveacesso_aux.Substring(32, 4), chaveacesso_aux.Substring(36, 4), chaveacesso_aux.Substring(40, 4));
					}
					else
					{
						impresaoNFe.Chave_acesso = chaveacesso_aux;
					}
				}
				impresaoNFe.Natureza_Operacao1 = tNfeProc.NFe.infNFe.ide.natOp.ToUpper();
				// The series defaults to "0" when absent.
				impresaoNFe.Nr_serie1 = "0";
				if (tNfeProc.NFe.infNFe.ide.serie != null) impresaoNFe.Nr_serie1 = tNfeProc.NFe.infNFe.ide.serie;
				// tpNF is converted through its enum's underlying numeric value.
				impresaoNFe.Entrada_Saida = Convert.ToInt16(tNfeProc.NFe.infNFe.ide.tpNF);
				if (tNfeProc.NFe.infNFe.ide.dhSaiEnt != null && tNfeProc.NFe.infNFe.ide.dhSaiEnt != String.Empty)
				{
					// Date and time of entry/exit are printed separately, both in the offset
					// written in the XML.
					impresaoNFe.data_e_s = DateTimeOffset.Parse(tNfeProc.NFe.infNFe.ide.dhSaiEnt).ToString("dd/MM/yyyy");
					impresaoNFe.hora_e_s = DateTimeOffset.Parse(tNfeProc.NFe.infNFe.ide.dhSaiEnt).ToString("HH:mm:ss");
				}
				// Without dhEmi the date comes from the notaNFE2 parse; if neither exists, the
				// emission date fields stay unset.
				if (tNfeProc.NFe.infNFe.ide.dhEmi == null)
				{
					if (tNfeProcv2 != null && tNfeProcv2.NFe != null && tNfeProcv2.NFe.infNFe != null && tNfeProcv2.NFe.infNFe.ide != null && tNfeProcv2.NFe.infNFe.ide.dEmi != null)
					{
						impresaoNFe.data_emissao_string = DateTime.Parse(tNfeProcv2.NFe.infNFe.ide.dEmi).ToString("dd/MM/yyyy");
						impresaoNFe.Data_emissao = DateTime.Parse(tNfeProcv2.NFe.infNFe.ide.dEmi);
					}
				}
				else
				{
					impresaoNFe.data_emissao_string = DateTimeOffset.Parse(tNfeProc.NFe.infNFe.ide.dhEmi).ToString("dd/MM/yyyy");
					// DateTimeOffset.DateTime keeps the clock time written in the XML and drops
					// the offset.
					impresaoNFe.Data_emissao = DateTimeOffset.Parse(tNfeProc.NFe.infNFe.ide.dhEmi).DateTime;
				}
				// Numeric state code of the note, also used by GerarQRCode for the URL lookup.
				int ufNota = Convert.ToInt32(Util.ExtraiNumeros(tNfeProc.NFe.infNFe.ide.cUF.ToString()));
				impresaoNFe.ufNota = ufNota;
				// Modalidade do Frete
				int itemSelecionado = Util.ConverteItemToInt(tNfeProc.NFe.infNFe.transp.modFrete.ToString());
				var lista_modalidade = GetModalidade();
				if (lista_modalidade.ContainsKey(itemSelecionado))
				{
					impresaoNFe.Tipo_Frete = lista_modalidade[itemSelecionado];
				}
				else
				{
					throw new Exception("Não foi possível obter a modalidade frete");
				}
				// Dados do emitente
				impresaoNFe.NomeEmpresa = tNfeProc.NFe.infNFe.emit.xNome;
				// Multi-line address for the NF-e layout: street and number, optional complement,
				// district and CEP, city/UF and phone, each part on its own line.
				impresaoNFe.EnderecoEmpresa = tNfeProc.NFe.infNFe.emit.enderEmit.xLgr + ", " + tNfeProc.NFe.infNFe.emit.enderEmit.nro + "\n";
				if (tNfeProc.NFe.infNFe.emit.enderEmit.xCpl != null && tNfeProc.NFe.infNFe.emit.enderEmit.xCpl != String.Empty)
				{
					impresaoNFe.EnderecoEmpresa += tNfeProc.NFe.infNFe.emit.enderEmit.xCpl + "\n";
				}
				impresaoNFe.EnderecoEmpresa += tNfeProc.NFe.infNFe.emit.enderEmit.xBairro;
				if (tNfeProc.NFe.infNFe.emit.enderEmit.CEP != null && tNfeProc.NFe.infNFe.emit.enderEmit.CEP != String.Empty)
				{
					impresaoNFe.EnderecoEmpresa += " Cep:" + tNfeProc.NFe.infNFe.emit.enderEmit.CEP;
				}
				impresaoNFe.EnderecoEmpresa += "\n" + tNfeProc.NFe.infNFe.emit.enderEmit.xMun + "/" + tNfeProc.NFe.infNFe.emit.enderEmit.UF.ToString();
				if (tNfeProc.NFe.infNFe.emit.enderEmit.fone != null)
				{
					impresaoNFe.EnderecoEmpresa += "\nTel: " + tNfeProc.NFe.infNFe.emit.enderEmit.fone;
				}
				// Compact address for the NFC-e layout: parts joined by commas on one line, then
				// city/UF and phone, with no CEP.
				impresaoNFe.EnderecoEmpresaNFCe = tNfeProc.NFe.infNFe.emit.enderEmit.xLgr + ", " + tNfeProc.NFe.infNFe.emit.enderEmit.nro + ", ";
				if (tNfeProc.NFe.infNFe.emit.enderEmit.xCpl != null && tNfeProc.NFe.infNFe.emit.enderEmit.xCpl != String.Empty)
				{
					impresaoNFe.EnderecoEmpresaNFCe += tNfeProc.NFe.infNFe.emit.enderEmit.xCpl + ", ";
				}
				impresaoNFe.EnderecoEmpresaNFCe += tNfeProc.NFe.infNFe.emit.enderEmit.xBairro;
				impresaoNFe.EnderecoEmpresaNFCe += "\n" + tNfeProc.NFe.infNFe.emit.enderEmit.xMun + "/" + tNfeProc.NFe.infNFe.emit.enderEmit.UF.ToString();
				if (!String.IsNullOrEmpty(tNfeProc.NFe.infNFe.emit.enderEmit.fone))
				{
					impresaoNFe.EnderecoEmpresaNFCe += "  Fone: " + tNfeProc.NFe.infNFe.emit.enderEmit.fone;
				}
				impresaoNFe.Empresa_Inscricao_estadual = tNfeProc.NFe.infNFe.emit.IE;
				if (tNfeProc.NFe.infNFe.emit.ItemElementName == notaNFE3.ItemChoiceType2.CNPJ)
				{
					// The document is parsed to Int64 and formatted with a fixed mask, which
					// restores leading zeros; for example 12345678000195 prints as
					// 12.345.678/0001-95, and a CPF 12345678909 prints as 123.456.789-09.
					impresaoNFe.CNPJEmpresa = string.Format(@"{0:00\.000\.000\/0000\-00}", Convert.ToInt64(tNfeProc.NFe.infNFe.emit.Item));
				}
				else
				{
					impresaoNFe.CNPJEmpresa = string.Format(@"{0:000\.000\.000\-00}", Convert.ToInt64(tNfeProc.NFe.infNFe.emit.Item));
				}
				// Numeric copy of the emitter document for callers that need it as a number.
				impresaoNFe.docEmpresa = Convert.ToInt64(tNfeProc.NFe.infNFe.emit.Item);
				impresaoNFe.iest = tNfeProc.NFe.infNFe.emit.IEST;
				//*************************************
				//Dados do destinatario
				if (tNfeProc.NFe.infNFe.dest != null)
				{
					// tipoDocCli is set to 1 for CNPJ, 2 for CPF and 3 for a foreign id, which is
					// copied without formatting.
					impresaoNFe.NomeCliente = (tNfeProc.NFe.infNFe.dest.xNome ?? "").ToUpper();
					if (tNfeProc.NFe.infNFe.dest.ItemElementName == notaNFE3.ItemChoiceType3.CNPJ)
					{
						impresaoNFe.tipoDocCli = 1;
						impresaoNFe.Cpf_cnpj_cliente = string.Format(@"{0:00\.000\.000\/0000\-00}", Convert.ToInt64(tNfeProc.NFe.infNFe.dest.Item));
					}
					else if (tNfeProc.NFe.infNFe.dest.ItemElementName == notaNFE3.ItemChoiceType3.CPF)
					{
						impresaoNFe.tipoDocCli = 2;
						impresaoNFe.Cpf_cnpj_cliente = string.Format(@"{0:000\.000\.000\-00}", Convert.ToInt64(tNfeProc.NFe.infNFe.dest.Item));
					}
					else if (tNfeProc.NFe.infNFe.dest.ItemElementName == notaNFE3.ItemChoiceType3.idEstrangeiro)
					{
						impresaoNFe.tipoDocCli = 3;
						impresaoNFe.Cpf_cnpj_cliente = tNfeProc.NFe.infNFe.dest.Item;
					}
					// A recipient counts as present only when a document string was produced; a
					// dest with another type of identifier leaves comDestinatario as it was.
					if (!String.IsNullOrEmpty(impresaoNFe.Cpf_cnpj_cliente))
					{
						impresaoNFe.comDestinatario = true;
					}
					impresaoNFe.InscEstCli = tNfeProc.NFe.infNFe.dest.IE;
					// A missing IE prints as "ISENTO"; an empty string stays empty.
					if (tNfeProc.NFe.infNFe.dest.IE == null) impresaoNFe.InscEstCli = "ISENTO";
					if (tNfeProc.NFe.infNFe.dest.enderDest != null)
					{
						impresaoNFe.Uf_cli = tNfeProc.NFe.infNFe.dest.enderDest.UF.ToString();
						impresaoNFe.FoneCli = tNfeProc.NFe.infNFe.dest.enderDest.fone;
						impresaoNFe.MunicipioCli = tNfeProc.NFe.infNFe.dest.enderDest.xMun;
						impresaoNFe.Cli_bairro = tNfeProc.NFe.infNFe.dest.enderDest.xBairro;
						impresaoNFe.Cli_cep = tNfeProc.NFe.infNFe.dest.enderDest.CEP;
						impresaoNFe.Endereco_cli = tNfeProc.NFe.infNFe.dest.enderDest.xLgr + ", " + tNfeProc.NFe.infNFe.dest.enderDest.nro;
						if (tNfeProc.NFe.infNFe.dest.enderDest.xCpl != null && tNfeProc.NFe.infNFe.dest.enderDest.xCpl.Trim() != String.Empty)
							impresaoNFe.Endereco_cli += " - " + tNfeProc.NFe.infNFe.dest.enderDest.xCpl;
					}
				}
				else
				{
					impresaoNFe.comDestinatario = false;
				}
				if (tNfeProc.NFe.infNFe.infAdic != null)
				{
					// Tax authority notes go to obs2, replacing it; complementary info is appended
					// to obs1, which the references, IBPT line and volumes below also extend.
					if (tNfeProc.NFe.infNFe.infAdic.infAdFisco != null && tNfeProc.NFe.infNFe.infAdic.infAdFisco != string.Empty)
						impresaoNFe.obs2 = "Informações Adicionais de interesse do Fisco: " + tNfeProc.NFe.infNFe.infAdic.infAdFisco;
					if (tNfeProc.NFe.infNFe.infAdic.infCpl != null && tNfeProc.NFe.infNFe.infAdic.infCpl != String.Empty)
						impresaoNFe.obs1 += tNfeProc.NFe.infNFe.infAdic.infCpl + "\n";
				}
				if (tNfeProc.NFe.infNFe.infAdic != null)
				{
					// The same complementary text is also kept alone for the NFC-e layout.
					if (tNfeProc.NFe.infNFe.infAdic.infCpl != null && tNfeProc.NFe.infNFe.infAdic.infCpl != String.Empty)
						impresaoNFe.inf_complementarNFCe = tNfeProc.NFe.infNFe.infAdic.infCpl;
				}

				//*************************************
				// Forma de pagamento
				itemSelecionado = Util.ConverteItemToInt(tNfeProc.NFe.infNFe.ide.indPag.ToString());
				var lista_pag = GetTipoPag();
				if (lista_pag.ContainsKey(itemSelecionado))
				{
					impresaoNFe.Tipo_pagamento = lista_pag[itemSelecionado];
				}
				else
				{
					throw new Exception("Não foi possível obter a forma de pagamento da nota");
				}

				// Transporter fields are filled only when a transporta block exists; a missing IE
				// prints as "ISENTO".
				if (tNfeProc.NFe.infNFe.transp.transporta != null)
				{
					impresaoNFe.Transp_rs = tNfeProc.NFe.infNFe.transp.transporta.xNome;
					impresaoNFe.Transp_endereco = tNfeProc.NFe.infNFe.transp.transporta.xEnder;
					impresaoNFe.Transp_municipio = tNfeProc.NFe.infNFe.transp.transporta.xMun;
					impresaoNFe.Transp_end_uf = tNfeProc.NFe.infNFe.transp.transporta.UF.ToString();
					impresaoNFe.Transp_Cnpj = tNfeProc.NFe.infNFe.transp.transporta.Item;
					impresaoNFe.Transp_Insc_est = tNfeProc.NFe.infNFe.transp.transporta.IE;
					if (tNfeProc.NFe.infNFe.transp.transporta.IE == null) impresaoNFe.Transp_Insc_est = "ISENTO";

					// Dados do veiculo
					if (tNfeProc.NFe.infNFe.transp.ItemsElementName != null)
					{
						// Only the first vehicle choice is read, and only if it is a veicTransp;
						// other kinds of entries are ignored.
						notaNFE3.ItemsChoiceType5 tipo = tNfeProc.NFe.infNFe.transp.ItemsElementName.FirstOrDefault();
						object obj = tNfeProc.NFe.infNFe.transp.Items.FirstOrDefault();
						if (tipo == notaNFE3.ItemsChoiceType5.veicTransp)
						{
							notaNFE3.TVeiculo tVeiculo = (notaNFE3.TVeiculo)obj;
							impresaoNFe.Placa_veiculo = tVeiculo.placa;
							impresaoNFe.Transp_Uf = tVeiculo.UF.ToString();
							impresaoNFe.Cod_ANTT = tVeiculo.RNTC;
						}
					}
				}

				// Dados de referencia
				if (tNfeProc.NFe.infNFe.ide.NFref != null && tNfeProc.NFe.infNFe.ide.NFref.Any())
				{
					foreach (notaNFE3.TNFeInfNFeIdeNFref referencia in tNfeProc.NFe.infNFe.ide.NFref)
					{
						if (referencia.ItemElementName == notaNFE3.ItemChoiceType1.refCTe)
						{
							string aux0 = Convert.ToString(referencia.Item);
							// The referenced key is split in eleven groups of four, so it must
							// have at least 44 characters.
							impresaoNFe.obs1 += "CT-e referenciada - " + string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", aux0.Substring(0, 4), aux0.Substring(4, 4), aux0.Substring(8, 4), aux0.Substring(12, 4), aux0.Substring(16, 4), aux0.Substring(20, 4), aux0.Substring(24, 4), aux0.Substring(28, 4), aux0.Substring(32, 4), aux0.Substring(36, 4), aux0.Substring(40, 4)) + "\n";
						}
						else if (referencia.ItemElementName == notaNFE3.ItemChoiceType1.refNFe)
						{
							string aux0 = Convert.ToString(referencia.Item);
							impresaoNFe.obs1 += "NF-e referenciada - " + string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", aux0.Substring(0, 4), aux0.Substring(4, 4), aux0.Substring(8, 4), aux0.Substring(12, 4), aux0.Substring(16, 4), aux0.Substring(20, 4), aux0.Substring(24, 4), aux0.Substring(28, 4), aux0.Substring(32, 4), aux0.Substring(36, 4), aux0.Substring(40, 4)) + "\n";
						}
						else if (referencia.ItemElementName == notaNFE3.ItemChoiceType1.refECF)
						{
							notaNFE3.TNFeInfNFeIdeNFrefRefECF refECF = referencia.Item as notaNFE3.TNFeInfNFeIdeNFrefRefECF;
							string descricao = "Modelo: ";
							// Only models 2B, 2C and 2D get a label; any other value leaves
							// "Modelo: " followed by nothing.
							if (refECF.mod == notaNFE3.TNFeInfNFeIdeNFrefRefECFMod.Item2B)
							{
								descricao += "2B";
							}
							else if (refECF.mod == notaNFE3.TNFeInfNFeIdeNFrefRefECFMod.Item2C)
							{
								descricao += "2C";
							}
							else if (refECF.mod == notaNFE3.TNFeInfNFeIdeNFrefRefECFMod.Item2D)
							{
								descricao += "2D";
							}
							descricao += ", Número ECF: " + refECF.nECF;
							descricao += ", COO: " + refECF.nCOO;
							impresaoNFe.obs1 += "Cupom Fiscal - " + descricao + "\n";
						}
						else if (referencia.ItemElementName == notaNFE3.ItemChoiceType1.refNF)
						{
							notaNFE3.TNFeInfNFeIdeNFrefRefNF refNF = referencia.Item as notaNFE3.TNFeInfNFeIdeNFrefRefNF;
							string descRefNF = "";
							if (!string.IsNullOrEmpty(refNF.AAMM))
							{
								// AAMM is printed as MM/AA by swapping its halves; for example
								// 2407 prints as 07/24.
								descRefNF += "Mês/Ano: " + refNF.AAMM.Substring(2, 2) + "/" + refNF.AAMM.Substring(0, 2);
							}
							// The model is always printed as 01 for these references.
							descRefNF += ", Modelo: 01";
							if (!string.IsNullOrEmpty(refNF.serie))
							{
								descRefNF += ", Série: " + refNF.serie;
							}
							if (!string.IsNullOrEmpty(refNF.nNF))
							{
								descRefNF += ", Número: " + refNF.nNF;
							}
							if (!string.IsNullOrEmpty(refNF.CNPJ))
							{
								descRefNF += ", CNPJ: " + string.Format(@"{0:00\.000\.000\/0000\-00}", Convert.ToInt64(refNF.CNPJ));
							}
							// The state is printed as the code returned by Util.ExtraiNumeros, not
							// as a letter code.
							descRefNF += " UF: " + Util.ExtraiNumeros(refNF.cUF.ToString());
							impresaoNFe.obs1 += "NF referênciada - " + descRefNF + "\n";
						}
						else if (referencia.ItemElementName == notaNFE3.ItemChoiceType1.refNFP)
						{
							notaNFE3.TNFeInfNFeIdeNFrefRefNFP refNFP = referencia.Item as notaNFE3.TNFeInfNFeIdeNFrefRefNFP;
							string descRefNFP = "";
							if (!string.IsNullOrEmpty(refNFP.AAMM))
							{
								descRefNFP += "Mês/Ano: " + refNFP.AAMM.Substring(2, 2) + "/" + refNFP.AAMM.Substring(0, 2);
							}
							descRefNFP += ", Modelo: 01";
							if (!string.IsNullOrEmpty(refNFP.serie))
							{
								descRefNFP += ", Série: " + refNFP.serie;
							}
							if (!string.IsNullOrEmpty(refNFP.nNF))
							{
								descRefNFP += ", Número: " + refNFP.nNF;
							}
							// Producer references carry either a CNPJ or a CPF, each formatted
							// with its own mask.
							if (refNFP.ItemElementName == notaNFE3.ItemChoiceType.CNPJ)
							{
								descRefNFP += ", CNPJ: " + string.Format(@"{0:00\.000\.000\/0000\-00}", Convert.ToInt64(refNFP.Item));
							}
							else
							{
								descRefNFP += ", CPF: " + string.Format(@"{0:000\.000\.000\-00}", Convert.ToInt64(refNFP.Item));
							}
							descRefNFP += " IE: " + refNFP.IE;
							descRefNFP += " UF: " + Util.ExtraiNumeros(refNFP.cUF.ToString());
							impresaoNFe.obs1 += "NF de Produtor referênciada - " + descRefNFP + "\n";
						}
					}
				}

				// The approximate tax line is added only for final-consumer notes that carry
				// vTotTrib.
				if (tNfeProc.NFe.infNFe.ide.indFinal == notaNFE3.TNFeInfNFeIdeIndFinal.Item1)
				{
					if (tNfeProc.NFe.infNFe.total.ICMSTot.vTotTrib != null)
					{
						string vTotTrib = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vTotTrib, ptCulture).ToString("c2");
						impresaoNFe.totTributosNota = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vTotTrib, ptCulture);

						decimal valor_tot_trib = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vTotTrib, ptCulture);
						decimal valor_tot_nota = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vNF, ptCulture);
						// The share is vTotTrib over vNF times 100, rounded to two places; for
						// example 25.50 over 100.00 gives 25.50 %. vNF must not be zero.
						decimal porcento = decimal.Round(((valor_tot_trib * 100) / valor_tot_nota), 2);
						// The amount uses the current culture's currency format (c2).
						impresaoNFe.obs1 += "Total aproximado de tributos federais, estaduais e municipais: " + vTotTrib + " (" + porcento.ToString("n2") + "%). Fonte: IBPT.\n";
					}
				}

				// Cleared here, while the NFC-e variant set above is kept.
				impresaoNFe.inf_complementar = "";

				//*************************************
				///inicio novo JOB 13/10/2016
				//<vol>
				// Volumes
				if (tNfeProc.NFe.infNFe.transp.vol != null) if (tNfeProc.NFe.infNFe.transp.vol.Count() > 1) /*Poderá existir vários <vol> e sem campos*/
					{
						/*Aqui eu enxergo que não poderei mostrar na danfe quando houver mais de 1 volume desta forma.
						   Será necessário algumas modificações aqui, onde eu já disponibilizo o loop entre os <vol>*/
						impresaoNFe.Transp_Especie = "VER INF. COMP.";
						impresaoNFe.Marca = "VER INF. COMP.";
						impresaoNFe.Transp_Numeracao = "VER INF. COMP.";
						// With several vol entries, the species, brand and numbering fields show a
						// pointer to the complementary info, each volume is listed in obs1, and
						// weights and counts are summed; for example gross weights 10.5 and 4.5
						// give 15.0.
						decimal pesoB = 0;
						decimal pesoL = 0;
						int qVol = 0;
						foreach (notaNFE3.TNFeInfNFeTranspVol vol in tNfeProc.NFe.infNFe.transp.vol)
						{
							impresaoNFe.obs1 += "Esp.: " + vol.esp + " Marca.: " + vol.marca + " Num.: " + vol.nVol + "\n";
							// A missing or empty weight adds nothing.
							if (vol.pesoB != null && vol.pesoB != String.Empty) pesoB += Convert.ToDecimal(vol.pesoB, ptCulture);
							// Weights are read with en-US rules; the sums are printed with
							// decimal.ToString in the current culture.
							if (vol.pesoL != null && vol.pesoL != String.Empty) pesoL += Convert.ToDecimal(vol.pesoL, ptCulture);
							if (vol.qVol != null && vol.qVol != String.Empty) qVol += Convert.ToInt32(vol.qVol);
						}
						impresaoNFe.Peso_Bruto = pesoB.ToString();
						impresaoNFe.Peso_Liquido = pesoL.ToString();
						// The volume count is shown only when the sum is above zero.
						if (qVol > 0) impresaoNFe.Transp_qtd = qVol.ToString();
					}
					else if (tNfeProc.NFe.infNFe.transp.vol.Count() == 1) /*Caso exista apenas 1 <vol> então mostra o seu conteúdo sem comentários nenhum*/
					{
						// A single vol entry is copied directly; with no vol entry at all, these
						// fields keep their initial values.
						impresaoNFe.Transp_Especie = tNfeProc.NFe.infNFe.transp.vol.First().esp;
						impresaoNFe.Marca = tNfeProc.NFe.infNFe.transp.vol.First().marca;
						impresaoNFe.Transp_Numeracao = tNfeProc.NFe.infNFe.transp.vol.First().nVol;
						if (tNfeProc.NFe.infNFe.transp.vol.First().pesoB != null && tNfeProc.NFe.infNFe.transp.vol.First().pesoB != String.Empty) impresaoNFe.Peso_Bruto = decimal.Parse(tNfeProc.NFe.infNFe.transp.vol.First().pesoB, ptCulture).ToString();
						if (tNfeProc.NFe.infNFe.transp.vol.First().pesoL != null && tNfeProc.NFe.infNFe.transp.vol.First().pesoL != String.Empty) impresaoNFe.Peso_Liquido = decimal.Parse(tNfeProc.NFe.infNFe.transp.vol.First().pesoL, ptCulture).ToString();
						if (tNfeProc.NFe.infNFe.transp.vol.First().qVol != null && tNfeProc.NFe.infNFe.transp.vol.First().qVol != String.Empty) impresaoNFe.Transp_qtd = tNfeProc.NFe.infNFe.transp.vol.First().qVol;
					}
				//FIM novo JOB 13/10/2016
				//********************************
				if (tNfeProc.NFe.infNFe.total.ISSQNtot != null) impresaoNFe.ISSQNBase_Calculo = tNfeProc.NFe.infNFe.total.ISSQNtot.vBC;
				if (tNfeProc.NFe.infNFe.emit.IM != null) impresaoNFe.ISSQNInsc_Municip = tNfeProc.NFe.infNFe.emit.IM;
				if (tNfeProc.NFe.infNFe.total.ISSQNtot != null) impresaoNFe.ISSQNTotais_Servicos = tNfeProc.NFe.infNFe.total.ISSQNtot.vServ;
				// ICMS
				impresaoNFe.Base_calc_ICMS = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vBC, ptCulture).ToString("n2");
				impresaoNFe.Valor_ICMS = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vICMS, ptCulture).ToString("n2");
				impresaoNFe.totICMS = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vICMS, ptCulture);
				// ICMS ST
				impresaoNFe.Valor_bc_ICMS_st = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vBCST, ptCulture).ToString("n2");
				impresaoNFe.Valor_ICMS_st1 = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vST, ptCulture).ToString("n2");
				// Valor dos produtos
				impresaoNFe.totProd = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vProd, ptCulture);
				impresaoNFe.Valor_total_prods = impresaoNFe.totProd.ToString("n2");
				impresaoNFe.Valor_Seguro1 = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vSeg, ptCulture).ToString("n2");
				impresaoNFe.Valor_desconto1 = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vDesc, ptCulture).ToString("n2");
				impresaoNFe.Outras_despesas = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vOutro, ptCulture).ToString("n2");
				impresaoNFe.Valor_frete = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vFrete, ptCulture).ToString("n2");
				impresaoNFe.Valor_ipi = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vIPI, ptCulture).ToString("n2");
				impresaoNFe.totNota = decimal.Parse(tNfeProc.NFe.infNFe.total.ICMSTot.vNF, ptCulture);
				impresaoNFe.Valor_total_nota = impresaoNFe.totNota.ToString("n2");
				// modelo and tipoDANFE come from the enum names run through Util.ExtraiNumeros;
				// tipoDANFE is converted to int.
				impresaoNFe.modelo = Util.ExtraiNumeros(tNfeProc.NFe.infNFe.ide.mod.ToString());
				impresaoNFe.tipoDANFE = Convert.ToInt32(Util.ExtraiNumeros(tNfeProc.NFe.infNFe.ide.tpImp.ToString()));
				// Cancellation status is taken by position, not matched by key.
				impresaoNFe.cancelada = listaCancelada[indexCancelada];
				// Environment Item2 marks the print as a test (homologação) print; otherwise the
				// flag keeps its initial value.
				if (tNfeProc.NFe.infNFe.ide.tpAmb == notaNFE3.TAmb.Item2)
				{
					impresaoNFe.homologacao = true;
				}
				// Emission type Item9 sets the contingency flag.
				if (tNfeProc.NFe.infNFe.ide.tpEmis == notaNFE3.TNFeInfNFeIdeTpEmis.Item9)
				{
					impresaoNFe.contingencia = true;
				}
				// Each pag entry becomes one payment line with its amount and the label from
				// GetFormaPag.
				if (tNfeProc.NFe.infNFe.pag != null)
				{
					foreach (notaNFE3.TNFeInfNFePag tag_pag in tNfeProc.NFe.infNFe.pag)
					{
						SiNetWeb.ModelDANFE.ImpressaoPagCab pagCab = new SiNetWeb.ModelDANFE.ImpressaoPagCab();
						if (!string.IsNullOrEmpty(tag_pag.vPag))
						{
							pagCab.valorPago = decimal.Parse(tag_pag.vPag, ptCulture);
						}
						int itemSel = Util.ConverteItemToInt(tag_pag.tPag.ToString());
						var lista_formaPag = GetFormaPag();
						if (lista_formaPag.ContainsKey(itemSel))
						{
							pagCab.descricao = lista_formaPag[itemSel];
							// Tipo_pagamento is assigned again with the same indPag label set
							// earlier.
							impresaoNFe.Tipo_pagamento = lista_pag[itemSelecionado];
						}
						else
						{
							// A tPag code missing from GetFormaPag stops the whole batch.
							throw new Exception("Forma Pagamento NFC-e não localizada");
						}

						impresaoNFe.listaPag.Add(pagCab);
					}
				}

				//gerar QRCode
				impresaoNFe.qrCode = GerarQRCode(idCSC, csc, tNfeProc.NFe);

				// qrCode, set just above from GerarQRCode, is null for model 55 notes or when no
				// CSC was given.
				lista.Add(impresaoNFe);
				// Advanced only after the note was added, keeping listaCancelada aligned with
				// listaXML.
				indexCancelada++;
			}
			return lista;
		}

		/// <summary>
		/// Flattens the items (det) of every NF-e into one list of ProdutosNFeCAB. Id counts
		/// products across all notes from 1, while IdNota is the note's position, so products are
		/// linked to headers by IdNota. ICMS and IPI data are read per item, with zero defaults
		/// when absent.
		/// </summary>
		public static List<SiNetWeb.ModelDANFE.ProdutosNFeCAB> GetListaProdutosXML(List<string> listaXML)
		{
			CultureInfo ptCulture = new CultureInfo("en-US");
			List<SiNetWeb.ModelDANFE.ProdutosNFeCAB> lista = new List<SiNetWeb.ModelDANFE.ProdutosNFeCAB>();
			int indNota = 1;
			int indiceProd = 1;
			foreach (string xml in listaXML)
			{
				//INICIO LEITURA XML
				notaNFE3.TNfeProc tNfeProc = null;
				try
				{
					tNfeProc = (notaNFE3.TNfeProc)Util.DeserializarNFe(xml, typeof(notaNFE3.TNfeProc));
				}
				catch
				{
					try
					{
						tNfeProc = new notaNFE3.TNfeProc();
						notaNFE3.TNFe tNFe = (notaNFE3.TNFe)Util.DeserializarNFe(xml, typeof(notaNFE3.TNFe));
						tNfeProc.NFe = tNFe;
					}
					catch
					{
						throw new Exception("Não foi possível gerar informaçõess de impressão para a nota");
					}
				}
				//FIM LEITURA XML
				//***********************************************************

				//Detalhes do Produtos
				foreach (notaNFE3.TNFeInfNFeDet aux0 in tNfeProc.NFe.infNFe.det)
				{
					SiNetWeb.ModelDANFE.ProdutosNFeCAB produto = new SiNetWeb.ModelDANFE.ProdutosNFeCAB();
					produto.Id = indiceProd;
					produto.IdNota = indNota;
					produto.Desc_Prod = aux0.prod.xProd;
					// Additional product info is kept only when it is not blank, and ends with a
					// newline.
					if (aux0.infAdProd != null && aux0.infAdProd.Trim() != String.Empty)
					{
						produto.Info_adicional = aux0.infAdProd + "\n";
					}
					produto.item = aux0.nItem;
					produto.Cod_Prod = aux0.prod.cProd;
					produto.NCMSH = aux0.prod.NCM;
					// ICMS and IPI fields start as zero in f2 so items without those taxes still
					// print a value.
					produto.BCICMS = 0.ToString("f2");
					produto.Valor_ICMS = 0.ToString("f2");
					produto.AliqICMS = 0.ToString("f2");
					produto.AliqIPI = 0.ToString("f2");
					produto.ValorIPI = 0.ToString("f2");
					// imposto.Items may hold several tax groups; only ICMS and IPI are read and
					// all others are skipped.
					foreach (object item in aux0.imposto.Items)
					{
						if (item is notaNFE3.TNFeInfNFeDetImpostoICMS)
						{
							notaNFE3.TNFeInfNFeDetImpostoICMS icms = item as notaNFE3.TNFeInfNFeDetImpostoICMS;
							// Each ICMS variant sets CST as the origin text followed by the CST
							// (or CSOSN) text; only variants that carry a calculation base also
							// fill base, value and rate.
							if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMS00)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMS00 cms00 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMS00)icms.Item;
								if (!string.IsNullOrEmpty(cms00.vBC))
								{
									// The base is printed with plain ToString at the precision it
									// was parsed with, while value and rate use f2.
									produto.BCICMS = decimal.Parse(cms00.vBC, ptCulture).ToString();
									produto.Valor_ICMS = decimal.Parse(cms00.vICMS, ptCulture).ToString("f2");
									produto.AliqICMS = decimal.Parse(cms00.pICMS, ptCulture).ToString("f2");
								}
								produto.origemProd = Util.ExtraiNumeros(cms00.orig.ToString());
								string CST = Util.ExtraiNumeros(cms00.CST.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMS10)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMS10 cms10 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMS10)icms.Item;
								if (!string.IsNullOrEmpty(cms10.vBC))
								{
									produto.BCICMS = decimal.Parse(cms10.vBC, ptCulture).ToString();
									produto.Valor_ICMS = decimal.Parse(cms10.vICMS, ptCulture).ToString("f2");
									produto.AliqICMS = decimal.Parse(cms10.pICMS, ptCulture).ToString("f2");
								}
								produto.origemProd = Util.ExtraiNumeros(cms10.orig.ToString());
								string CST = Util.ExtraiNumeros(cms10.CST.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMS20)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMS20 cms20 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMS20)icms.Item;
								if (!string.IsNullOrEmpty(cms20.vBC))
								{
									produto.BCICMS = decimal.Parse(cms20.vBC, ptCulture).ToString();
									produto.Valor_ICMS = decimal.Parse(cms20.vICMS, ptCulture).ToString("f2");
									produto.AliqICMS = decimal.Parse(cms20.pICMS, ptCulture).ToString("f2");
								}
								produto.origemProd = Util.ExtraiNumeros(cms20.orig.ToString());
								string CST = Util.ExtraiNumeros(cms20.CST.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMS30)
							{
								// ICMS30 and ICMS40 carry no base here, so the zero defaults
								// remain.
								notaNFE3.TNFeInfNFeDetImpostoICMSICMS30 cms30 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMS30)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cms30.orig.ToString());
								string CST = Util.ExtraiNumeros(cms30.CST.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMS40)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMS40 cms40 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMS40)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cms40.orig.ToString());
								string CST = Util.ExtraiNumeros(cms40.CST.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMSPart)
							{
								// The partition group sets CST first and then the amounts; the
								// result is the same as in the other groups.
								notaNFE3.TNFeInfNFeDetImpostoICMSICMSPart cms51 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMSPart)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cms51.orig.ToString());
								string CST = Util.ExtraiNumeros(cms51.CST.ToString());
								produto.CST = produto.origemProd + CST;
								if (!string.IsNullOrEmpty(cms51.vBC))
								{
									produto.BCICMS = decimal.Parse(cms51.vBC, ptCulture).ToString();
									produto.Valor_ICMS = decimal.Parse(cms51.vICMS, ptCulture).ToString("f2");
									produto.AliqICMS = decimal.Parse(cms51.pICMS, ptCulture).ToString("f2");
								}
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMS51)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMS51 cms51 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMS51)icms.Item;
								if (!string.IsNullOrEmpty(cms51.vBC))
								{
									produto.BCICMS = decimal.Parse(cms51.vBC, ptCulture).ToString();
									produto.Valor_ICMS = decimal.Parse(cms51.vICMS, ptCulture).ToString("f2");
									produto.AliqICMS = decimal.Parse(cms51.pICMS, ptCulture).ToString("f2");
								}
								produto.origemProd = Util.ExtraiNumeros(cms51.orig.ToString());
								string CST = Util.ExtraiNumeros(cms51.CST.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMS60)
							{
								// ICMS60 fills only CST; the ICMS amounts keep their defaults.
								notaNFE3.TNFeInfNFeDetImpostoICMSICMS60 cms60 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMS60)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cms60.orig.ToString());
								string CST = Util.ExtraiNumeros(cms60.CST.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMS70)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMS70 cms70 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMS70)icms.Item;
								if (!string.IsNullOrEmpty(cms70.vBC))
								{
									produto.BCICMS = decimal.Parse(cms70.vBC, ptCulture).ToString();
									produto.Valor_ICMS = decimal.Parse(cms70.vICMS, ptCulture).ToString("f2");
									produto.AliqICMS = decimal.Parse(cms70.pICMS, ptCulture).ToString("f2");
								}
								produto.origemProd = Util.ExtraiNumeros(cms70.orig.ToString());
								string CST = Util.ExtraiNumeros(cms70.CST.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMS90)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMS90 cms90 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMS90)icms.Item;
								if (!string.IsNullOrEmpty(cms90.vBC))
								{
									produto.BCICMS = decimal.Parse(cms90.vBC, ptCulture).ToString();
									produto.Valor_ICMS = decimal.Parse(cms90.vICMS, ptCulture).ToString("f2");
									produto.AliqICMS = decimal.Parse(cms90.pICMS, ptCulture).ToString("f2");
								}
								produto.origemProd = Util.ExtraiNumeros(cms90.orig.ToString());
								string CST = Util.ExtraiNumeros(cms90.CST.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN101)
							{
								// Simples Nacional groups use CSOSN in place of CST and never fill
								// the amounts.
								notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN101 cmssn900 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN101)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cmssn900.orig.ToString());
								string CST = Util.ExtraiNumeros(cmssn900.CSOSN.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN102)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN102 cmssn900 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN102)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cmssn900.orig.ToString());
								string CST = Util.ExtraiNumeros(cmssn900.CSOSN.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN201)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN201 cmssn900 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN201)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cmssn900.orig.ToString());
								string CST = Util.ExtraiNumeros(cmssn900.CSOSN.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN202)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN202 cmssn900 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN202)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cmssn900.orig.ToString());
								string CST = Util.ExtraiNumeros(cmssn900.CSOSN.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN500)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN500 cmssn900 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN500)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cmssn900.orig.ToString());
								string CST = Util.ExtraiNumeros(cmssn900.CSOSN.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else if (icms.Item is notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN900)
							{
								notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN900 cmssn900 = (notaNFE3.TNFeInfNFeDetImpostoICMSICMSSN900)icms.Item;
								produto.origemProd = Util.ExtraiNumeros(cmssn900.orig.ToString());
								string CST = Util.ExtraiNumeros(cmssn900.CSOSN.ToString());
								produto.CST = produto.origemProd + CST;
							}
							else
							{
								// An ICMS group with no branch here stops the whole list.
								throw new Exception("Tributação de ICMS não implementada. Avisar suporte\n" + icms.Item.ToString());
							}
						}
						else if (item is notaNFE3.TIpi)
						{
							notaNFE3.TIpi ipi = item as notaNFE3.TIpi;
							// For taxed IPI the value is read directly, while the rate is found by
							// walking ItemsElementName and Items in parallel; for example names
							// [vBC, pIPI] with items ["100.00", "5.00"] give AliqIPI "5.00".
							if (ipi.Item is notaNFE3.TIpiIPITrib)
							{
								notaNFE3.TIpiIPITrib ipitri = (notaNFE3.TIpiIPITrib)ipi.Item;
								produto.ValorIPI = decimal.Parse(ipitri.vIPI, ptCulture).ToString("f2");
								int i = 0;
								foreach (notaNFE3.ItemsChoiceType item1 in ipitri.ItemsElementName)
								{
									if (item1.ToString() == "pIPI")
									{
										produto.AliqIPI = decimal.Parse(ipitri.Items[i], ptCulture).ToString("f2");
									}
									i++;
								}
							}
							else if (ipi.Item is notaNFE3.TIpiIPINT)
							{
							}
							else
							{
								// IPINT is accepted and keeps the zero IPI defaults; any other IPI
								// group throws.
								throw new Exception("Tributação de IPI não implementada. Avisar suporte\n" + ipi.Item.ToString());
							}
						}
					}
					// The CFOP enum is turned into its code through Util.ExtraiNumeros.
					produto.CFOP = Util.ExtraiNumeros(aux0.prod.CFOP.ToString());
					produto.Unidade = aux0.prod.uCom;
					// The commercial quantity is kept as a number and also printed with four
					// decimals.
					produto.quant = decimal.Parse(aux0.prod.qCom, ptCulture);
					produto.Quantidade = produto.quant.ToString("f4");
					// Definindo o Valor Unitário com a mesma quantidade de precisão da SEFAZ
					decimal vUnCom = decimal.Parse(aux0.prod.vUnCom.ToString(), ptCulture);

					// The unit price is rounded to two places; for example 12.3456 becomes
					// "12.35", which is parsed back with the same current culture, so the round
					// trip stays consistent.
					string ValUnit = vUnCom.ToString("f2");

					produto.ValUnit = decimal.Parse(ValUnit);

					// The line total is taken from vProd, not recomputed from quantity and unit
					// price.
					produto.ValTotal = decimal.Parse(aux0.prod.vProd, ptCulture);
					//Exibe prod.uTrib somente quando houver informações
					if (aux0.prod.uTrib != aux0.prod.uCom)
					{
						produto.Quantidade_trib = decimal.Parse(aux0.prod.qTrib, ptCulture).ToString("f4");
					}
					if (aux0.prod.uTrib != aux0.prod.uCom)
					{
						produto.Unidade_trib = aux0.prod.uTrib;
					}
					// The tax-unit price is shown only when it differs from the commercial price,
					// compared as written in the XML.
					if (aux0.prod.vUnCom != aux0.prod.vUnTrib)
					{
						produto.ValUnit_trib = decimal.Parse(aux0.prod.vUnTrib.ToString(), ptCulture).ToString("f2");
					}
					// Incremented only after the product is added, so Ids have no gaps.
					indiceProd++;
					lista.Add(produto);
				}
				// The note number moves forward even for a note with no items.
				indNota++;
			}
			return lista;
		}

		/// <summary>
		/// Builds the header model for SAT (CF-e) XML, filling the same ImpresaoNFeCab fields that
		/// the NF-e method fills where CF-e has matching data. The root CFe element is renamed so
		/// the XML deserializes into notaSAT.envCFeCFe. The QR code is built from key, timestamp,
		/// total, consumer document and assinaturaQRCODE; listaCancelada is read by position, as in
		/// the NF-e method.
		/// </summary>
		public static List<SiNetWeb.ModelDANFE.ImpresaoNFeCab> GetImpressaoCabXMLSAT(List<string> listaXML, List<bool> listaCancelada, int idCSC, string csc)
		{
			List<SiNetWeb.ModelDANFE.ImpresaoNFeCab> lista = new List<SiNetWeb.ModelDANFE.ImpresaoNFeCab>();
			CultureInfo ptCulture = new CultureInfo("en-US");
			int index = 1;
			int indexCancelada = 0;
			foreach (string xml in listaXML)
			{
				SiNetWeb.ModelDANFE.ImpresaoNFeCab impresaoNFe = new SiNetWeb.ModelDANFE.ImpresaoNFeCab();
				impresaoNFe.IdNota = index;
				index++;
				//INICIO LEITURA XML
				notaSAT.envCFeCFe envCFe = null;
				try
				{
					// Only a bare "<CFe>" opening tag is replaced; the new root also declares the
					// xsi and xsd namespaces.
					var str_mod = xml.Replace("<CFe>", "<envCFeCFe xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">").Replace("</CFe>", "</envCFeCFe>");
					notaSAT.envCFeCFe objAux = (notaSAT.envCFeCFe)Util.Deserializar(str_mod, typeof(notaSAT.envCFeCFe));
					envCFe = objAux;
				}
				catch
				{
					// Any read failure is reported with this fixed message, without the inner
					// exception.
					throw new Exception("Não foi possível gerar informações de impressão para a nota");
				}

				//FIM LEITURA XML
				//***********************************************************
				string numero = envCFe.infCFe.ide.nCFe.PadLeft(6, '0');
				// The CF-e number is left-padded to 6 digits and not split into groups.
				impresaoNFe.Numero = numero;

				impresaoNFe.numeroSAT = envCFe.infCFe.ide.nserieSAT;

				//Descrição e Chave de acesso
				if (!string.IsNullOrEmpty(envCFe.infCFe.Id))
				{
					// Same key handling as for NF-e: the first three characters of Id are dropped
					// and 44 characters are printed in groups of four.
					impresaoNFe.Chave_acesso_TRIM = envCFe.infCFe.Id.Substring(3, envCFe.infCFe.Id.Length - 3);
					string chaveacesso_aux = impresaoNFe.Chave_acesso_TRIM;
					if (chaveacesso_aux.Length == 44)
					{
						impresaoNFe.Chave_acesso = string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", chaveacesso_aux.Substring(0, 4), chaveacesso_aux.Substring(4, 4), chaveacesso_aux.Substring(8, 4), chaveacesso_aux.Substring(12, 4), chaveacesso_aux.Substring(16, 4), chaveacesso_aux.Substring(20, 4), chaveacesso_aux.Substring(24, 4), chaveacesso_aux.Substring(28, 4), chaveacesso_aux.Substring(32, 4), chaveacesso_aux.Substring(36, 4), chaveacesso_aux.Substring(40, 4));
					}
					else
					{
						impresaoNFe.Chave_acesso = chaveacesso_aux;
					}
				}
				impresaoNFe.Nr_serie1 = "0";
				// The register number (numeroCaixa) takes the series slot, defaulting to "0".
				if (envCFe.infCFe.ide.numeroCaixa != null) impresaoNFe.Nr_serie1 = envCFe.infCFe.ide.numeroCaixa;
				string dEmi = envCFe.infCFe.ide.dEmi;
				string hEmi = envCFe.infCFe.ide.hEmi;
				// dEmi is AAAAMMDD and hEmi is HHMMSS. The parts are joined as dd/MM/yyyy HH:mm:ss
				// and parsed in that exact format, whatever the current culture.
				string ano = dEmi.Substring(0, 4);
				string mes = dEmi.Substring(4, 2);
				string dia = dEmi.Substring(6, 2);
				string hora = hEmi.Substring(0, 2);
				string min = hEmi.Substring(2, 2);
				string sec = hEmi.Substring(4, 2);
				DateTime dtAux = DateTime.ParseExact(dia + "/" + mes + "/" + ano + " " + hora + ":" + min + ":" + sec, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
				// Unlike the NF-e header, the printed emission string includes the time.
				impresaoNFe.data_emissao_string = dtAux.ToString("dd/MM/yyyy HH:mm:ss");
				impresaoNFe.Data_emissao = dtAux;
				// Dados do emitente
				impresaoNFe.NomeEmpresa = envCFe.infCFe.emit.xNome;
				impresaoNFe.EnderecoEmpresa = envCFe.infCFe.emit.enderEmit.xLgr + ", " + envCFe.infCFe.emit.enderEmit.nro + "\n";
				if (envCFe.infCFe.emit.enderEmit.xCpl != null && envCFe.infCFe.emit.enderEmit.xCpl != String.Empty)
				{
					impresaoNFe.EnderecoEmpresa += envCFe.infCFe.emit.enderEmit.xCpl + "\n";
				}
				impresaoNFe.EnderecoEmpresa += envCFe.infCFe.emit.enderEmit.xBairro;
				if (envCFe.infCFe.emit.enderEmit.CEP != null && envCFe.infCFe.emit.enderEmit.CEP != String.Empty)
				{
					impresaoNFe.EnderecoEmpresa += " Cep:" + envCFe.infCFe.emit.enderEmit.CEP;
				}
				// The SAT address has no UF and no phone.
				impresaoNFe.EnderecoEmpresa += "\n" + envCFe.infCFe.emit.enderEmit.xMun;
				impresaoNFe.EnderecoEmpresaNFCe = envCFe.infCFe.emit.enderEmit.xLgr + ", " + envCFe.infCFe.emit.enderEmit.nro + ", ";
				if (envCFe.infCFe.emit.enderEmit.xCpl != null && envCFe.infCFe.emit.enderEmit.xCpl != String.Empty)
				{
					impresaoNFe.EnderecoEmpresaNFCe += envCFe.infCFe.emit.enderEmit.xCpl + ", ";
				}
				impresaoNFe.EnderecoEmpresaNFCe += envCFe.infCFe.emit.enderEmit.xBairro;
				impresaoNFe.EnderecoEmpresaNFCe += "\n" + envCFe.infCFe.emit.enderEmit.xMun;

				impresaoNFe.Empresa_Inscricao_estadual = envCFe.infCFe.emit.IE;
				// The emitter is always formatted as a CNPJ.
				impresaoNFe.CNPJEmpresa = string.Format(@"{0:00\.000\.000\/0000\-00}", Convert.ToInt64(envCFe.infCFe.emit.CNPJ));
				impresaoNFe.docEmpresa = Convert.ToInt64(envCFe.infCFe.emit.CNPJ);
				//*************************************
				//Dados do destinatario
				if (envCFe.infCFe.dest != null)
				{
					impresaoNFe.NomeCliente = (envCFe.infCFe.dest.xNome ?? "").ToUpper();
					// A dest with a type but an empty document leaves Cpf_cnpj_cliente unset, so
					// comDestinatario is not set to true.
					if (envCFe.infCFe.dest.ItemElementName == notaSAT.ItemChoiceType2.CNPJ)
					{
						impresaoNFe.tipoDocCli = 1;
						if (!string.IsNullOrEmpty(envCFe.infCFe.dest.Item))
						{
							impresaoNFe.Cpf_cnpj_cliente = string.Format(@"{0:00\.000\.000\/0000\-00}", Convert.ToInt64(envCFe.infCFe.dest.Item));
						}
					}
					else if (envCFe.infCFe.dest.ItemElementName == notaSAT.ItemChoiceType2.CPF)
					{
						impresaoNFe.tipoDocCli = 2;
						if (!string.IsNullOrEmpty(envCFe.infCFe.dest.Item))
						{
							impresaoNFe.Cpf_cnpj_cliente = string.Format(@"{0:000\.000\.000\-00}", Convert.ToInt64(envCFe.infCFe.dest.Item));
						}
					}
					if (!String.IsNullOrEmpty(impresaoNFe.Cpf_cnpj_cliente))
					{
						impresaoNFe.comDestinatario = true;
					}
					// The consumer address comes from entrega, and is read only when a dest
					// exists.
					if (envCFe.infCFe.entrega != null)
					{
						impresaoNFe.Uf_cli = envCFe.infCFe.entrega.UF;
						impresaoNFe.MunicipioCli = envCFe.infCFe.entrega.xMun;
						impresaoNFe.Cli_bairro = envCFe.infCFe.entrega.xBairro;
						impresaoNFe.Endereco_cli = envCFe.infCFe.entrega.xLgr + ", " + envCFe.infCFe.entrega.nro;
						if (envCFe.infCFe.entrega.xCpl != null && envCFe.infCFe.entrega.xCpl.Trim() != String.Empty)
							impresaoNFe.Endereco_cli += " - " + envCFe.infCFe.entrega.xCpl;
					}
				}
				else
				{
					impresaoNFe.comDestinatario = false;
				}
				if (envCFe.infCFe.infAdic != null)
				{
					if (envCFe.infCFe.infAdic.obsFisco != null)
					{
						foreach (notaSAT.envCFeCFeInfCFeInfAdicObsFisco aux0 in envCFe.infCFe.infAdic.obsFisco)
						{
							// Each obsFisco entry adds its ToString text as one line of obs2.
							impresaoNFe.obs2 += aux0 + "\n";
						}
					}
					// obs1 is replaced here, not appended to as in the NF-e method.
					impresaoNFe.obs1 = envCFe.infCFe.infAdic.infCpl;

					impresaoNFe.inf_complementarNFCe = envCFe.infCFe.infAdic.infCpl;
				}

				// ICMS
				impresaoNFe.Valor_ICMS = decimal.Parse(envCFe.infCFe.total.ICMSTot.vICMS, ptCulture).ToString("n2");
				impresaoNFe.totICMS = decimal.Parse(envCFe.infCFe.total.ICMSTot.vICMS, ptCulture);
				// Valor dos produtos
				impresaoNFe.totProd = decimal.Parse(envCFe.infCFe.total.ICMSTot.vProd, ptCulture);
				impresaoNFe.Valor_total_prods = impresaoNFe.totProd.ToString("n2");
				impresaoNFe.Valor_desconto1 = decimal.Parse(envCFe.infCFe.total.ICMSTot.vDesc, ptCulture).ToString("n2");
				impresaoNFe.Outras_despesas = decimal.Parse(envCFe.infCFe.total.ICMSTot.vOutro, ptCulture).ToString("n2");
				// The note total comes from vCFe.
				impresaoNFe.totNota = decimal.Parse(envCFe.infCFe.total.vCFe, ptCulture);
				impresaoNFe.Valor_total_nota = impresaoNFe.totNota.ToString("n2");
				impresaoNFe.modelo = Util.ExtraiNumeros(envCFe.infCFe.ide.mod.ToString());
				impresaoNFe.cancelada = listaCancelada[indexCancelada];
				//***************** PAGAMENTO
				if (envCFe.infCFe.pgto != null && envCFe.infCFe.pgto.MP != null)
				{
					// Change (troco) is read only when payment entries exist, and vTroco must then
					// be present.
					impresaoNFe.troco = decimal.Parse(envCFe.infCFe.pgto.vTroco, ptCulture);
					foreach (notaSAT.envCFeCFeInfCFePgtoMP tag_pag in envCFe.infCFe.pgto.MP)
					{
						SiNetWeb.ModelDANFE.ImpressaoPagCab pagCab = new SiNetWeb.ModelDANFE.ImpressaoPagCab();
						if (!string.IsNullOrEmpty(tag_pag.vMP))
						{
							pagCab.valorPago = decimal.Parse(tag_pag.vMP, ptCulture);
						}
						// cMP codes 01-05 and 07 get labels; any other code leaves the description
						// unset, but the payment line is still added.
						if (tag_pag.cMP == "01")
						{
							pagCab.descricao = "DINHEIRO";
						}
						else if (tag_pag.cMP == "02")
						{
							pagCab.descricao = "CHEQUE";
						}
						else if (tag_pag.cMP == "03")
						{
							pagCab.descricao = "CARTÃO CRÉDITO";
						}
						else if (tag_pag.cMP == "04")
						{
							pagCab.descricao = "CARTÃO DÉBITO";
						}
						else if (tag_pag.cMP == "05")
						{
							pagCab.descricao = "VALE ALIMENTAÇÃO";
						}
						else if (tag_pag.cMP == "07")
						{
							pagCab.descricao = "OUTRA";
						}
						impresaoNFe.listaPag.Add(pagCab);
					}
				}
				//Gerando QR Code
				if (!string.IsNullOrEmpty(envCFe.infCFe.ide.assinaturaQRCODE))
				{
					//chave de acesso | dEmi (AAAAMMDD) + hEmi (HHMMSS) | vCFe | CPF/CNPJ do consumidor (quando houver) | assinaturaQRCODE
					impresaoNFe.qrCode = impresaoNFe.Chave_acesso_TRIM + "|" + envCFe.infCFe.ide.dEmi + envCFe.infCFe.ide.hEmi + "|" + envCFe.infCFe.total.vCFe + "|";
					// The layout is key|dEmi+hEmi|vCFe|document|assinaturaQRCODE; without a
					// consumer document that part and its separator are left out.
					if (!String.IsNullOrEmpty(impresaoNFe.Cpf_cnpj_cliente))
					{
						impresaoNFe.qrCode += Util.ExtraiNumeros(impresaoNFe.Cpf_cnpj_cliente) + "|";
					}
					// Without assinaturaQRCODE, qrCode is left unset.
					impresaoNFe.qrCode += envCFe.infCFe.ide.assinaturaQRCODE;
				}

				lista.Add(impresaoNFe);
				// Advanced after the header is added, keeping listaCancelada aligned with
				// listaXML.
				indexCancelada++;
			}
			return lista;
		}

		/// <summary>
		/// Flattens the items of every SAT XML into ProdutosNFeCAB with the same Id and IdNota
		/// numbering as the NF-e products method. Each item has a single ICMS group; its amounts
		/// are read only for ICMS00 and ICMSSN900.
		/// </summary>
		public static List<SiNetWeb.ModelDANFE.ProdutosNFeCAB> GetListaProdutosXMLSAT(List<string> listaXML)
		{
			CultureInfo ptCulture = new CultureInfo("en-US");
			List<SiNetWeb.ModelDANFE.ProdutosNFeCAB> lista = new List<SiNetWeb.ModelDANFE.ProdutosNFeCAB>();
			int indNota = 1;
			int indiceProd = 1;
			foreach (string xml in listaXML)
			{
				//INICIO LEITURA XML
				notaSAT.envCFeCFe envCFe = null;
				try
				{
					// Same root rename as in the SAT header method, so both read the same XML the
					// same way.
					var str_mod = xml.Replace("<CFe>", "<envCFeCFe xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">").Replace("</CFe>", "</envCFeCFe>");
					notaSAT.envCFeCFe objAux = (notaSAT.envCFeCFe)Util.Deserializar(str_mod, typeof(notaSAT.envCFeCFe));
					envCFe = objAux;
				}
				catch
				{
					throw new Exception("Não foi possível gerar informações de impressão para a nota");
				}
				//FIM LEITURA XML
				//***********************************************************

				//Detalhes do Produtos
				foreach (notaSAT.envCFeCFeInfCFeDet aux0 in envCFe.infCFe.det)
				{
					SiNetWeb.ModelDANFE.ProdutosNFeCAB produto = new SiNetWeb.ModelDANFE.ProdutosNFeCAB();
					produto.Id = indiceProd;
					produto.IdNota = indNota;
					produto.Desc_Prod = aux0.prod.xProd;
					if (aux0.infAdProd != null && aux0.infAdProd.Trim() != String.Empty)
					{
						produto.Info_adicional = aux0.infAdProd + "\n";
					}
					produto.item = aux0.nItem;
					produto.Cod_Prod = aux0.prod.cProd;
					produto.NCMSH = aux0.prod.NCM;
					produto.BCICMS = 0.ToString("f2");
					produto.Valor_ICMS = 0.ToString("f2");
					produto.AliqICMS = 0.ToString("f2");
					produto.AliqIPI = 0.ToString("f2");
					produto.ValorIPI = 0.ToString("f2");
					// imposto.Item holds one group; anything other than ICMS keeps the zero
					// defaults.
					if (aux0.imposto.Item is notaSAT.envCFeCFeInfCFeDetImpostoICMS)
					{
						notaSAT.envCFeCFeInfCFeDetImpostoICMS icms = aux0.imposto.Item as notaSAT.envCFeCFeInfCFeDetImpostoICMS;
						// origemProd is not assigned in this method, so CST takes whatever
						// origemProd holds on a new ProdutosNFeCAB.
						if (icms.Item is notaSAT.envCFeCFeInfCFeDetImpostoICMSICMS00)
						{
							notaSAT.envCFeCFeInfCFeDetImpostoICMSICMS00 cms00 = (notaSAT.envCFeCFeInfCFeDetImpostoICMSICMS00)icms.Item;
							// ICMS00 and ICMSSN900 fill value and rate, while the base stays at
							// its default; ICMS40 and ICMSSN102 set only CST.
							produto.Valor_ICMS = decimal.Parse(cms00.vICMS, ptCulture).ToString("f2");
							produto.AliqICMS = decimal.Parse(cms00.pICMS, ptCulture).ToString("f2");
							string CST = Util.ExtraiNumeros(cms00.CST.ToString());
							produto.CST = produto.origemProd + CST;
						}
						else if (icms.Item is notaSAT.envCFeCFeInfCFeDetImpostoICMSICMS40)
						{
							notaSAT.envCFeCFeInfCFeDetImpostoICMSICMS40 cms40 = (notaSAT.envCFeCFeInfCFeDetImpostoICMSICMS40)icms.Item;
							string CST = Util.ExtraiNumeros(cms40.CST.ToString());
							produto.CST = produto.origemProd + CST;
						}
						else if (icms.Item is notaSAT.envCFeCFeInfCFeDetImpostoICMSICMSSN102)
						{
							notaSAT.envCFeCFeInfCFeDetImpostoICMSICMSSN102 cmssn900 = (notaSAT.envCFeCFeInfCFeDetImpostoICMSICMSSN102)icms.Item;
							string CST = Util.ExtraiNumeros(cmssn900.CSOSN.ToString());
							produto.CST = produto.origemProd + CST;
						}
						else if (icms.Item is notaSAT.envCFeCFeInfCFeDetImpostoICMSICMSSN900)
						{
							notaSAT.envCFeCFeInfCFeDetImpostoICMSICMSSN900 cmssn900 = (notaSAT.envCFeCFeInfCFeDetImpostoICMSICMSSN900)icms.Item;
							produto.Valor_ICMS = decimal.Parse(cmssn900.vICMS, ptCulture).ToString("f2");
							produto.AliqICMS = decimal.Parse(cmssn900.pICMS, ptCulture).ToString("f2");
							string CST = Util.ExtraiNumeros(cmssn900.CSOSN.ToString());
							produto.CST = produto.origemProd + CST;
						}
						else
						{
							// Any other ICMS group stops the whole list.
							throw new Exception("Tributação de ICMS não implementada. Avisar suporte\n" + icms.Item.ToString());
						}
					}
					// Quantity and unit price follow the NF-e method; SAT items get no tax-unit
					// fields.
					produto.CFOP = Util.ExtraiNumeros(aux0.prod.CFOP.ToString());
					produto.Unidade = aux0.prod.uCom;
					produto.quant = decimal.Parse(aux0.prod.qCom, ptCulture);
					produto.Quantidade = produto.quant.ToString("f4");
					// Definindo o Valor Unitário com a mesma quantidade de precisão da SEFAZ
					decimal vUnCom = decimal.Parse(aux0.prod.vUnCom.ToString(), ptCulture);

					string ValUnit = vUnCom.ToString("f2");

					// Two-place rounding done with the current culture, as in the NF-e products
					// method.
					produto.ValUnit = decimal.Parse(ValUnit);

					produto.ValTotal = decimal.Parse(aux0.prod.vProd, ptCulture);

					// Product Ids run on across notes; IdNota moves forward once per XML.
					indiceProd++;
					lista.Add(produto);
				}
				indNota++;
			}
			return lista;
		}

	}
}
