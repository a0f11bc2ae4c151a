/*
 * Maps a row of the Alumne table and raises PropertyChanged so bound views refresh. Stored columns
 * notify only when the assigned value differs. Activitats is this side of the many-to-many link
 * with Activitat through ActivitatAlumne rows. Ignore properties hold screen state (a checkbox, a
 * payment flag, a visibility string defaulting to "Collapsed") and name strings built from the
 * stored fields.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using System.ComponentModel;

namespace DraviTor.Model
{
    [Table("Alumne")]
    public class Alumne : INotifyPropertyChanged
    {
        private int idValue;
        private string nomValue = string.Empty;
        /// <summary>
        /// Starts empty so NomCognoms shows no null text on a new object, though the setter still
        /// accepts null.
        /// </summary>
        private string cognoms = string.Empty;
        private string emailValue = string.Empty;
        /// <summary>
        /// Held as a nullable long, so a number's leading zeros are not kept.
        /// </summary>
        private long? telefonValue;
        private List<Activitat> activitatsValue;
        private bool chkStateValue;
        private string haveActivitatsValue;
        private bool haPagatValue;

        [Column("id")]
        [NotNull, PrimaryKey, AutoIncrement, Unique]
        public int Id { get; set; }

        [Column("nom")]
        [NotNull]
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
        /// No NotNull here, unlike Nom, so rows may store a null surname.
        /// </summary>
        [Column("cognoms")]
        public string Cognoms
        {
            get { return cognoms; }
            set
            {
                if (value != cognoms)
                {
                    cognoms = value;
                    NotifyPropertyChanged("Cognoms");
                }
            }
        }

        [Column("email")]
        public string Email
        {
            get { return emailValue; }
            set
            {
                if (value != emailValue)
                {
                    emailValue = value;
                    NotifyPropertyChanged("Email");
                }
            }
        }

        [Column("telefon")]
        public long? Telefon
        {
            get { return telefonValue; }
            set
            {
                if (value != telefonValue)
                {
                    telefonValue = value;
                    NotifyPropertyChanged("Telefon");
                }
            }
        }

        [ManyToMany(typeof(ActivitatAlumne))]
        public List<Activitat> Activitats
        {
            get { return activitatsValue; }
            set
            {
                // Reference comparison: changing the contents of the current list raises no event.
                if (value != activitatsValue)
                {
                    activitatsValue = value;
                    NotifyPropertyChanged("Activitats");
                }
            }
        }

        [Ignore]
        public bool CheckboxState
        {
            get { return chkStateValue; }
            set
            {
                chkStateValue = value;
                NotifyPropertyChanged("CheckboxState");
            }
        }

        [Ignore]
        public string HaveActivitats
        {
            // Null or empty reads as "Collapsed", which is what loaded rows report since this
            // field is not stored.
            get { return string.IsNullOrEmpty(haveActivitatsValue) ? "Collapsed" : haveActivitatsValue; }
            set
            {
                haveActivitatsValue = value;
                NotifyPropertyChanged("HaveActivitats");
            }
        }

        [Ignore]
        public bool HaPagat
        {
            get { return haPagatValue; }
            set
            {
                haPagatValue = value;
                NotifyPropertyChanged("HaPagat");
            }
        }

        [Ignore]
        public String NomAlumne
        {
            // E.g. Nom "A" gives "A - ".
            get { return nomValue + " - "; }
        }

        [Ignore]
        public String NomCognoms
        {
            // Nom and Cognoms joined by one space; an empty Cognoms leaves a trailing space.
            get { return nomValue + " " + cognoms; }
        }

        public Alumne() { }

        /// <summary>
        /// Keeps a reference to the caller's activitats list, and Id stays 0 until the row is
        /// inserted.
        /// </summary>
        public Alumne(string nom, string cognoms, string email, long? telefon, List<Activitat> activitats, bool chk = false, string haveActivitats = "Collapsed")
        {
            Nom = nom;
            Cognoms = cognoms;
            Email = email;
            Telefon = telefon;
            Activitats = activitats;
            CheckboxState = chk;
            HaveActivitats = haveActivitats;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
   }
}
