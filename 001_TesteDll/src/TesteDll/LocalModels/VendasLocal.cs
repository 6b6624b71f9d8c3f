/*
 * Defines two tables with identical columns. VendasLocal gets generated keys; VendasTempLocal
 * takes ids from the caller.
 */
using System;
using SQLite;

namespace TesteDll.LocalModels
{
    public class VendasLocal
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id { get; set; }
        public string venda { get; set; }
        public string listaItens { get; set; }
        public string listaPags { get; set; }
        public string listaSiTefs { get; set; }
        public string listaTefs { get; set; }
        public string listaSeriais { get; set; }
        public DateTime dataUltUpdate { get; set; }
    }

    public class VendasTempLocal
    {
        /// <summary>
        /// No AutoIncrement. With the default id of 0, every insert uses key 0, and a second one
        /// conflicts unless the caller sets distinct ids.
        /// </summary>
        [SQLite.PrimaryKey]
        public int id { get; set; }
        public string venda { get; set; }
        public string listaItens { get; set; }
        public string listaPags { get; set; }
        public string listaSiTefs { get; set; }
        public string listaTefs { get; set; }
        public string listaSeriais { get; set; }
        public DateTime dataUltUpdate { get; set; }
    }
}
