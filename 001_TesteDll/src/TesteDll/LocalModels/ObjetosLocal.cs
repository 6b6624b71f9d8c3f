/*
 * Maps caller-chosen string keys to text values in SQLite.
 */
using SQLite;

namespace TesteDll.LocalModels
{
    public class ObjetosLocal
    {
        [SQLite.PrimaryKey]
        public string idObjetos { get; set; }
        public string objeto { get; set; }
    }
}
