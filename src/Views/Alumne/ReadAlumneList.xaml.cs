/*
 * Lists every stored student sorted by first name and filters the list as the user types in a
 * search box. Tapping a row opens that student's detail page by Id, and a calendar button opens
 * the calendar with that student's activities passed as navigation data. DB_AlumnesList is filled
 * on Loaded and then reused by the filter.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using System.Collections.ObjectModel;
using DraviTor.Model;


namespace DraviTor.Views.Alumne
{
    public partial class ReadAlumneList : PhoneApplicationPage
    {
        /// <summary>
        /// Replaced on Loaded by the helper's result, and it is the source every filter runs over.
        /// </summary>
        private ObservableCollection<Model.Alumne> DB_AlumnesList = new ObservableCollection<Model.Alumne>();
        ViewModel.ReadAllAlumnesList dbalumnes = new ViewModel.ReadAllAlumnesList();

        public ReadAlumneList()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(ReadAlumneList_Loaded);

        }

        private void ReadAlumneList_Loaded(object sender, RoutedEventArgs e)
        {
          
            DB_AlumnesList = dbalumnes.GetAllAlumnes();
            
            foreach (Model.Alumne al in DB_AlumnesList)
            {
                // HaveActivitats is set to the string "Visible" only for students with at least
                // one activity; the others keep their existing value.
                if (al.Activitats.Count > 0)
                {
                    al.HaveActivitats = "Visible";
                }
            }
            this.listBoxobj.ItemsSource = DB_AlumnesList.OrderBy(i => i.Nom).ToList();

        }

        private void btnAddAlumne_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Alumne/AddAlumne.xaml", UriKind.Relative));
        }

        private void listBoxobj_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected, so a tap on empty space does nothing.
            if (listBoxobj.SelectedIndex != -1)
            {
                Model.Alumne seleccionat=listBoxobj.SelectedItem as Model.Alumne;
                NavigationService.Navigate(new Uri("/Views/Alumne/DetailAlumne.xaml?SelectedAlumneID=" + seleccionat.Id, UriKind.Relative));
            }
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void btnCalendar_Click(object sender, RoutedEventArgs e)
        {
            // The button sits inside a list row, so its DataContext is that row's student.
            Model.Alumne seleccionat = (sender as Button).DataContext as Model.Alumne;
            NavigationService.Navigate(new Uri("/Views/Calendari/ReadCalendari.xaml?activitats=1", UriKind.Relative).ToString(), seleccionat.Activitats);
        }

        private void FilterString_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Matching ignores case through ToUpper. The combined "NOM COGNOMS" check lets a query
            // span the space, and an empty query matches every student. The result keeps the order
            // of DB_AlumnesList and is not sorted by Nom as it is on load.
            this.listBoxobj.ItemsSource = DB_AlumnesList.Where(w => w.Nom.ToUpper().Contains(SearchTextBox.Text.ToUpper()) || w.Cognoms.ToUpper().Contains(SearchTextBox.Text.ToUpper()) || (w.Nom.ToUpper() + " " + w.Cognoms.ToUpper()).Contains(SearchTextBox.Text.ToUpper()));
        }

        
    }//fi class ReadAlumneList
}
