/*
 * Maps the FormaPagament table: a number of months and a unique description, with the Activitats
 * that use it as a one-to-many list. Activitat points here through its FormaPagamentId key, and
 * that key is what this list is built from when children are loaded. The setters raise
 * PropertyChanged only on a real change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using System.ComponentModel;

namespace DraviTor.Model
{
    [Table("FormaPagament")]
    public class FormaPagament
    {
        private int idValue;
        private long? numMesosValue;
        private string descripcioValue = string.Empty;
        private List<Activitat> activitatsValue;

        [Column("id")]
        [NotNull, PrimaryKey, AutoIncrement, Unique]
        public int Id { get; set; }

        /// <summary>
        /// Nullable in code but NotNull in the table, so a null NumMesos is only rejected when the
        /// row is written.
        /// </summary>
        [Column("num_mesos")]
        [NotNull]
        public long? NumMesos
        {
            get { return numMesosValue; }
            set
            {
                if (value != numMesosValue)
                {
                    numMesosValue = value;
                    NotifyPropertyChanged("NumMesos");
                }
            }
        }

        [Column("descripcio")]
        [NotNull]
        [Unique]
        public string Descripcio
        {
            get { return descripcioValue; }
            set
            {
                if (value != descripcioValue)
                {
                    descripcioValue = value;
                    NotifyPropertyChanged("Descripcio");
                }
            }
        }

        /// <summary>
        /// CascadeOperation.All makes the extension's recursive calls (insert, read and delete with
        /// children) carry through to these Activitats; plain calls ignore this list.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<Activitat> Activitats
        {
            get { return activitatsValue; }
            set
            {
                if (value != activitatsValue)
                {
                    activitatsValue = value;
                    NotifyPropertyChanged("Activitats");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public FormaPagament() { }

        /// <summary>
        /// The int argument widens to long?, so NumMesos is never null when built this way.
        /// </summary>
        public FormaPagament(int numMesos, string descripcio)
        {
            NumMesos = numMesos;
            Descripcio = descripcio;
        }
    }
}
