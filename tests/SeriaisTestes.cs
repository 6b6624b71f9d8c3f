/*
 * Tests the serial-number picker form against a SQLite database holding serials for two products.
 * The form is shown modally and its list boxes and buttons are driven step by step from a timer.
 * Message boxes it opens are closed and their text recorded. The tests then check list contents
 * between steps, the dialog result, the chosen serials and the messages. One test lets the form
 * open its own database file, and the other passes an in-memory connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SQLite;
using TesteDll.LocalModels;
using TesteDll.ProdutosSeriais;
using Xunit;

namespace Testes
{
    public class SeriaisTestes
    {
        private static void Gravar(SQLiteConnection conn)
        {
            // Product 1 gets three serials inserted out of order, with ids 1 to 3, so the sorted
            // order asserted later comes from the form. Product 2 gets one serial, with id 4.
            conn.CreateTable<ProdutosSeriaisLocal>();
            int id = 1;
            foreach (string serial in new[] { "SN-A3", "SN-A1", "SN-A2" })
            {
                conn.Insert(new ProdutosSeriaisLocal { idProdutosSeriais = id++, idProdutos = 1, serial = serial, dataCadastro = DateTime.Now });
            }
            conn.Insert(new ProdutosSeriaisLocal { idProdutosSeriais = id, idProdutos = 2, serial = "SN-X1", dataCadastro = DateTime.Now });
        }

        private static T Controle<T>(Form form, string nome) where T : Control
        {
            // Searches child controls recursively. Single throws unless exactly one control has
            // the name.
            return (T)form.Controls.Find(nome, true).Single();
        }

        private static string[] Seriais(ListBox lista)
        {
            return lista.Items.Cast<ProdutosSeriaisLocal>().Select(s => s.serial).ToArray();
        }

        private static void Selecionar(ListBox lista, params string[] seriais)
        {
            lista.ClearSelected();
            foreach (string serial in seriais)
            {
                // The index is looked up in the current item order, so selecting by serial still
                // works after the list is filtered or re-sorted.
                lista.SetSelected(Array.IndexOf(Seriais(lista), serial), true);
            }
        }

        /// <summary>
        /// Mostra o diálogo e roda os passos, um por vez; uma caixa de mensagem aberta é fechada e
        /// o texto dela fica na lista de mensagens.
        /// </summary>
        private static DialogResult Rodar(Form form, List<string> mensagens, params Action[] passos)
        {
            int proximo = 0;
            using (Timer timer = new Timer { Interval = 50 })
            {
                // Each 50 ms tick does one thing: it closes an open message box or, if none is
                // open, posts the next step. Steps therefore run one at a time and never while a
                // box is showing.
                timer.Tick += (s, e) =>
                {
                    Form caixa = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
                    if (caixa != null)
                    {
                        // The box's private string fields are joined with "|", so the message can
                        // be checked with Contains without knowing which field holds it.
                        mensagens.Add(string.Join("|", caixa.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                            .Where(c => c.FieldType == typeof(string)).Select(c => c.GetValue(caixa))));
                        caixa.Close();
                    }
                    else if (proximo < passos.Length)
                    {
                        // Fora do Tick: uma caixa de mensagem do passo não para o timer
                        form.BeginInvoke(passos[proximo++]);
                    }
                };
                timer.Start();
                // ShowDialog runs its own message loop, which keeps the timer ticking. It returns
                // once a step closes the form, here through btnOK.
                return form.ShowDialog();
            }
        }

        [Fact]
        public void EscolheOsSeriaisDoProdutoAteAQuantidade()
        {
            string pasta = Impressoras.NovaPasta();
            // O formulário abre Directory.GetCurrentDirectory() + @"\dados.db", caminho do Windows
            using (SQLiteConnection conn = new SQLiteConnection(pasta + @"\dados.db", false))
            {
                Gravar(conn);
            }
            List<string> mensagens = new List<string>();
            using (ProdutosSeriaisForm form = new ProdutosSeriaisForm())
            {
                // The fourth argument, 2, is the count both messages mention. With a null
                // connection, the form reads the dados.db written above.
                form.CarregarDados("0001", "CELULAR", 1, 2, null);
                ListBox seriais = Controle<ListBox>(form, "listBoxSeriais");
                ListBox incluidos = Controle<ListBox>(form, "listBoxIncluido");
                TextBox busca = Controle<TextBox>(form, "txtBusca");
                Button incluir = Controle<Button>(form, "btnAdd");
                Button pronto = Controle<Button>(form, "btnOK");
                string[] lista = null, filtrada = null, incluidosAntes = null;

                // No Mono, a ListBox religada com um índice selecionado além do fim lança exceção:
                // os passos escolhem seriais do começo das listas.
                DialogResult resultado = Rodar(form, mensagens,
                    () => lista = Seriais(seriais),
                    () => busca.Text = "A2",
                    () => filtrada = Seriais(seriais),
                    () => busca.Text = "",
                    () => { Selecionar(seriais, "SN-A1", "SN-A2", "SN-A3"); incluir.PerformClick(); },
                    () => { incluidosAntes = Seriais(incluidos); Selecionar(seriais, "SN-A1", "SN-A3"); incluir.PerformClick(); },
                    () => { Selecionar(incluidos, "SN-A1"); Controle<Button>(form, "btnRemove").PerformClick(); },
                    () => pronto.PerformClick(),
                    () => { Selecionar(seriais, "SN-A1"); incluir.PerformClick(); },
                    () => pronto.PerformClick());

                // The full list comes back sorted, and the "A2" filter leaves one serial. Adding
                // three at once exceeds 2, so the first message appears and nothing is included.
                // Adding A1 and A3, then removing A1, leaves one serial, so OK raises the second
                // message. Adding A1 again and pressing OK closes the dialog with A3 then A1.
                Assert.Equal(new[] { "SN-A1", "SN-A2", "SN-A3" }, lista);
                Assert.Equal(new[] { "SN-A2" }, filtrada);
                Assert.Empty(incluidosAntes);
                Assert.Equal(DialogResult.OK, resultado);
                Assert.Equal(new[] { "SN-A3", "SN-A1" }, form.ListaIncluidos.Select(s => s.serial));
                Assert.Equal(2, mensagens.Count);
                Assert.Contains("INCLUA APENAS 2 SERIAL(IS)", mensagens[0]);
                Assert.Contains("FALTA INFORMAR 1 SERIAL(IS)", mensagens[1]);
            }
        }

        [Fact]
        public void UsaAConexaoQueOChamadorPassa()
        {
            Impressoras.NovaPasta();
            using (SQLiteConnection conn = new SQLiteConnection(":memory:"))
            using (ProdutosSeriaisForm form = new ProdutosSeriaisForm())
            {
                Gravar(conn);
                // With the connection passed in, the form lists product 2's single serial from
                // memory. The last assertion shows that no dados.db is created in the current
                // directory.
                form.CarregarDados("0002", "TABLET", 2, 1, conn);
                ListBox seriais = Controle<ListBox>(form, "listBoxSeriais");
                string[] lista = null;

                DialogResult resultado = Rodar(form, new List<string>(),
                    () => lista = Seriais(seriais),
                    () => { Selecionar(seriais, "SN-X1"); Controle<Button>(form, "btnAdd").PerformClick(); },
                    () => Controle<Button>(form, "btnOK").PerformClick());

                Assert.Equal(new[] { "SN-X1" }, lista);
                Assert.Equal(DialogResult.OK, resultado);
                Assert.Equal(new[] { "SN-X1" }, form.ListaIncluidos.Select(s => s.serial));
                Assert.False(File.Exists(Directory.GetCurrentDirectory() + @"\dados.db"));
            }
        }
    }
}
