/*
 * When the page loads, shows the activities returned by ReadTop5Activitats and the name of the
 * level returned by ReadTopNivell, with a fallback text when no level comes back.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using DraviTor.ViewModel;
using System.Collections.ObjectModel;



namespace DraviTor.Views.Estadistiques
{
    public partial class ReadEstadistiques : PhoneApplicationPage
    {
        DatabaseHelperClass Db_Helper=new DatabaseHelperClass();
        private ObservableCollection<Model.Activitat> DB_ActivitatsList = new ObservableCollection<Model.Activitat>();
        private Model.Nivell DB_Nivell = new Model.Nivell();

        public ReadEstadistiques()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ReadEstadistiquesList_Loaded);
        }

        private void ReadEstadistiquesList_Loaded(object sender, RoutedEventArgs e)
        {
            DB_ActivitatsList = Db_Helper.ReadTop5Activitats();
            // With no activities, ItemsSource is left unset, so the list shows nothing.
            if (DB_ActivitatsList.Count > 0)
            {
                this.lbActivitats.ItemsSource = DB_ActivitatsList.ToList();
            }
            else
            {
            }

            DB_Nivell = Db_Helper.ReadTopNivell();
            // A null result means no level came back, and a fixed message is shown in its place.
            if (DB_Nivell != null)
            {
                txtNivell.Text = DB_Nivell.Nom;
            }
            else
            {
                txtNivell.Text = "No hi ha cap activitat";
            }

        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

    }
}
