/*
 * Maps the Avis table, a set of unique names keyed by an auto-increment Id. It declares a
 * PropertyChanged event and raises it when Nom changes, although INotifyPropertyChanged is not
 * among the class's interfaces.
 */
using System;
using SQLite.Net.Attributes;
using System.ComponentModel;

namespace DraviTor.Model
{
    [Table("Avis")]
    public class Avis
    {
        private int idValue;
        private string nomValue = string.Empty;

        [Column("id")]
        [NotNull, PrimaryKey, AutoIncrement, Unique]
        public int Id { get; set; }

        /// <summary>
        /// Unique and NotNull: storing a second Avis with the same Nom fails at the database.
        /// </summary>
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

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }

        }

        public Avis() { }

        public Avis(string nom)
        {
            Nom = nom;
        }
    }
}
