/*
 * Lists every aula. On Loaded it fetches all of them through ReadAllAulasList, marks those that
 * have activities, and binds them to the list box sorted by name. DB_AulasList keeps the full set
 * as fetched, so the search box can filter it again without another database read. Tapping a row
 * opens DetailAula with that row's id. The calendar button on a row sends that aula's Activitats
 * to ReadCalendari as navigation data.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using DraviTor.ViewModel;
using DraviTor.Model;

namespace DraviTor.Views.Aula
{
    public partial class ReadAulaList : PhoneApplicationPage
    {
        // Constructor
        public ReadAulaList()
        {
            InitializeComponent();
            // The database read is done in the Loaded handler, after the page's controls exist.
            this.Loaded += new RoutedEventHandler(ReadAulaList_Loaded);
        }

        // GetAll from aulas Db
        ObservableCollection<Model.Aula> DB_AulasList = new ObservableCollection<Model.Aula>();
        ViewModel.ReadAllAulasList dbaulas = new ViewModel.ReadAllAulasList();

        // Select and Read from aulas Db
        private void ReadAulaList_Loaded(object sender, RoutedEventArgs e)
        {
            DB_AulasList = this.dbaulas.GetAllAulas();

            foreach (Model.Aula a in DB_AulasList)
            {
                // HaveActivitats holds a visibility value as a string. Only aulas with at least
                // one activity are switched to "Visible"; the rest keep the value they were loaded
                // with.
                if (a.Activitats.Count > 0)
                {
                    a.HaveActivitats = "Visible";
                }
            }
            // ToList takes a sorted snapshot for display, while DB_AulasList itself keeps the
            // order it was fetched in.
            listBoxobj.ItemsSource = DB_AulasList.OrderBy(i => i.Nom).ToList();
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        // Insert new aula
        private void btnAddAula_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Aula/AddAula.xaml", UriKind.Relative));
        }

        // Manage selected aula page
        private void listBoxobj_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected, and in that case the tap does nothing.
            if (listBoxobj.SelectedIndex != -1)
            {
                // Instanciem l'aula seleccionada
                Model.Aula aula = listBoxobj.SelectedItem as Model.Aula;
                NavigationService.Navigate(new Uri("/Views/Aula/DetailAula.xaml?SelectedAulaID=" + aula.Id, UriKind.Relative));
            }
        }
        // Go to calendar page with selected aula activitats list
        private void btnCalendar_Click(object sender, RoutedEventArgs e)
        {
            Model.Aula SelectedAula = (sender as Button).DataContext as Model.Aula;
            // The Uri is turned back into a string because this Navigate overload takes a string
            // plus a data object. The Activitats list travels as that object, not in the query
            // string.
            NavigationService.Navigate(new Uri("/Views/Calendari/ReadCalendari.xaml?activitats=1", UriKind.Relative).ToString(), SelectedAula.Activitats);
        }
        // Filter results-list
        private void FilterString_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Matching is a case-insensitive substring test on Nom, done by upper-casing both
            // sides. An empty search box matches every aula. Unlike the list set on Loaded, this
            // result is not sorted.
            listBoxobj.ItemsSource = DB_AulasList.Where(w => w.Nom.ToUpper().Contains(SearchTextBox.Text.ToUpper()));
        }
    }
}
