/*
 * Keeps one record per row as plain strings plus a timestamp. The code here never parses those
 * strings. dataUltUpdate is not nullable, so an unset value is stored as DateTime.MinValue.
 */
using System;
using SQLite;

namespace TesteDll.LocalModels
{
    public class NFELocal
    {
        /// <summary>
        /// Auto-increment key: inserting with id 0 lets SQLite assign the next number. Each insert
        /// adds a new row rather than replacing one.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id { get; set; }
        public string nfe { get; set; }
        public string listaItens { get; set; }
        public string listaPags { get; set; }
        public string listaTransmissoes { get; set; }
        public string listaDuplicatas { get; set; }
        public string listaVolumes { get; set; }
        public string listaAnexos { get; set; }
        public string listaXMLs { get; set; }
        public DateTime dataUltUpdate { get; set; }
    }
}
