/*
 * Join row pairing one Activitat with one Aula; each row is one link, and the many-to-many lists
 * on both classes are loaded and saved through this table.
 */
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace DraviTor.Model
{
    [Table("ActivitatAula")]
    public class ActivitatAula
    {
        [Column("id")]
        [NotNull, PrimaryKey, AutoIncrement, Unique]
        public int Id { get; set; }

        [ForeignKey(typeof(Activitat))]
        [Column("id_activitat")]
        public int Id_Activitat { get; set; }

        [ForeignKey(typeof(Aula))]
        [Column("id_aula")]
        public int Id_Aula { get; set; }

        public ActivitatAula() { }
    }
}
