/*
 * One print job: text, QR code, printer settings, and a cozinha flag that picks the print routine.
 */
namespace MonitorPrintMob.Models
{
    public class ImprimirTextoDado
    {
        public int id { get; set; }
        public ImpNaoFiscaisDado impNaoFiscais { get; set; }
        public string texto { get; set; }
        public bool cozinha { get; set; }
        public string qrCode { get; set; }
    }
}
