/*
 * Edits or deletes one professor, and there are two ways onto the page. With SelectedProfessorID
 * the record is loaded from the database. With professor=1 the professor comes back as navigation
 * data from SelectActivitatProfessor. The activities button copies the form into currentProfessor
 * and sends that object to the selector, so unsaved edits can return with it. The update button
 * checks the name, email and phone before calling UpdateProfessor, and the delete button removes
 * currentProfessor.Id after confirmation. Both actions return to the professor list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;
using DraviTor.ViewModel;
using DraviTor.Model;

namespace DraviTor.Views.Professor
{
    public partial class UpdateDeleteProfessor : PhoneApplicationPage
    {
        // Constructor
        public UpdateDeleteProfessor()
        {
            InitializeComponent();
        }

        // Selected ProfessorId
        int Selected_ProfessorId = 0;

        // SQLite connection
        ViewModel.DatabaseHelperClass Db_Helper = new ViewModel.DatabaseHelperClass();
        Model.Professor currentProfessor = new Model.Professor();

        // Email address format validator
        private bool IsValidEmail(string emailAddress)
        {
            string patternLenient = @"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$";
            return Regex.IsMatch(emailAddress, patternLenient);
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Is coming with a selected professor ID?
            if (NavigationContext.QueryString.ContainsKey("SelectedProfessorID"))
            {
                // This is a fresh database load, so it replaces any values left from an earlier
                // visit.
                Selected_ProfessorId = int.Parse(NavigationContext.QueryString["SelectedProfessorID"]);

                currentProfessor = Db_Helper.ReadProfessor(Selected_ProfessorId);

                txtNom.Text = currentProfessor.Nom;
                txtCognoms.Text = currentProfessor.Cognoms;
                txtEmail.Text = currentProfessor.Email;
                // Telefon is a nullable long, and ToString gives an empty string when no phone is
                // stored.
                txtTelefon.Text = currentProfessor.Telefon.ToString();

                // Llistat de les activitats afectes a aquest professor
                lbActivitats.ItemsSource = currentProfessor.Activitats.OrderBy(i => i.Nom).ToList();
            }
            else
            {
                // Is coming from Activitat selector?
                if (NavigationContext.QueryString.ContainsKey("professor"))
                {
                    switch (NavigationContext.QueryString["professor"])
                    {
                        case "1":
                            // GetLastNavigationData returns the object passed with the matching
                            // Navigate(string, object) call. The cast throws if that object is not
                            // a Professor.
                            Model.Professor p = (Model.Professor)NavigationService.GetLastNavigationData();
                            // Check not null object
                            if (p != null)
                            {
                                // Send data the other way
                                currentProfessor = (Model.Professor)p;
                                if (currentProfessor != null)
                                {
                                    txtNom.Text = currentProfessor.Nom;
                                    txtCognoms.Text = currentProfessor.Cognoms;
                                    txtEmail.Text = currentProfessor.Email;
                                    txtTelefon.Text = currentProfessor.Telefon.ToString();
                                    // Llistat de les activitats afectes a aquest professor
                                    if (currentProfessor.Activitats != null)
                                    {
                                        // Activitats is checked for null only in this branch,
                                        // where the object came from another page rather than from
                                        // ReadProfessor.
                                        lbActivitats.ItemsSource = currentProfessor.Activitats.OrderBy(i => i.Nom).ToList();
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        // Update selected professor
        private void btnUpdateProfessor_Click(object sender, RoutedEventArgs e)
        {
            // Nom obligatori
            if (string.IsNullOrEmpty(txtNom.Text))
            {
                MessageBox.Show("El nom és obligatori!");
            }
            else
            {
                // Correct format email
                if (!string.IsNullOrEmpty(txtEmail.Text) && !IsValidEmail(txtEmail.Text))
                {
                    MessageBox.Show("Siusplau introdueix un email amb format vàlid!");
                }
                else
                {
                    // Comprovem que no hi hagin caracters a telèfon
                    long telefon;
                    // long.TryParse accepts digits with an optional sign and surrounding spaces.
                    // For example, "93 123" is rejected because of the inner space. An empty box
                    // skips this check.
                    if (!string.IsNullOrEmpty(txtTelefon.Text) && !long.TryParse(txtTelefon.Text, out telefon))
                    {
                        MessageBox.Show("El telèfon no pot contenir caracters!");
                    }
                    else
                    {
                        currentProfessor.Nom = txtNom.Text;
                        currentProfessor.Cognoms = txtCognoms.Text;
                        currentProfessor.Email = txtEmail.Text;
                        // An empty phone box is stored as null, not 0.
                        currentProfessor.Telefon = long.TryParse(txtTelefon.Text, out telefon) ? (long?)telefon : null;

                        Db_Helper.UpdateProfessor(currentProfessor);

                        NavigationService.Navigate(new Uri("/Views/Professor/ReadProfessorList.xaml", UriKind.Relative));
                    }
                }
            }
        }
        // Delete selected professor
        private void btnDeleteProfessor_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult m = MessageBox.Show("Estàs segur? Això eliminarà el registre", "Atenció!", MessageBoxButton.OKCancel);
            if (m == MessageBoxResult.Cancel)
            {
                // Nothing
            }
            else
            {
                // currentProfessor.Id is used here, which is set in both arrival branches of
                // OnNavigatedTo.
                Db_Helper.DeleteProfessor(currentProfessor.Id);
                NavigationService.Navigate(new Uri("/Views/Professor/ReadProfessorList.xaml", UriKind.Relative));
            }
        }

        // Go to Activitat select page and send the professor to retrieve back
        private void btnSelActivitats_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is validated before leaving. A phone that does not parse is stored as null,
            // and an empty name is kept as it is. The values come back through the professor=1
            // branch if the selector returns this object.
            long telefon;

            // Omplir el professor amb el contingut del formulari
            currentProfessor.Nom = txtNom.Text;
            currentProfessor.Cognoms = txtCognoms.Text;
            currentProfessor.Email = txtEmail.Text;
            currentProfessor.Telefon = long.TryParse(txtTelefon.Text, out telefon) ? (long?)telefon : null;

            // Passar professor cap a Activitat gestió
            NavigationService.Navigate(new Uri("/Views/Professor/SelectActivitatProfessor.xaml?professor=1", UriKind.Relative).ToString(), currentProfessor);
        }
    }
}
