/*
 * Lets the user pick exactly `quantidade` serial numbers of one product from the
 * ProdutosSeriaisLocal table in SQLite, moving them between an available list and an included
 * list. The caller builds the form, then calls CarregarDados, which stores the product and count
 * and runs the first search. BuscarSerial runs again after each search text change, add and
 * remove: it reloads matching serials, removes those already included, and rebinds both list boxes
 * through AtualizarTela. OK closes only once the included count reaches `quantidade`. The caller
 * then reads ListaIncluidos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using TesteDll.LocalModels;

namespace TesteDll.ProdutosSeriais
{
    //PRODUTOS SERIAIS FORM
    public partial class ProdutosSeriaisForm : Form
    {
        /// <summary>
        /// The result the caller reads after OK; a collection assigned here shows in the list box
        /// at the next AtualizarTela.
        /// </summary>
        public ObservableCollection<ProdutosSeriaisLocal> ListaIncluidos { get { return listaIncluidos; } set { this.listaIncluidos = value; } }
        private ObservableCollection<ProdutosSeriaisLocal> listaSeriais = new ObservableCollection<ProdutosSeriaisLocal>();
        private ObservableCollection<ProdutosSeriaisLocal> listaIncluidos = new ObservableCollection<ProdutosSeriaisLocal>();
        int idProduto;
        decimal quantidade = 0;
        decimal incluidos = 0;
        /// <summary>
        /// Either passed in through CarregarDados or opened on dados.db by BuscarSerial when null.
        /// </summary>
        SQLite.SQLiteConnection conn = null;
        // Set when the form opened dados.db itself, so it is the form that closes it.
        bool conexaoPropria = false;

        public ProdutosSeriaisForm()
        {
            InitializeComponent();

            listBoxSeriais.DataSource = listaSeriais;
            listBoxSeriais.DisplayMember = "serial";

            listBoxIncluido.DataSource = listaIncluidos;
            listBoxIncluido.DisplayMember = "serial";
        }
        /// <summary>
        /// Must run before the user interacts, since idProduto and quantidade stay at zero until it
        /// does.
        /// </summary>
        public void CarregarDados(string codigoProduto, string descricaoProduto, int idProduto, decimal quantidade,SQLite.SQLiteConnection conn)
        {
            this.idProduto = idProduto;
            this.conn = conn;
            this.quantidade = quantidade;
            txtBusca.Focus();
            txtProd.Text = codigoProduto + " - " + descricaoProduto;
            BuscarSerial();
        }
        void BuscarSerial()
        {
            var arquivoBanco = Directory.GetCurrentDirectory() + @"\dados.db";
            try
            {
                if (conn == null)
                {
                    conn = new SQLite.SQLiteConnection(arquivoBanco, false);
                    conexaoPropria = true;
                }

                // Creates the table if it does not exist, so a new database gives an empty list
                // instead of an error.
                conn.CreateTable<ProdutosSeriaisLocal>();
                // The query is rebuilt from the search box text on each call, so the list always
                // reflects the current filter.
                var seriaisLocal = from it in conn.Table<ProdutosSeriaisLocal>()
                                   where it.idProdutos == idProduto && it.serial.Contains(txtBusca.Text)
                                   orderby it.serial
                                   select it;
                
                listaSeriais.Clear();
                foreach (var item in seriaisLocal)
                {
                    listaSeriais.Add(item);
                }
                
                // The query returns new objects, so included serials are matched by
                // idProdutosSeriais rather than by reference.
                foreach (var item in listaIncluidos)
                {
                    // Gives null when the included serial is filtered out of the current results;
                    // Remove then finds nothing to remove.
                    var incluido = listaSeriais.FirstOrDefault(it => it.idProdutosSeriais == item.idProdutosSeriais);
                    listaSeriais.Remove(incluido);
                }

                AtualizarTela();
            }
            catch (Exception err)
            {
                MessageBox.Show("DIFICULDADE AO BUSCAR SERIAL\n\n" 
                    + "ERRO: " + err.Message);
            }
        }

        void AtualizarTela()
        {
            // Clearing DataSource first forces each list box to rebind and redraw the changed
            // collection.
            listBoxSeriais.DataSource = null;
            listBoxSeriais.DataSource = listaSeriais;
            listBoxIncluido.DataSource = null;
            listBoxIncluido.DataSource = listaIncluidos;
            listBoxSeriais.DisplayMember = "serial";
            listBoxIncluido.DisplayMember = "serial";
    
            incluidos = listaIncluidos.Count;
            lblInfo.Text = "Quantidade: " + incluidos + " / " + quantidade;
        }
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            BuscarSerial();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            IncluirAcao();
        }

        void IncluirAcao()
        {
            if (listBoxSeriais.SelectedItem == null)
            {
                MessageBox.Show("Selecione um ou mais seriais");
                return;
            }
            // With quantidade 5 and 3 included, selecting 3 more gives 6 > 5, so the user is told
            // to add only 2.
            if (incluidos >= quantidade)
            {
                MessageBox.Show("JÁ FORAM INCLUIDOS " + incluidos + " SERIAIS DE " + quantidade + " SERIAIS");
                return;
            }
            else if (incluidos + listBoxSeriais.SelectedItems.Count > quantidade)
            {
                decimal qtdIncluir = quantidade - incluidos;
                MessageBox.Show("INCLUA APENAS " + qtdIncluir + " SERIAL(IS)");
                return;
            }
            else
            {
                var possuemIncluidos = "";
                foreach (ProdutosSeriaisLocal item in listBoxSeriais.SelectedItems)
                {
                    // A serial already included is skipped instead of added twice.
                    if (listaIncluidos.Any(it => it.idProdutosSeriais == item.idProdutosSeriais))
                    {
                        possuemIncluidos += "SERIAL JÁ INCLUIDO "+ item.serial + "\n";
                        continue;
                    }
                    listaIncluidos.Add(item);
                }
                BuscarSerial();

            }
        }
        private void btnRemove_Click(object sender, EventArgs e)
        {
            RemoverAcao();
        }

        void RemoverAcao()
        {
            if (listBoxIncluido.SelectedItem == null)
            {
                MessageBox.Show("Selecione um ou mais seriais incluidos");
                return;
            }
            else
            {
                
                // Selected items are copied first because removing from the bound collection
                // changes SelectedItems while it would still be enumerated.
                List<ProdutosSeriaisLocal> aRemover = new List<ProdutosSeriaisLocal>();
                foreach (ProdutosSeriaisLocal itSelecionado in listBoxIncluido.SelectedItems)
                {
                    aRemover.Add(itSelecionado);
                }
                foreach (var itRemover in aRemover)
                {
                    listaIncluidos.Remove(itRemover);
                }

                BuscarSerial();
            }

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (listaIncluidos.Count < quantidade)
            {
                // incluidos equals listaIncluidos.Count after the last AtualizarTela, so this is
                // the number still missing.
                decimal falta = quantidade - incluidos;
                MessageBox.Show("FALTA INFORMAR " + falta + " SERIAL(IS)");
            }
            else            
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Nothing to do here: the button's DialogResult of Cancel closes the modal form on its
        /// own.
        /// </summary>
        private void btnCancelar_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A connection the form opened itself is closed with the form; the next search opens it
        /// again. A connection passed in by the caller stays open.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Only a connection this form opened is closed; one passed in through CarregarDados
            // stays open for its owner.
            if (conexaoPropria)
            {
                conn.Close();
                conn = null;
                conexaoPropria = false;
            }
            base.OnFormClosed(e);
        }
    }
}
