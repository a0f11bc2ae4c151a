/*
 * Shows one Aula without editing it. OnNavigatedTo reads the SelectedAulaID query value, loads
 * that record with ReadAula and fills the three text boxes. The id is kept in Selected_AulaId so
 * the edit button can hand the same value on to UpdateDeleteAula.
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
    public partial class DetailAula : PhoneApplicationPage
    {
        // Constructor
        public DetailAula()
        {
            InitializeComponent();
        }

        // Selected AulaId
        int Selected_AulaId = 0;

        // SQLite connection
        ViewModel.DatabaseHelperClass Db_Helper = new ViewModel.DatabaseHelperClass();
        Model.Aula currentAula = new Model.Aula();

        /// <summary>
        /// This runs on every arrival at the page, so the fields are read again from the database
        /// each time. If SelectedAulaID is missing or not a number, the lookup or int.Parse throws.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Anem a buscar l'aula des de la primera pagina
            Selected_AulaId = int.Parse(NavigationContext.QueryString["SelectedAulaID"]);

            currentAula = Db_Helper.ReadAula(Selected_AulaId);

            txtNom.Text = currentAula.Nom;
            txtDireccio.Text = currentAula.Direccio;
            txtPoblacio.Text = currentAula.Poblacio;
        }

        private void btnUpdateDeleteAula_Click(object sender, RoutedEventArgs e)
        {
            // The id goes under the same SelectedAulaID key that UpdateDeleteAula reads in its own
            // OnNavigatedTo.
            NavigationService.Navigate(new Uri("/Views/Aula/UpdateDeleteAula.xaml?SelectedAulaID=" + Selected_AulaId, UriKind.Relative));
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
    }
}
