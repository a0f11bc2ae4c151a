/*
 * Maps a professor row for SQLite and raises INotifyPropertyChanged so bound views refresh. Most
 * setters skip the event when the new value equals the current one, but CheckboxState and
 * HaveActivitats raise it on every assignment. Id has no notification. The Ignore-marked
 * properties are view state and are not stored as columns. Activitats is linked many-to-many
 * through the ActivitatProfessor type.
 */
using System;

using System.ComponentModel;

using System.Collections.Generic;

using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace DraviTor.Model
{
    [Table("Professor")]
    public class Professor : INotifyPropertyChanged
    {
        #region fields
        /// <summary>
        /// Starts as empty, not null, so Nom and NomCognoms never yield null on a
        /// default-constructed object.
        /// </summary>
        string nomValue = string.Empty;
        string cognoms = string.Empty;
        string emailValue = string.Empty;
        int idValue;
        long? telefonValue;
        List<Activitat> activitatsValue;
        bool chkStateValue;
        string haveActivitatsValue;
        #endregion
        #region properties
        /// <summary>
        /// Auto-increment primary key, so new rows can leave it at 0 and take the value the
        /// database assigns.
        /// </summary>
        [Column("id"), NotNull, PrimaryKey, Unique, AutoIncrement]
        public int Id { get; set; }

        [Column("nom"), NotNull]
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


        [Column("cognoms")]
        public string Cognoms
        {
            get
            {
                return cognoms;
            }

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

        /// <summary>
        /// The check below compares list references, so adding items to the same list raises no
        /// event.
        /// </summary>
        [ManyToMany(typeof(ActivitatProfessor))]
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


        /// <summary>
        /// This setter has no equality check, so assigning the same value still notifies listeners.
        /// </summary>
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
            // A null or empty stored value reads as "Collapsed", so the parameterless constructor
            // also shows "Collapsed".
            get { return string.IsNullOrEmpty(haveActivitatsValue) ? "Collapsed": haveActivitatsValue; }
            set { haveActivitatsValue = value;
                NotifyPropertyChanged("HaveActivitats");
            }
        }



        #region ExtraProperties



        /// <summary>
        /// Computed from the backing fields with one space between them; it raises no event of its
        /// own when Nom or Cognoms change.
        /// </summary>
        [Ignore]
        public string NomCognoms
        {
            get { return nomValue + " " + cognoms; }
        }

        #endregion

        #endregion
        #region events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region ctors
        /// <summary>
        /// Leaves Activitats null, unlike the other constructor.
        /// </summary>
        public Professor() { }
        public Professor(string nom, string cognoms, string email, long? telefon, bool chk = false, string haveActivitats = "Collapsed")
        {
            // Goes through the setters, so each change raises PropertyChanged, but no handler can
            // be attached yet at this point.
            this.Nom = nom;
            this.Cognoms = cognoms;
            this.Email = email;
            this.Telefon = telefon;
            this.Activitats = new List<Activitat>();
            this.CheckboxState = chk;
            this.HaveActivitats = haveActivitats;

        }

        #endregion

        #region AuxiliarFunctions

        /// <summary>
        /// Basic function to mark a variable that is changed, called inside property
        /// </summary>
        /// <param name="info"></param>
        private void NotifyPropertyChanged(String info)
        {
            // With no subscribers the event is null, so the call is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

    }
}
