/*
 * Plain property bag of printer settings, filled by JSON deserialization inside SignalRClient. Of
 * its properties, only IdModelo, PortaCom, TamFonte, TamFonteCozinha and CaminhoImpressora are
 * read there; they are passed on to Util for each printed item.
 */
namespace MonitorPrintMob.Models
{
    public class ImpNaoFiscaisDado
    {
        public int IdImpNaoFiscais { get; set; }
        public string Descricao { get; set; }
        public int IdModelo { get; set; }
        public string PortaCom { get; set; }
        public bool Ativa { get; set; }
        public bool Gaveta { get; set; }
        public bool Autentica { get; set; }
        public int ViasPdv { get; set; }
        public int MilisegundosAguarda { get; set; }
        public int TotColunas { get; set; }
        public int ViasSangriaSuprimento { get; set; }
        public int ViasCozinha { get; set; }
        public int ViasContaCliente { get; set; }
        /// <summary>
        /// The parameterless constructor leaves every property at its default (0, false or null).
        /// Deserialization then sets only the values present in the message.
        /// </summary>
        public ImpNaoFiscaisDado()
        {
        }
        public bool ImpressaoRemota { get; set; }
        public string EnderecoRemoto { get; set; }
        public bool ImprimirNota55Remota { get; set; }
        public bool ImprimirNota65Remota { get; set; }
        public int ViasOs { get; set; }
        public int ViasOsgenerica { get; set; }
        public bool ImprimirFechamento { get; set; }
        public bool NaoImprimirReciboCredDeb { get; set; }
        /// <summary>
        /// Nullable, so a missing or null JSON value stays null instead of becoming false.
        /// </summary>
        public bool? ViasDevolucao { get; set; }
        /// <summary>
        /// These counts are nullable, unlike the other Vias properties, so an absent value can be
        /// told apart from zero.
        /// </summary>
        public int? ViasPreVenda { get; set; }
        public int? ViasDav { get; set; }
        public int? ViasEntradaSaida { get; set; }
        /// <summary>
        /// TamFonte goes to Util.ImprimirTexto and TamFonteCozinha to Util.ImprimirTextoCozinha;
        /// the item's cozinha flag decides which one is used.
        /// </summary>
        public int TamFonte { get; set; }
        public int TamFonteCozinha { get; set; }
        public bool ImprimirContaClienteNota { get; set; }
        public bool ImprimirReciboNota { get; set; }
        public int ViasViagem { get; set; }
        public int ViasDelivery { get; set; }
        public bool CozinhaCompozicaoLinha { get; set; }
        public bool AgruparItensIguais { get; set; }
        /// <summary>
        /// For a second copy, this is replaced by the whole text of impSegundaVia.txt when that
        /// file exists.
        /// </summary>
        public string CaminhoImpressora { get; set; }

        public string CaminhoRemoto { get; set; }

        public bool ImprimirCozinhaRemota { get; set; }
    }
}
