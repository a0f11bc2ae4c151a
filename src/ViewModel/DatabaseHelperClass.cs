/*
 * Keeps the app's SQLite database in one file and gives the view models typed read, insert, update
 * and delete calls for each entity. OnCreate must run first: when the file is missing it creates
 * every table and seeds the payment plans and levels. Every other method opens a new connection on
 * App.DB_PATH, does its work and disposes the connection before returning, so returned objects are
 * detached snapshots. Reads load relationship collections through SQLite-Net Extensions. Updates
 * load the stored row, copy the caller's fields onto it and save it in a transaction. The
 * ActivitatAlumne link rows carry each student's payment state, which is toggled, reset by payment
 * plan and read for the chart queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite.Net;
using System.Collections.ObjectModel;
using DraviTor.Model;
using SQLite.Net.Platform.WindowsPhone8;
using Windows.Storage;
using SQLiteNetExtensions.Extensions;
using DraviTor;
using SQLiteNetExtensions.Attributes;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;

namespace DraviTor.ViewModel
{
    /// <summary>
    /// Every public method except OnCreate opens App.DB_PATH, so OnCreate must be given that same
    /// path or the other calls open a different file.
    /// </summary>
    public class DatabaseHelperClass
    {
        /// <summary>
        /// Each method reassigns this to a new connection that its using block disposes, so between
        /// calls it refers to a closed connection, or is null before the first call.
        /// </summary>
        private SQLiteConnection dbConn;

        /// <summary>
        /// Static, so every instance and caller shares one slot; it is a plain holder with no
        /// checks, and a value stays until something overwrites it.
        /// </summary>
        private static object objectNavigationData = null;

        public static object ObjectNavigationData
        {
            get { return objectNavigationData; }
            set { objectNavigationData = value; }
        }

        // Crear DB
        public async Task<bool> OnCreate(string DB_PATH)
        {
            try
            {
                // Tables are created and rows seeded only when the file is missing; once it exists
                // this call only returns true, so the seed rows are never added twice.
                if (!await CheckFileExists(DB_PATH))
                {
                    using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), DB_PATH))
                    {
                        // Every table the app reads or writes.
                        dbConn.CreateTable<Aula>();
                        dbConn.CreateTable<Professor>();
                        dbConn.CreateTable<Alumne>();
                        dbConn.CreateTable<Nivell>();
                        dbConn.CreateTable<FormaPagament>();
                        dbConn.CreateTable<Activitat>();
                        dbConn.CreateTable<ActivitatAula>();
                        dbConn.CreateTable<ActivitatProfessor>();
                        dbConn.CreateTable<ActivitatAlumne>();

                        // The payment plans and levels a new activity must pick. The plans take ids 1
                        // to 5, the ids that ResetActivitatAlumnePagamentByFormaPagament reads.
                        dbConn.RunInTransaction(() =>
                        {
                            // These inserts share one transaction, so a failure rolls back all
                            // eight seed rows, and the exception reaches the catch below, which
                            // returns false.
                            dbConn.Insert(new FormaPagament(1, "Mensual"));
                            dbConn.Insert(new FormaPagament(2, "Bimestral"));
                            dbConn.Insert(new FormaPagament(3, "Trimestral"));
                            dbConn.Insert(new FormaPagament(6, "Semestral"));
                            dbConn.Insert(new FormaPagament(12, "Anual"));
                            dbConn.Insert(new Nivell("Iniciació", null));
                            dbConn.Insert(new Nivell("Intermedi", null));
                            dbConn.Insert(new Nivell("Avançat", null));
                        });
                    }
                }
                // True covers both a fresh creation and a file that already existed; only an
                // exception gives false.
                return true;
            }
            catch
            {
                return false;
            }
        }

        private async Task<bool> CheckFileExists(string fileName)
        {
            try
            {
                // GetFileAsync looks the name up in the app's local folder and throws when it is
                // not found; every exception, whatever its cause, is read as the file being
                // absent.
                var store = await ApplicationData.Current.LocalFolder.GetFileAsync(fileName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /***
         * Aula
         */
        public Aula ReadAula(int aulaid)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // The row comes back with its relationship properties filled, and it is detached
                // because the connection is disposed before the caller sees it.
                var existingAula = dbConn.GetWithChildren<Aula>(aulaid);
                return existingAula;
            }
        }

        public ObservableCollection<Aula> ReadAulas()
        {
            using (dbConn = new SQLiteConnection( new SQLitePlatformWP8(), App.DB_PATH))
            {
                
                // The collection is a snapshot: inserts or deletes made later do not appear in it
                // until the method is called again.
                List<Aula> lista = dbConn.GetAllWithChildren<Aula>();
                ObservableCollection<Aula> myCollection = new ObservableCollection<Aula>(lista);
                return myCollection;
            }
        }
        public void UpdateAula(Aula aula)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // The stored row is loaded first so that every field not copied below keeps its
                // saved value.
                var existingAula = dbConn.GetWithChildren<Aula>(aula.Id);  
                if (existingAula != null)
                {
                    existingAula.Nom = aula.Nom;
                    existingAula.Direccio = aula.Direccio;
                    existingAula.Poblacio = aula.Poblacio;

                    dbConn.RunInTransaction(() =>   // transaction needed fk!!!
                        {
                            // Plain Update writes only Aula's own columns; the relationship
                            // properties loaded above are not saved back.
                            dbConn.Update(existingAula);
                        });
                }
            }
        }

        public bool ExistsAulaNom(Aula newaula)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // A null name is searched as the empty string, which matches rows whose Nom is ''
                // but not NULL. No id is excluded, so an aula already saved under its own name
                // reports true.
                var aula = dbConn.Query<Aula>("select * from Aula where Nom = ?", newaula.Nom ?? "").FirstOrDefault();

                if (aula != null)
                {
                    return true;
                }
                return false;
            }
        }

        public void Insert(Aula newaula)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                dbConn.RunInTransaction(() =>
                {
                    // Plain Insert writes only the Aula row; unlike the InsertWithChildren used
                    // for the other entities, no relationship links are written here.
                    dbConn.Insert(newaula);
                });
                
            }
        }

        public void DeleteAula(int Id)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                var existingAula = dbConn.GetWithChildren<Aula>(Id);
                if (existingAula != null)
                {
                    dbConn.RunInTransaction(() =>
                    {
                        // The false argument makes the delete non-recursive: only this row is
                        // removed, and related objects stay in their own tables.
                        dbConn.Delete(existingAula, false);
                    });
                }
            }
        }

        public void DeleteAllAula()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // Dropping and recreating empties the table in two statements; only the Aula table
                // is touched, so the ActivitatAula rows stay as they are.
                dbConn.DropTable<Aula>();
                dbConn.CreateTable<Aula>();
                dbConn.Dispose();
                dbConn.Close();
            }
        }

        /***
         * Professor
         */
        public Professor ReadProfessor(int professorid)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                var existingProfessor = dbConn.GetWithChildren<Professor>(professorid);
                return existingProfessor;
            }
        }

        public ObservableCollection<Professor> ReadProfessors()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {

                List<Professor> lista = dbConn.GetAllWithChildren<Professor>();
                ObservableCollection<Professor> myCollection = new ObservableCollection<Professor>(lista);
                return myCollection;
            }
        }

        public void UpdateProfessor(Professor professor)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // The stored row is loaded so the fields not copied below keep their saved values.
                var existingProfessor = dbConn.GetWithChildren<Professor>(professor.Id);
                if (existingProfessor != null)
                {
                    existingProfessor.Nom = professor.Nom;
                    existingProfessor.Cognoms = professor.Cognoms;
                    existingProfessor.Email = professor.Email;
                    existingProfessor.Telefon = professor.Telefon;
                    // Activitats is copied too, and UpdateWithChildren saves that relationship, so
                    // the caller's list replaces the professor's stored links to activities.
                    existingProfessor.Activitats = professor.Activitats;

                    dbConn.RunInTransaction(() =>   // transaction needed fk!!!
                    {
                        dbConn.UpdateWithChildren(existingProfessor);
                    });
                }
            }
        }

        public void Insert(Professor newprofessor)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                dbConn.RunInTransaction(() =>
                {
                    // InsertWithChildren adds the professor and links it to the activities already
                    // in its Activitats; the default non-recursive call does not insert those
                    // activities themselves.
                    dbConn.InsertWithChildren(newprofessor);
                });
            }
        }

        public void DeleteProfessor(int Id)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                var existingProfessor = dbConn.GetWithChildren<Professor>(Id);
                if (existingProfessor != null)
                {
                    dbConn.RunInTransaction(() =>
                    {
                        // Non-recursive: only the professor row is removed, not the related
                        // activities.
                        dbConn.Delete(existingProfessor, false);
                    });
                }
            }
        }

        public void DeleteAllProfessor()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // Only the Professor table is emptied; the ActivitatProfessor rows stay as they
                // are.
                dbConn.DropTable<Professor>();
                dbConn.CreateTable<Professor>();
                dbConn.Dispose();
                dbConn.Close();
            }
        }

        /***
        * Alumne
        */
        public Alumne ReadAlumne(int alumneid)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                var existingAlumne = dbConn.GetWithChildren<Alumne>(alumneid);

                return existingAlumne;
            }
        }

        public ObservableCollection<Alumne> ReadAlumnes()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {

                List<Alumne> lista = dbConn.GetAllWithChildren<Alumne>();
                ObservableCollection<Alumne> myCollection = new ObservableCollection<Alumne>(lista);
                return myCollection;
            }
        }

        public void UpdateAlumne(Alumne alumne)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // The stored row is loaded so the fields not copied below keep their saved values.
                var existingAlumne = dbConn.GetWithChildren<Alumne>(alumne.Id);
                if (existingAlumne != null)
                {
                    existingAlumne.Nom = alumne.Nom;
                    existingAlumne.Cognoms = alumne.Cognoms;
                    existingAlumne.Email = alumne.Email;
                    existingAlumne.Telefon = alumne.Telefon;
                    // The caller's Activitats list is saved by UpdateWithChildren below and
                    // replaces the student's stored links to activities.
                    existingAlumne.Activitats = alumne.Activitats;

                    dbConn.RunInTransaction(() =>   // transaction needed fk!!!
                    {
                        dbConn.UpdateWithChildren(existingAlumne);
                    });
                }
            }
        }

        public void Insert(Alumne newalumne)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                dbConn.RunInTransaction(() =>
                {
                    // The student row and its links to activities already in Activitats are
                    // written together; the activities themselves are not inserted.
                    dbConn.InsertWithChildren(newalumne);
                });
            }
        }

        public void DeleteAlumne(int Id)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                var existingAlumne = dbConn.GetWithChildren<Alumne>(Id);
                if (existingAlumne != null)
                {
                    dbConn.RunInTransaction(() =>
                    {
                        // Non-recursive: only the student row is removed, not the related
                        // activities.
                        dbConn.Delete(existingAlumne, false);
                    });
                }
            }
        }

        public void DeleteAllAlumne()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // Only the Alumne table is emptied; the ActivitatAlumne rows and their payment
                // state stay as they are.
                dbConn.DropTable<Alumne>();
                dbConn.CreateTable<Alumne>();
                dbConn.Dispose();
                dbConn.Close();
            }
        }

        /***
        * Activitat
        */
        public Activitat ReadActivitat(int activitatid)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // The activity comes back with Aulas, Professors, Alumnes and its other
                // relationships filled, detached from the disposed connection.
                var existingActivitat = dbConn.GetWithChildren<Activitat>(activitatid);
                return existingActivitat;
            }
        }

        public ObservableCollection<Activitat> ReadActivitats()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {

                List<Activitat> lista = dbConn.GetAllWithChildren<Activitat>();
                ObservableCollection<Activitat> myCollection = new ObservableCollection<Activitat>(lista);
                return myCollection;
            }
        }

        // Grafic
        public ObservableCollection<Activitat> ReadTop5Activitats()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {

                List<Activitat> lista = dbConn.GetAllWithChildren<Activitat>();
                // Drops activities with no students, sorts by student count with the highest first
                // and keeps at most five. For example, counts 3, 0, 7 and 3 give 7, 3 and 3;
                // OrderByDescending is stable, so tied activities keep table order. With no
                // enrolled students the collection is empty.
                IEnumerable<Activitat> top5list = lista
                    .Where(t => t.Alumnes.Count > 0)
                    .OrderByDescending(t => t.Alumnes.Count)
                    .Take(5);
                ObservableCollection<Activitat> myCollection = new ObservableCollection<Activitat>(top5list);
                return myCollection;
            }
        }

        public Nivell ReadTopNivell()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                List<Nivell> lista = dbConn.GetAllWithChildren<Nivell>();
                // Picks the level with the most activities. With counts 2, 5 and 5 the first level
                // with 5 wins, because the sort is stable. If no level has any activity,
                // FirstOrDefault returns null.
                IEnumerable<Nivell> rlist = lista
                    .Where(t => t.Activitats.Count > 0)
                    .OrderByDescending(t => t.Activitats.Count)
                    .Take(1);
                Nivell nivell = rlist.FirstOrDefault();
                return nivell;
            }
        }

        public bool ReadHaPagat(int alumneid, int activitatid)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // The arguments bind in order to the two placeholders, activity first and then
                // student. If several link rows match, only the first one returned is checked.
                var myactalum = dbConn.Query<ActivitatAlumne>("select * from ActivitatAlumne where id_activitat=? and id_alumne=?", activitatid, alumneid).FirstOrDefault();
                if (myactalum != null) 
                {
                    // Any positive Pagat counts as paid; zero, a negative value or a missing link
                    // row gives false.
                    if (myactalum.Pagat > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        public void UpdateHaPagat(int alumneid, int activitatid)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // When no link row exists for the pair, nothing is written and the caller is not
                // told.
                var existingactivitatalumne = dbConn.Query<ActivitatAlumne>("select * from ActivitatAlumne where id_activitat=? and id_alumne=?", activitatid, alumneid).FirstOrDefault();
                if (existingactivitatalumne != null)
                {
                    // Toggles the payment: a paid row goes back to 0 with an empty date, and an
                    // unpaid one becomes 1 stamped with the local time.
                    if (existingactivitatalumne.Pagat > 0)
                    {
                        existingactivitatalumne.Pagat = 0;
                        existingactivitatalumne.DataPagament = "";
                    } 
                    else
                    {
                        existingactivitatalumne.Pagat = 1;
                        // The quoted colons are literal, so the time separator does not follow the
                        // current culture, and HH gives a 24-hour time.
                        existingactivitatalumne.DataPagament = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                    }                    
                    dbConn.RunInTransaction(() =>   // transaction needed fk!!!
                    {
                        dbConn.Update(existingactivitatalumne);
                    });
                }
            }
        }

        public void UpdateActivitat(Activitat activitat)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                var existingactivitat = dbConn.GetWithChildren<Activitat>(activitat.Id);
                if (existingactivitat != null)
                {
                    // Both the id columns and the related Nivell and FormaPagament objects are
                    // copied, so the caller has to set each pair to the same choice.
                    existingactivitat.Nom = activitat.Nom;
                    existingactivitat.NivellId = activitat.NivellId;
                    existingactivitat.Nivell = activitat.Nivell;
                    existingactivitat.FormaPagamentId = activitat.FormaPagamentId;
                    existingactivitat.FormaPagament = activitat.FormaPagament;
                    existingactivitat.Mes = activitat.Mes;
                    existingactivitat.Dia = activitat.Dia;
                    existingactivitat.Hora = activitat.Hora;
                    existingactivitat.Preu = activitat.Preu;
                    existingactivitat.PreuTotal = activitat.PreuTotal;
                    // The three collections are copied and UpdateWithChildren saves them, so the
                    // caller's Aulas, Professors and Alumnes lists replace the stored links.
                    existingactivitat.Aulas = activitat.Aulas;
                    existingactivitat.Professors = activitat.Professors;
                    existingactivitat.Alumnes = activitat.Alumnes;

                    dbConn.RunInTransaction(() =>   // transaction needed fk!!!
                    {
                        dbConn.UpdateWithChildren(existingactivitat);
                    });
                }
            }
        }

        /// <summary>
        /// Clears Pagat and DataPagament on every link row.
        /// </summary>
        public void ResetActivitatAlumnePagament()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                List<ActivitatAlumne> actAlumneList = dbConn.Query<ActivitatAlumne>("select * from ActivitatAlumne");
                foreach (ActivitatAlumne act in actAlumneList)
                {
                    act.Pagat = 0;
                    act.DataPagament = "";
                }
                dbConn.RunInTransaction(() =>
                {
                    // UpdateAll writes each row back by its primary key in one batch; with no link
                    // rows the list is empty and nothing changes.
                    dbConn.UpdateAll(actAlumneList);
                });
            }
        }

        public void ResetActivitatAlumnePagamentByFormaPagament()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                List<ActivitatAlumne> actAlumneList = dbConn.Query<ActivitatAlumne>("select * from ActivitatAlumne");
                foreach (ActivitatAlumne act in actAlumneList)
                {
                    // Runs one query per link row to find its activity; a link whose activity is
                    // not found keeps its loaded values and is still written back unchanged.
                    Activitat activitat = dbConn.Query<Activitat>("select * from Activitat where id=?", act.Id_Activitat).FirstOrDefault();
                    if (activitat != null)
                    {
                        // Reset rules by FormaPagamentId against today's local month: 1 always
                        // clears; 2 clears in odd months; 3 in months 1, 4, 7 and 10; 4 in months
                        // 1 and 7; 5 only in month 1. Any other id matches no case. In April, rows
                        // of activities with id 1 or 3 are cleared and those with 2, 4 or 5 keep
                        // their state.
                        switch (activitat.FormaPagamentId)
                        {
                            case 1: act.Pagat = 0; act.DataPagament = ""; break;
                            // Only the month is checked, so every call within a matching month
                            // clears again, including payments recorded since the previous call.
                            case 2: if (DateTime.Today.Month == 1 || DateTime.Today.Month == 3 || DateTime.Today.Month == 5 || DateTime.Today.Month == 7 || DateTime.Today.Month == 9 || DateTime.Today.Month == 11) { act.Pagat = 0; act.DataPagament = ""; } break;
                            case 3: if (DateTime.Today.Month == 1 || DateTime.Today.Month == 4 || DateTime.Today.Month == 7 || DateTime.Today.Month == 10) { act.Pagat = 0; act.DataPagament = ""; } break;
                            case 4: if (DateTime.Today.Month == 1 || DateTime.Today.Month == 7) { act.Pagat = 0; act.DataPagament = ""; } break;
                            case 5: if (DateTime.Today.Month == 1) { act.Pagat = 0; act.DataPagament = ""; } break;
                        }
                    }
                }
                dbConn.RunInTransaction(() =>
                {
                    // Every loaded row, changed or not, is written back in one transaction, so a
                    // failure leaves all of them as they were.
                    dbConn.UpdateAll(actAlumneList);
                });
            }
        }

        public void Insert(Activitat newactivitat)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                dbConn.RunInTransaction(() =>
                {
                    // The activity row is inserted along with its links to the aulas, professors
                    // and students already in its lists; those objects themselves are not
                    // inserted.
                    dbConn.InsertWithChildren(newactivitat);
                });
            }
        }

        public void DeleteActivitat(int Id)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                var existingactivitat = dbConn.GetWithChildren<Activitat>(Id);
                if (existingactivitat != null)
                {
                    dbConn.RunInTransaction(() =>
                    {
                        // Non-recursive: only the activity row is removed, and related aulas,
                        // professors and students stay.
                        dbConn.Delete(existingactivitat, false);
                    });
                }
            }
        }

        public void DeleteAllActivitat()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // Only the Activitat table is emptied; the three link tables that refer to
                // activities are not touched.
                dbConn.DropTable<Activitat>();
                dbConn.CreateTable<Activitat>();
                dbConn.Dispose();
                dbConn.Close();
            }
        }

        /***
        * Nivell
        */
        public Nivell ReadNivell(int nivellid)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // The level comes back with its Activitats filled, which ReadTopNivell's counting
                // also relies on.
                var existingNivell = dbConn.GetWithChildren<Nivell>(nivellid);
                return existingNivell;
            }
        }

        public ObservableCollection<Nivell> ReadNivells()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // Table<Nivell>() reads only Nivell's own columns and leaves Activitats unloaded;
                // ReadNivellsActivitats is the call to use when the activities are needed.
                var lista = dbConn.Table<Nivell>().ToList();
                ObservableCollection<Nivell> myCollection = new ObservableCollection<Nivell>(lista);
                return myCollection;
            }
        }

        public ObservableCollection<Nivell> ReadNivellsActivitats()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {

                // Same rows as ReadNivells, but each level's Activitats collection is loaded too,
                // at the cost of extra queries.
                List<Nivell> lista = dbConn.GetAllWithChildren<Nivell>();
                ObservableCollection<Nivell> myCollection = new ObservableCollection<Nivell>(lista);
                return myCollection;
            }
        }

        /***
        * FormaPagament
        */
        public FormaPagament ReadFormaPagament(int formapagamentid)
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // The plan comes back with its relationships filled, detached from the disposed
                // connection.
                var existingFormaPagament = dbConn.GetWithChildren<FormaPagament>(formapagamentid);
                return existingFormaPagament;
            }
        }

        public ObservableCollection<FormaPagament> ReadFormaPagaments()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                // Reads only the plan columns; relationships are left unloaded, unlike
                // ReadFormaPagamentsActivitats.
                var lista = dbConn.Table<FormaPagament>().ToList();
                ObservableCollection<FormaPagament> myCollection = new ObservableCollection<FormaPagament>(lista);
                return myCollection;
            }
        }

        public ObservableCollection<FormaPagament> ReadFormaPagamentsActivitats()
        {
            using (dbConn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {

                // Loads every plan with its related activities filled, as a snapshot of the moment
                // of the call.
                List<FormaPagament> lista = dbConn.GetAllWithChildren<FormaPagament>();
                ObservableCollection<FormaPagament> myCollection = new ObservableCollection<FormaPagament>(lista);
                return myCollection;
            }
        }
    }
}
