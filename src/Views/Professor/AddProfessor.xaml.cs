using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using DraviTor.ViewModel;
using DraviTor.Model;
using System.Text.RegularExpressions;

namespace DraviTor.Views.Professor
{
    public partial class AddProfessor : PhoneApplicationPage
    {
        /// <summary>
        /// Holds the form data across the trip to the activity selection page and back.
        /// </summary>
        Model.Professor newprofessor = new Model.Professor();

        public AddProfessor()
        {
            InitializeComponent(); // Inicialitzar pàgina

            // Gestionar l'iterator al lbActivitats per poder afegir activitats o buidar-lo
            this.Loaded += new RoutedEventHandler(ReadActivitatsList_Loaded);
        }

        private bool IsValidEmail(string emailAddress)
        {
            return Regex.IsMatch(emailAddress, @"^([0-9a-zA-Z]" + @"([-\.\w]*[0-9a-zA-Z])*@" + @"([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Aquest mètode cerca la existència de activitats i la carrega, com si es refresqui la pàgina on es troben totes
        /// (en el sentit que seària com si tornéssim a inicialitzar la pàgina però amb els camps com els havíem deixats)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ReadActivitatsList_Loaded(object sender, RoutedEventArgs e)
        {
            // Guarantees a non-null list before any activities are selected.
            if (newprofessor.Activitats == null)
            {
                newprofessor.Activitats = new List<Model.Activitat>();
            }
            // Only the "professor=1" query means returning from the selection page with data; any
            // other value leaves the form as it is.
            if (NavigationContext.QueryString.ContainsKey("professor"))
            {
                switch (NavigationContext.QueryString["professor"])
                {
                    case "1":
                        // The cast throws if the navigation data is some other type.
                        object savedData = NavigationService.GetLastNavigationData();
                        if (savedData != null)
                        {
                            newprofessor = (Model.Professor)savedData;
                            if (newprofessor != null)
                            {
                                txtNom.Text = newprofessor.Nom;
                                txtCognoms.Text = newprofessor.Cognoms;
                                txtEmail.Text = newprofessor.Email;
                                // A null phone gives an empty string here, so the field stays
                                // blank.
                                txtTelefon.Text = newprofessor.Telefon.ToString();

                                if (newprofessor.Activitats != null)
                                {
                                    lbActivitats.ItemsSource = newprofessor.Activitats.OrderBy(i => i.Nom).ToList();
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Aquest mètode recupera els camps de la pàgina i afegeix el nou professor a la base de dades
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddProfessor_Click(object sender, RoutedEventArgs e)
        {
            // Executar connexió a base de dades en local BbHelperClass
            DatabaseHelperClass Db_Helper = new DatabaseHelperClass();

            long out_telefon;

            // Validar camps
            if (string.IsNullOrEmpty(txtNom.Text))
            {
                MessageBox.Show("El nom és obligatori!");
                return;
            }
            else if (!string.IsNullOrEmpty(txtEmail.Text) && !IsValidEmail(txtEmail.Text))
            {
                MessageBox.Show("Siusplau introdueix un email amb format vàlid!");
                return;
            }
            else if (!string.IsNullOrEmpty(txtTelefon.Text) && !long.TryParse(txtTelefon.Text, out out_telefon))
            {
                MessageBox.Show("El telèfon no pot contenir caracters!");
                return;
            }

            long? finalTelefonOut;
            long teltemp;
            // An empty phone field is stored as null rather than 0.
            if (!long.TryParse(txtTelefon.Text, out teltemp))
                finalTelefonOut = null;
            else
                finalTelefonOut = teltemp;

            // Omplir nou obj amb el contingut del formulari
            newprofessor.Nom = txtNom.Text;
            newprofessor.Cognoms = txtCognoms.Text;
            newprofessor.Email = txtEmail.Text;
            newprofessor.Telefon = finalTelefonOut;

            // Afegir a base de dades
            Db_Helper.Insert(newprofessor);

            // Navegar a altra pàgina
            NavigationService.Navigate(new Uri("/Views/Professor/ReadProfessorList.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Aquest mètode volca la informació de la pàgina del nou professor a la seva variable i redirigeix
        /// a la interfície per seleccionar activitats, el volcat de informació validada es deu a què la pàgina es torna a inicialitzar
        /// i perden com a mínim l'objecte
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelActivitats_Click(object sender, RoutedEventArgs e)
        {
            long? finalTelefonOut;
            long teltemp;
            if (!long.TryParse(txtTelefon.Text, out teltemp))
                finalTelefonOut = null;
            else
                finalTelefonOut = teltemp;

            // Omplir nou obj amb el contingut del formulari
            newprofessor.Nom = txtNom.Text;
            newprofessor.Cognoms = txtCognoms.Text;
            newprofessor.Email = txtEmail.Text;
            newprofessor.Telefon = finalTelefonOut;

            // The object is passed as navigation data because the page is rebuilt on return and
            // its fields would be lost.
            NavigationService.Navigate(new Uri("/Views/Professor/SelectActivitatProfessor.xaml?professor=1", UriKind.Relative).ToString(), newprofessor);
        }
    }
}
