/*
 * Maps one row of the Activitat table through SQLite-Net attributes and raises PropertyChanged so
 * bound views refresh. Stored columns go through setters that notify only when the value changes.
 * Nivell and FormaPagament are many-to-one links carried by the NivellId and FormaPagamentId keys.
 * Aulas, Professors and Alumnes are many-to-many links through the ActivitatAula,
 * ActivitatProfessor and ActivitatAlumne join tables. Properties marked Ignore are not columns:
 * they hold screen state or build display strings from the stored fields.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

using SQLite.Net;
using System.ComponentModel;

namespace DraviTor.Model
{
    [Table("Activitat")]
    public class Activitat : INotifyPropertyChanged
    {
        private int idValue;
        /// <summary>
        /// String fields start empty rather than null, so the display properties concatenate
        /// cleanly on a freshly built object.
        /// </summary>
        private string nomValue = string.Empty;
        private string mesValue = string.Empty;
        private string diaValue = string.Empty;
        private string horaValue = string.Empty;
        private int idNivellValue;
        private int idFormaPagamentValue;
        /// <summary>
        /// Preu and PreuTotal are nullable, so assigning null when the field is already null counts
        /// as unchanged and no event fires.
        /// </summary>
        private decimal? preuValue;
        private decimal? preuTotalValue;
        private Nivell nivellValue;
        private FormaPagament formaPagamentValue;
        private List<Aula> aulasValue;
        private List<Professor> professorsValue;
        private List<Alumne> alumnesValue;

        private bool chkStateValue;
        private string haveAulasValue;
        private bool haPagatValue;

        /// <summary>
        /// AutoIncrement means SQLite assigns the key on insert; a new object holds 0 until then.
        /// </summary>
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
                // Strings compare by value here, so assigning an equal string raises no event.
                if (value != nomValue)
                {
                    nomValue = value;
                    NotifyPropertyChanged("Nom");
                }
            }
        }

        [Column("mes")]
        [NotNull]
        public string Mes
        {
            get { return mesValue; }
            set
            {
                if (value != mesValue)
                {
                    mesValue = value;
                    NotifyPropertyChanged("Mes");
                }
            }
        }

        [Column("dia")]
        [NotNull]
        public string Dia
        {
            get { return diaValue; }
            set
            {
                if (value != diaValue)
                {
                    diaValue = value;
                    NotifyPropertyChanged("Dia");
                }
            }
        }

        [Column("hora")]
        [NotNull]
        public string Hora
        {
            get { return horaValue; }
            set
            {
                if (value != horaValue)
                {
                    horaValue = value;
                    NotifyPropertyChanged("Hora");
                }
            }
        }

        /// <summary>
        /// The property is nullable in code while the column is NotNull, so a null Preu is only
        /// rejected by the database when the row is written.
        /// </summary>
        [Column("preu")]
        [NotNull]
        public decimal? Preu
        {
            get { return preuValue; }
            set
            {
                if (value != preuValue)
                {
                    preuValue = value;
                    NotifyPropertyChanged("Preu");
                }
            }
        }

        [Column("preu_total")]
        public decimal? PreuTotal
        {
            get { return preuTotalValue; }
            set
            {
                if (value != preuTotalValue)
                {
                    preuTotalValue = value;
                    NotifyPropertyChanged("PreuTotal");
                }
            }
        }


        /// <summary>
        /// This key and the Nivell object below describe the same link, and the extension reads
        /// this value to load or save the object, so the two must agree.
        /// </summary>
        [ForeignKey(typeof(Nivell))]
        [Column("nivell")]
        public int NivellId { get; set; }


        /// <summary>
        /// Names NivellId as the key and Activitats on Nivell as the inverse side of the relation.
        /// </summary>
        [ManyToOne("NivellId", "Activitats")]
        [NotNull]
        public Nivell Nivell
        {
            get { return nivellValue; }
            set
            {
                if (value != nivellValue)
                {
                    nivellValue = value;
                    NotifyPropertyChanged("Nivell");
                }
            }
        }

        [ForeignKey(typeof(FormaPagament))]
        [Column("formapagament")]
        public int FormaPagamentId { get; set; }


        [ManyToOne("FormaPagamentId", "Activitats")]
        [NotNull]
        public FormaPagament FormaPagament
        {
            get { return formaPagamentValue; }
            set
            {
                if (value != formaPagamentValue)
                {
                    formaPagamentValue = value;
                    NotifyPropertyChanged("FormaPagament");
                }
            }
        }

        /// <summary>
        /// Joined through ActivitatAula rows; the extension finds the key columns by their
        /// ForeignKey types, not by their names.
        /// </summary>
        [ManyToMany(typeof(ActivitatAula))]
        public List<Aula> Aulas
        {
            get { return aulasValue; }
            set
            {
                // Compares list references only, so adding to or removing from the current list
                // raises no event; assign a new list to refresh bindings.
                if (value != aulasValue)
                {
                    aulasValue = value;
                    NotifyPropertyChanged("Aulas");
                }
            }
        }

        [ManyToMany(typeof(ActivitatProfessor))]
        public List<Professor> Professors
        {
            get { return professorsValue; }
            set
            {
                if (value != professorsValue)
                {
                    professorsValue = value;
                    NotifyPropertyChanged("Professors");
                }
            }
        }


        [ManyToMany(typeof(ActivitatAlumne))]
        public List<Alumne> Alumnes
        {
            get { return alumnesValue; }
            set
            {
                if (value != alumnesValue)
                {
                    alumnesValue = value;
                    NotifyPropertyChanged("Alumnes");
                }
            }
        }

        /// <summary>
        /// Ignore keeps this out of the table, so it holds selection state only and is false on
        /// every loaded object.
        /// </summary>
        [Ignore]
        public bool CheckboxState
        {
            get { return chkStateValue; }
            set
            {
                // Unlike the stored columns, this setter notifies even when the value is
                // unchanged.
                chkStateValue = value;
                NotifyPropertyChanged("CheckboxState");
            }
        }

        [Ignore]
        public string HaveAulas
        {
            // Null or empty falls back to "Collapsed", which is what loaded objects report because
            // this field is never stored.
            get { return string.IsNullOrEmpty(haveAulasValue) ? "Collapsed" : haveAulasValue; }
            set
            {
                haveAulasValue = value;
                NotifyPropertyChanged("HaveAulas");
            }
        }

        [Ignore]
        public String HourAndActivityName
        {
            // Rebuilt on every read from the public properties; e.g. Hora "18:00" and Nom "Dansa"
            // give "18:00 Dansa". No PropertyChanged is raised for it when either part changes.
            get { return this.Hora + " " + this.Nom; }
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
        public String NomPreu
        {
            // A null Preu concatenates as nothing: Nom "Dansa" with Preu 30 gives "Dansa Preu: 30
            // - ", and with Preu null gives "Dansa Preu:  - ".
            get { return nomValue + " Preu: " + preuValue + " - "; }
        }

        [Ignore]
        public String ActivitatDiaHora
        {
            // E.g. Nom "Dansa", Dia "3", Hora "18:00" give "Dansa: 3 18:00".
            get { return nomValue + ": " + diaValue + " " + horaValue; }
        }

        /// <summary>
        /// Parameterless constructor that the database layer needs to create objects for loaded
        /// rows.
        /// </summary>
        public Activitat()
        {
        }

        /// <summary>
        /// Reads the Id of nivell and formapagament, so neither may be null; preu arrives as a long
        /// and widens to decimal without loss.
        /// </summary>
        public Activitat(string nom, Nivell nivell, long? preu, FormaPagament formapagament, string mes, string dia, string hora, bool chk = false, string haveAulas = "Collapsed")
        {
            Nom = nom;
            // The key is set along with the object so that a plain insert, which stores only
            // columns, still records the link.
            NivellId = nivell.Id;
            this.Nivell = nivell;
            Preu = preu;
            FormaPagamentId = formapagament.Id;
            this.FormaPagament = formapagament;
            Mes = mes;
            Dia = dia;
            Hora = hora;
            CheckboxState = chk;
            HaveAulas = haveAulas;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, or does nothing when no handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
