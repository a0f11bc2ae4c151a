/*
 * Edits or deletes one student. The page opens in one of two ways: with SelectedAlumneID it loads
 * the record from the database, and with alumne=1 it restores the Alumne object passed back as
 * navigation data. Both fill the same form and currentAlumne. Saving runs the same checks as the
 * add page and writes currentAlumne through UpdateAlumne. Deleting asks for confirmation and
 * removes the record by currentAlumne.Id. Both then return to the student list.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using System.Text.RegularExpressions;
using DraviTor.ViewModel;
using DraviTor.Model;

namespace DraviTor.Views.Alumne
{
    public partial class UpdateDeleteAlumne : PhoneApplicationPage
    {
        /// <summary>
        /// Set only when the page opens with SelectedAlumneID; on the alumne=1 path it stays 0, and
        /// the record is identified by currentAlumne.Id.
        /// </summary>
        int Selected_AlumneId = 0;
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();
        /// <summary>
        /// Starts as an empty Alumne, which stays in use if neither query key is present.
        /// </summary>
        Model.Alumne currentAlumne = new Model.Alumne();

        public UpdateDeleteAlumne()
        {
            InitializeComponent();
        }

        private bool IsValidEmail(string emailAddress)
        {
            // Same pattern as the add page: a letter or digit at the start and end of both sides,
            // domain labels of two or more characters and a 2 to 9 letter ending.
            Regex isEmailRegex = new Regex(@"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
            return isEmailRegex.IsMatch(emailAddress);
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (NavigationContext.QueryString.ContainsKey("SelectedAlumneID"))
            {
                // Int32.Parse throws if the id is not numeric.
                Selected_AlumneId = Int32.Parse(NavigationContext.QueryString["SelectedAlumneID"]);
                currentAlumne = Db_Helper.ReadAlumne(Selected_AlumneId);
                this.txtNom.Text = currentAlumne.Nom;
                this.txtCognoms.Text = currentAlumne.Cognoms;
                this.txtEmail.Text = currentAlumne.Email;
                this.txtTelefon.Text = currentAlumne.Telefon.ToString();
                // Binds a sorted copy, so the bound list is separate from
                // currentAlumne.Activitats.
                this.lbActivitats.ItemsSource = currentAlumne.Activitats.OrderBy(i => i.Nom).ToList();
            }
            else
            {
                if (NavigationContext.QueryString.ContainsKey("alumne"))
                {
                    switch (NavigationContext.QueryString["alumne"])
                    {
                        case "1":
                            var o = NavigationService.GetLastNavigationData();
                            if (o != null)
                            {
                                // Update and delete act on currentAlumne.Id, so the record they
                                // touch is whatever Id this returned object carries.
                                currentAlumne = ((Model.Alumne)o);

                                if (currentAlumne != null)
                                {
                                    this.txtNom.Text = currentAlumne.Nom;
                                    this.txtCognoms.Text = currentAlumne.Cognoms;
                                    this.txtEmail.Text = currentAlumne.Email;
                                    // A null Telefon prints as an empty string.
                                    this.txtTelefon.Text = currentAlumne.Telefon.ToString();

                                    if (currentAlumne.Activitats != null)
                                    {
                                        this.lbActivitats.ItemsSource = currentAlumne.Activitats.OrderBy(i => i.Nom).ToList();
                                    }
                                }
                            }
                            break;

                    }

                }
            }
            
        }

        

        private void btnUpdateAlumne_Click(object sender, RoutedEventArgs e)
        {
            long n;

            // The first failing check shows its message and nothing is saved; a phone of "12a" is
            // rejected, but an empty one passes.
            if (string.IsNullOrEmpty(txtNom.Text))
            {
                MessageBox.Show("El nom és obligatori!");
            }
            else if (!string.IsNullOrEmpty(txtEmail.Text) && !IsValidEmail(txtEmail.Text))
            {
                MessageBox.Show("Siusplau introdueix un email amb format vàlid!");
            }
            else if (!string.IsNullOrEmpty(txtTelefon.Text) && !long.TryParse(txtTelefon.Text, out n))
            {
                MessageBox.Show("El telèfon no pot contenir caracters!");
            }
            else
            {
                currentAlumne.Nom = txtNom.Text;
                currentAlumne.Cognoms = txtCognoms.Text;
                currentAlumne.Email = txtEmail.Text;
                // An empty phone becomes null; any non-empty text has already parsed above.
                currentAlumne.Telefon = (long.TryParse(this.txtTelefon.Text, out n)) ? (long?)n : null;

                // Writes the whole object, so the typed fields and any restored Activitats go
                // together.
                Db_Helper.UpdateAlumne(currentAlumne);
                NavigationService.Navigate(new Uri("/Views/Alumne/ReadAlumneList.xaml", UriKind.Relative));
            }
        }//fi btnUpdateAlumne_Click

        private void btnDeleteAlumne_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Estàs segur? Això eliminarà el registre", "Atenció!", MessageBoxButton.OKCancel);
            // Only Cancel stops the delete; OK goes on.
            if (result == MessageBoxResult.Cancel) { return; }
            // The Id comes from the database record or from the restored navigation object,
            // whichever filled currentAlumne.
            Db_Helper.DeleteAlumne(currentAlumne.Id);
            NavigationService.Navigate(new Uri("/Views/Alumne/ReadAlumneList.xaml", UriKind.Relative)); 
        }//fi btnDeleteAlumne_Click

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Copies the typed fields into currentAlumne before handing it over, as on the add page,
        /// so they come back filled in after the activities are chosen.
        /// </summary>
        private void btnSelActivitats_Click(object sender, RoutedEventArgs e)
        {
            long n;

            currentAlumne.Nom = txtNom.Text;
            currentAlumne.Cognoms = txtCognoms.Text;
            currentAlumne.Email = txtEmail.Text;
            // Phone text that does not parse becomes null here without a message, because
            // validation runs only on update.
            currentAlumne.Telefon = (long.TryParse(this.txtTelefon.Text, out n)) ? (long?)n : null;

            // The object, Id included, goes to the selection page as navigation data, so the
            // record identity travels with it.
            NavigationService.Navigate(new Uri("/Views/Alumne/SelectActivitatAlumne.xaml?alumne=1", UriKind.Relative).ToString(), currentAlumne);

        }

        
    }//fi class UpdateDeleteAlumne
}
