/*
 * Defines the sqlite-net row for a product, with one table column per property except the ignored
 * serial list. The key is caller-supplied rather than generated, so inserting an existing
 * idProdutos collides with that row. Non-nullable numeric fields default to 0 or false when unset.
 * The nullable ones, mostly rates and optional foreign ids, store NULL, which keeps "not set"
 * distinct from zero. Serial rows live in their own table and are linked only through
 * ProdutosSeriaisLocal.idProdutos.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace TesteDll.LocalModels
{
    /// <summary>
    /// Pins the table name explicitly. Renaming the class will not move the data to a differently
    /// named table.
    /// </summary>
    [Table("ProdutosLocal")]
    public class ProdutosLocal
    {
        /// <summary>
        /// sqlite-net also calls this constructor when materialising rows. Every product read from
        /// the database has an empty, non-null serial list until the caller loads one.
        /// </summary>
        public ProdutosLocal()
        {
            listaProdutosSeriais = new List<ProdutosSeriaisLocal>();
        }

        /// <summary>
        /// Excluded from the columns, so the serials must be saved and queried separately.
        /// </summary>
        [SQLite.Ignore]
        public List<ProdutosSeriaisLocal> listaProdutosSeriais { get; set; }

        /// <summary>
        /// A 64-bit key that is not auto-incremented. The caller assigns it before inserting.
        /// </summary>
        [SQLite.PrimaryKey]
        public Int64 idProdutos { get; set; }
        public bool usaIDU { get; set; }
        /// <summary>
        /// Kept as one text column. Nothing in this type reads it or keeps it in step with the
        /// other fields.
        /// </summary>
        public string objetoSerializado { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string codigoEAN { get; set; }
        public string codigoEANTributado { get; set; }
        public string codigoUnidade { get; set; }
        public string unidadeEstoque { get; set; }
        public string codigoUnidadeTributada { get; set; }
        public string codigoFornecedor { get; set; }
        public string descricaoFornecedor { get; set; }
        public string codigoNCM { get; set; }
        public int? idFornecedores { get; set; }
        public decimal quantidadeUnidadeEstoque { get; set; }
        public decimal quantidadeUnidadeEntrada { get; set; }
        public string iat { get; set; }
        public string ippt { get; set; }
        public int casasDecimaisQuantidade { get; set; }
        public int casasDecimaisValor { get; set; }
        public int idCategoriasPagamento { get; set; }
        /// <summary>
        /// This and the other nullable decimals distinguish a missing rate (NULL) from an explicit
        /// 0.
        /// </summary>
        public decimal? impostoIBPT { get; set; }
        public decimal valorCusto { get; set; }
        public decimal comissao { get; set; }
        public decimal descontoMaximo { get; set; }
        public int idTipoProduto { get; set; }
        public string codigoSituacaoTributariaECF { get; set; }
        public int? padraoComposicao { get; set; }
        public int? impNaoFiscal { get; set; }
        public bool naoImprimirCupom { get; set; }
        public bool permiteAlterarPreco { get; set; }
        public bool naoMudarPrecoProd { get; set; }
        public bool usaBalanca { get; set; }
        public decimal valorVenda { get; set; }
        public decimal valorAtacado { get; set; }
        public decimal valorPromocional { get; set; }
        public int? idDepartamentos { get; set; }
        public int? idCategorias { get; set; }
        public bool gerarEtiqueta { get; set; }
        public bool gerarICMSST { get; set; }
        public decimal? aliquotaIPI { get; set; }
        public int idSituacaoTributariaIPI { get; set; }
        public string classeEnquadramento { get; set; }
        public string codigoEnquadramentoLegal { get; set; }
        public string codigoSeloControle { get; set; }
        public decimal? aliquotaICMS { get; set; }
        public decimal? aliquotaICMSST { get; set; }
        public decimal? aliquotaAplicadaCalcCred { get; set; }
        public int idOrigemICMS { get; set; }
        public int? codigoModalidadeBaseCalculoICMS { get; set; }
        public int? codigoModalidadeBaseCalculoICMSST { get; set; }
        public int? codigoMotivoDesoneracao { get; set; }
        public decimal? aliuqotaNFEntrada { get; set; }
        public decimal? reducaoBaseCalculo { get; set; }
        public decimal? reducaoBaseCalculoST { get; set; }
        public decimal? margemValorAdicICMSST { get; set; }
        public decimal? baseCalculoOperacaoPropria { get; set; }
        public int? codigoRegimeTributarioProd { get; set; }
        public string codigoSituacaoTributariaICMS { get; set; }
        public decimal? aliquotaISSQN { get; set; }
        public string codigoTributacaoISSQN { get; set; }
        public int? codigoServicosISSQN { get; set; }
        /// <summary>
        /// Nullable, so rows never stamped keep NULL instead of DateTime.MinValue.
        /// </summary>
        public DateTime? dataUltUpdate { get; set; }
        public string descricaoAlternativa { get; set; }
        public bool inativo { get; set; }
        public int? idPlanos { get; set; }
        public bool pedirValidade { get; set; }
        public bool comNota { get; set; }
        public bool pedirComposicao { get; set; }
        public decimal precoB { get; set; }
        public decimal precoP { get; set; }
        public decimal precoM { get; set; }
        public decimal precoG { get; set; }
        public decimal precoF { get; set; }
        public decimal precoGG { get; set; }
        public decimal precoMini { get; set; }
        public int? idPontoVenda { get; set; }
        public string codigoRef { get; set; }
        public string diasUsaProd { get; set; }
        public string cest { get; set; }
        public string infoForn { get; set; }
        public bool materiaPrima { get; set; }
        public int? idTamanhos { get; set; }
        public int? idCores { get; set; }
        public bool naoContabilizarNoAcrescimo { get; set; }
    }
}
