/*
 * Runs an action and closes any modal form it opens, reporting whether one appeared.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Testes
{
    /// <summary>
    /// Fecha a caixa de mensagem que a ação abrir; diz se alguma abriu.
    /// </summary>
    public static class Mensagens
    {
        public static bool Fechar(Action acao)
        {
            bool abriu = false;
            // The WinForms timer ticks only while a message loop runs, such as a modal box opened
            // by acao. Disposing it afterwards stops further ticks.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    Form caixa = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (caixa != null)
                    {
                        abriu = true;
                        caixa.Close();
                    }
                };
                timer.Start();
                acao();
            }
            return abriu;
        }
    }
}
