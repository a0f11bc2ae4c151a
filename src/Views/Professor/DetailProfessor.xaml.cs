using DraviTor.Model;
using DraviTor.ViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using SQLiteNetExtensions.Extensions;
using SQLite.Net;
using SQLite.Net.Attributes;
using DraviTor.Views.Professor;

namespace DraviTor.Views.Professor
{
    public partial class DetailProfessor : PhoneApplicationPage
    {
        /// <summary>
        /// Stays 0 until OnNavigatedTo parses the query string; the edit button sends this id on.
        /// </summary>
        int Selected_ProfessorId = 0;
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();
        Model.Professor currentProfessor = new Model.Professor();

        public DetailProfessor()
        {
            InitializeComponent();
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Carrega tots els detalls del professor seleccionat
        /// Guarda l'identificador d'aquest professor per posteriors modificacions, entre altres funcionalitats
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Throws if SelectedProfessorID is missing or not an integer.
            Selected_ProfessorId = Int32.Parse(NavigationContext.QueryString["SelectedProfessorID"]);

            // Guardem en una variable professor la informació que ubiquem en la base de dades de l'identificador que ens passen
            currentProfessor = Db_Helper.ReadProfessor(Selected_ProfessorId);

            // Omplim la interfície amb la informació del professor
            txtNom.Text = currentProfessor.Nom;
            txtCognoms.Text = currentProfessor.Cognoms;
            txtEmail.Text = currentProfessor.Email;
            // A null phone is shown as an empty string.
            txtTelefon.Text = currentProfessor.Telefon.ToString();

            // Activitats must be loaded together with the professor, or this throws a null
            // reference.
            listBoxobj.ItemsSource = currentProfessor.Activitats.OrderBy(i => i.Nom).ToList();
        }

        /// <summary>
        /// Passem a la interface d'aquest professor amb l'identificador del professor que estem visualitzant
        /// Possiblitats de modificar qualsevol camp o eliminar el professor seleccionat
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpdateDeleteProfessor_Click(object sender, RoutedEventArgs e)
        {
            // Navegació al xaml full dinàmic amb la variable de l'identificador de professor seleccionat, passada per la url del xaml
            NavigationService.Navigate(new Uri("/Views/Professor/UpdateDeleteProfessor.xaml?SelectedProfessorID=" + Selected_ProfessorId, UriKind.Relative));
        }
    }
}
