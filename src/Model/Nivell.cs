/*
 * Maps the Nivell table: a unique name and the Activitats that belong to it, raising
 * PropertyChanged when either changes. Activitat holds the NivellId key and names this class's
 * Activitats as the inverse side of its ManyToOne, so loading with children fills this list from
 * those keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using System.ComponentModel;

namespace DraviTor.Model
{
    [Table("Nivell")]
    public class Nivell : INotifyPropertyChanged
    {
        private int idValue;
        private string nomValue = string.Empty;

        private List<Activitat> activitatsValue;

        [Column("id")]
        [NotNull, PrimaryKey, AutoIncrement, Unique]
        public int Id { get; set; }

        [Column("nom")]
        [NotNull]
        [Unique]
        public string Nom
        {
            get { return nomValue; }
            set
            {
                if (value != nomValue)
                {
                    nomValue = value;
                    NotifyPropertyChanged("Nom");
                }
            }
        }


        /// <summary>
        /// CascadeOperation.All: the extension's recursive insert, read and delete also act on
        /// these Activitats, so deleting a Nivell recursively removes its activitats too.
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

        public Nivell() { }

        /// <summary>
        /// Keeps the caller's list reference; the Activitats in it are not updated to point at this
        /// Nivell.
        /// </summary>
        public Nivell(string nom, List<Activitat> activitats)
        {
            Nom = nom;
            Activitats = activitats;
        }
    }
}
