/*
 * Lists every professor. On Loaded it fetches all of them through ReadAllProfessorsList, marks the
 * ones with activities, and binds them sorted by first name. DB_ProfessorsList keeps the full set
 * as fetched, so the search box can filter it again without another database read. Tapping a row
 * opens DetailProfessor with the row's id. Each row's calendar button sends that professor's
 * Activitats to ReadCalendari as the navigation data object.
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

namespace DraviTor.Views.Professor
{
    public partial class ReadProfessorList : PhoneApplicationPage
    {
        // Constructor
        public ReadProfessorList()
        {
            InitializeComponent();
            // The list is filled in the Loaded handler, once the page's controls exist.
            this.Loaded += new RoutedEventHandler(ReadProfessorList_Loaded);
        }

        // GetAll from professors Db
        ObservableCollection<Model.Professor> DB_ProfessorsList = new ObservableCollection<Model.Professor>();
        ViewModel.ReadAllProfessorsList dbprofessors = new ViewModel.ReadAllProfessorsList();

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        // Select and Read from professors Db
        private void ReadProfessorList_Loaded(object sender, RoutedEventArgs e)
        {
            DB_ProfessorsList = this.dbprofessors.GetAllProfessors();

            foreach (Model.Professor p in DB_ProfessorsList)
            {
                // HaveActivitats is a string visibility value. Only professors with at least one
                // activity are switched to "Visible", and the rest keep the value they were loaded
                // with.
                if (p.Activitats.Count > 0)
                {
                    p.HaveActivitats = "Visible";
                }
            }
            // The sorted ToList copy is what gets shown, while DB_ProfessorsList stays in fetch
            // order for filtering.
            listBoxobj.ItemsSource = DB_ProfessorsList.OrderBy(i => i.Nom).ToList();
        }

        // Insert new professor
        private void btnAddProfessor_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Professor/AddProfessor.xaml", UriKind.Relative));
        }
        // Go to Detail page of selected professor
        private void listBoxobj_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // A tap with no selected row leaves SelectedIndex at -1, and nothing happens.
            if (listBoxobj.SelectedIndex != -1)
            {
                // Intanciem el professor seleccionat
                Model.Professor professor = listBoxobj.SelectedItem as Model.Professor;
                NavigationService.Navigate(new Uri("/Views/Professor/DetailProfessor.xaml?SelectedProfessorID=" + professor.Id, UriKind.Relative));
            }
        }
        // Go to calendar page with selected professor activitats list
        private void btnCalendar_Click(object sender, RoutedEventArgs e)
        {
            Model.Professor SelectedProfessor = (sender as Button).DataContext as Model.Professor;
            // The string overload of Navigate carries the activity list as a data object next to
            // the activitats=1 query value.
            NavigationService.Navigate(new Uri("/Views/Calendari/ReadCalendari.xaml?activitats=1", UriKind.Relative).ToString(), SelectedProfessor.Activitats);
        }
        // Filter results-list by nom and cognoms
        private void FilterString_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The search text is upper-cased and matched against Nom, against Cognoms, or against
            // both joined by one space. So text that runs across the two, such as the end of the
            // first name, a space and the start of the surname, still matches. An empty box
            // matches everyone, and the result is not re-sorted.
            listBoxobj.ItemsSource = DB_ProfessorsList.Where(w => w.Nom.ToUpper().Contains(SearchTextBox.Text.ToUpper()) || w.Cognoms.ToUpper().Contains(SearchTextBox.Text.ToUpper()) || (w.Nom.ToUpper() + " " + w.Cognoms.ToUpper()).Contains(SearchTextBox.Text.ToUpper()));
        }
    }
}
