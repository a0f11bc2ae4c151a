/*
 * Join row pairing one Activitat with one Professor, also storing Cost and Pagat for that pairing.
 * These values belong to the link, not to either side, and are reached through these rows rather
 * than the Professors list.
 */
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace DraviTor.Model
{
    [Table("ActivitatProfessor")]
    public class ActivitatProfessor
    {
        [Column("id")]
        [NotNull, PrimaryKey, AutoIncrement, Unique]
        public int Id { get; set; }

        [ForeignKey(typeof(Activitat))]
        [Column("id_activitat")]
        public int Id_Activitat { get; set; }

        [ForeignKey(typeof(Professor))]
        [Column("id_professor")]
        public int Id_Professor { get; set; }

        [Column("cost")]
        public int Cost { get; set; }

        [Column("pagat")]
        public int Pagat { get; set; }

        public ActivitatProfessor() { }
    }
}
