/*
 * Edits or deletes one Aula. OnNavigatedTo loads it by the SelectedAulaID query value into
 * currentAula and the text boxes. The update button writes the edited fields back with UpdateAula,
 * and the delete button removes the record by id after an OK/Cancel confirmation. Both actions
 * then return to ReadAulaList. The name stays required, and a changed name must not match an
 * existing aula.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Json;
using DraviTor.Model;
using DraviTor.ViewModel;

namespace DraviTor.Views.Aula
{
    public partial class UpdateDeleteAula : PhoneApplicationPage
    {
        // Constructor
        public UpdateDeleteAula()
        {
            InitializeComponent();
        }

        // Selected AulaId
        int Selected_AulaId = 0;

        // SQLite connection
        ViewModel.DatabaseHelperClass Db_Helper = new ViewModel.DatabaseHelperClass();
        Model.Aula currentAula = new Model.Aula();

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// The query value must be present and numeric, or the lookup or int.Parse throws.
        /// currentAula is replaced by the loaded record, so a later update carries that record's
        /// Id.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Anem a buscar l'aula seleccionada
            Selected_AulaId = int.Parse(NavigationContext.QueryString["SelectedAulaID"]);

            currentAula = Db_Helper.ReadAula(Selected_AulaId);

            txtNom.Text = currentAula.Nom;
            txtDireccio.Text = currentAula.Direccio;
            txtPoblacio.Text = currentAula.Poblacio;
        }

        // Update selected aula
        private void btnUpdateAula_Click(object sender, RoutedEventArgs e)
        {
            // Comprovem al camps que no siguin nuls
            if (!string.IsNullOrEmpty(txtNom.Text))
            {
                // Si no és un edit apareix l'error del nom en ús
                if (currentAula.Nom != txtNom.Text)
                {
                    // Comprovem que el nom no existeixi ja en el registre de la bd
                    if (!Db_Helper.ExistsAulaNom(new Model.Aula(txtNom.Text)))
                    {
                        // This is reached only when the name changed to one not yet in use. For
                        // example, renaming A to B is checked against B. Keeping A skips the
                        // check, because A already exists as this aula's own stored name.
                        currentAula.Nom = txtNom.Text;
                        currentAula.Direccio = txtDireccio.Text;
                        currentAula.Poblacio = txtPoblacio.Text;

                        // UpdateAula receives the object read in OnNavigatedTo with its fields
                        // overwritten, so its Id picks the row to change.
                        Db_Helper.UpdateAula(currentAula);
                        NavigationService.Navigate(new Uri("/Views/Aula/ReadAulaList.xaml", UriKind.Relative));
                    }
                    else
                    {
                        MessageBox.Show("El nom ja està en ús!");
                    }
                }
                else
                {
                    // The name is the same as when loaded, so the fields are written without the
                    // uniqueness check.
                    currentAula.Nom = txtNom.Text;
                    currentAula.Direccio = txtDireccio.Text;
                    currentAula.Poblacio = txtPoblacio.Text;

                        Db_Helper.UpdateAula(currentAula);
                        NavigationService.Navigate(new Uri("/Views/Aula/ReadAulaList.xaml", UriKind.Relative));
                }
            }
            else
            {
                MessageBox.Show("El nom és obligatori!");
            }
        }

        // Delete selected aula
        private void btnDeleteAula_Click(object sender, RoutedEventArgs e)
        {
            // Only Cancel stops the delete; any other result goes on to DeleteAula.
            MessageBoxResult m = MessageBox.Show("Estàs segur? Això eliminarà el registre", "Atenció!", MessageBoxButton.OKCancel);
            if (m == MessageBoxResult.Cancel)
            {
                // Nothing
            }
            else
            {
                // The delete uses Selected_AulaId, the id taken from the query string.
                Db_Helper.DeleteAula(Selected_AulaId);
                NavigationService.Navigate(new Uri("/Views/Aula/ReadAulaList.xaml", UriKind.Relative));
            }
        }
    }
}
