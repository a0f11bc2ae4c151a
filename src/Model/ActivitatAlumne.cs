/*
 * Join row linking one Activitat to one Alumne, the table behind both sides' many-to-many lists.
 * Its Pagat and DataPagament columns belong to the pairing and are not carried by those lists, so
 * they are read and written on these rows.
 */
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace DraviTor.Model
{
    [Table("ActivitatAlumne")]
    public class ActivitatAlumne
    {
        [Column("id")]
        [NotNull, PrimaryKey, AutoIncrement, Unique]
        public int Id { get; set; }

        [ForeignKey(typeof(Activitat))]
        [Column("id_activitat")]
        public int Id_Activitat { get; set; }

        [ForeignKey(typeof(Alumne))]
        [Column("id_alumne")]
        public int Id_Alumne { get; set; }

        [Column("pagat")]
        public int Pagat { get; set; }

        [Column("data_pagament")]
        public string DataPagament { get; set; }

        public ActivitatAlumne() { }
    }
}
