namespace SiNetWeb.ModelDANFE
{
    /// <summary>
    /// Duplicatas de uma nota; o cupom não as imprime.
    /// </summary>
    public class DuplicatasNFeCAB
    {
    }
}
