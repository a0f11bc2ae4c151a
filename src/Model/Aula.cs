/*
 * Maps a row of the Aula table, raising PropertyChanged on changes so bound views refresh. Nom is
 * unique, so two Aulas with the same name cannot both be stored. Activitats is linked many-to-many
 * through ActivitatAula rows. The Ignore properties hold a checkbox state and a visibility string
 * that are never stored.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using System.ComponentModel;

namespace DraviTor.Model
{
    [Table("Aula")]
    public class Aula : INotifyPropertyChanged
    {
        private int idValue;
        private string nomValue = string.Empty;
        private string direccioValue = string.Empty;
        private string poblacioValue = string.Empty;
        private List<Activitat> activitatsValue;
        private bool chkStateValue;
        private string haveActivitatsValue;

        [Column("id")]
        [NotNull, PrimaryKey, AutoIncrement, Unique]
        public int Id { get; set; }

        /// <summary>
        /// Unique and NotNull: inserting a second Aula with the same Nom fails at the database.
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

        [Column("direccio")]
        public string Direccio
        {
            get { return direccioValue; }
            set
            {
                if (value != direccioValue)
                {
                    direccioValue = value;
                    NotifyPropertyChanged("Direccio");
                }
            }
        }

        [Column("poblacio")]
        public string Poblacio
        {
            get { return poblacioValue; }
            set
            {
                if (value != poblacioValue)
                {
                    poblacioValue = value;
                    NotifyPropertyChanged("Poblacio");
                }
            }
        }

        /// <summary>
        /// Uses the same join table as Activitat.Aulas, so both lists are read from the same
        /// ActivitatAula rows.
        /// </summary>
        [ManyToMany(typeof(ActivitatAula))]
        public List<Activitat> Activitats
        {
            get { return activitatsValue; }
            set
            {
                // Compares list references, so edits to the current list raise no event.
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
            // Null or empty gives "Collapsed"; the longest constructor sets the field explicitly,
            // while the single-name constructor and loaded rows rely on this fallback.
            get { return string.IsNullOrEmpty(haveActivitatsValue) ? "Collapsed" : haveActivitatsValue; }
            set
            {
                haveActivitatsValue = value;
                NotifyPropertyChanged("HaveActivitats");
            }
        }

        public Aula() { }

        /// <summary>
        /// Leaves Direccio and Poblacio empty and CheckboxState false.
        /// </summary>
        public Aula(string nom)
        {
            Nom = nom;
        }

        public Aula(string nom, string direccio, string poblacio, bool chk = false, string haveActivitats = "Collapsed")
        {
            Nom = nom;
            Direccio = direccio;
            Poblacio = poblacio;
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
