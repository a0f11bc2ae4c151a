/*
 * Shows one stored student, read by the id in the query string, with a list of their activities.
 * Each activity's paid state is loaded for this student, and a toggle changes it through the
 * helper. The same id is handed on to the edit page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using DraviTor.ViewModel;

namespace DraviTor.Views.Alumne
{
    public partial class DetailAlumne : PhoneApplicationPage
    {
        int Selected_AlumneId = 0;
        DatabaseHelperClass Db_Helper=new DatabaseHelperClass();
        Model.Alumne currentAlumne = new Model.Alumne();

        public DetailAlumne()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Int32.Parse throws if SelectedAlumneID is missing or not a number, so every caller
            // must supply it.
            Selected_AlumneId = Int32.Parse(NavigationContext.QueryString["SelectedAlumneID"]);
            currentAlumne = Db_Helper.ReadAlumne(Selected_AlumneId);
            this.txtNom.Text = currentAlumne.Nom;
            this.txtCognoms.Text = currentAlumne.Cognoms;
            this.txtEmail.Text = currentAlumne.Email;
            this.txtTelefon.Text = currentAlumne.Telefon.ToString();
            foreach (Model.Activitat act in currentAlumne.Activitats)
            {
                // The paid state belongs to the student-activity pair, so it is read separately
                // for each activity before the list is bound.
                act.HaPagat = Db_Helper.ReadHaPagat(currentAlumne.Id, act.Id);
            }
            this.listBoxobj.ItemsSource = currentAlumne.Activitats.OrderBy(i => i.Nom).ToList();
        }

        

        private void btnUpdateDeleteAlumne_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Alumne/UpdateDeleteAlumne.xaml?SelectedAlumneID=" + Selected_AlumneId, UriKind.Relative));
        }//fi btnUpdateDeleteAlumne_Click

       

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void tsHaPagat_Click(object sender, RoutedEventArgs e)
        {
            // The switch's DataContext is the bound activity row; only the two ids are passed, not
            // the switch's new state.
            Model.Activitat activitat = (sender as ToggleSwitch).DataContext as Model.Activitat;
            Db_Helper.UpdateHaPagat(currentAlumne.Id, activitat.Id);
        }





    }//fi class DetailAlumne

}
