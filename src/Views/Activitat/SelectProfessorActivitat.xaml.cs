/*
 * Picks the teachers who lead an activity. When the page loads it reads all Professor records and,
 * when the query string has activitat=1 and navigation data exists, casts that data to an
 * Activitat and ticks each teacher it already lists. Rows bind sorted by Nom, a tap toggles one
 * teacher in or out of act.Professors, and Seleccionar passes act on to the update or the add
 * page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraviTor.Model;
using DraviTor.ViewModel;
using Microsoft.Phone.Controls;

namespace DraviTor.Views.Activitat
{
    public partial class SelectProfessorActivitat : PhoneApplicationPage
    {
        ObservableCollection<Model.Professor> DB_ProfessorsList = new ObservableCollection<Model.Professor>();
        /// <summary>
        /// Its Id picks the return page: nonzero means an existing activity being updated.
        /// </summary>
        Model.Activitat act = new Model.Activitat();

        public SelectProfessorActivitat()
        {
            InitializeComponent();
            Loaded += ReadProfessorList_Loaded;
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void ReadProfessorList_Loaded(object sender, RoutedEventArgs e)
        {
            // Professor list
            ReadAllProfessorsList _readprofessorList = new ReadAllProfessorsList();

            DB_ProfessorsList = _readprofessorList.GetAllProfessors();

            if (NavigationContext.QueryString.ContainsKey("activitat"))
            {
                string data = NavigationContext.QueryString["activitat"];
                switch (data)
                {
                    case "1":

                        var obj = NavigationService.GetLastNavigationData();

                        if (obj != null)
                        {
                            // The cast assumes the previous page passed an Activitat; a different
                            // type would throw here.
                            act = (Model.Activitat)obj;

                            foreach (var professor in act.Professors)
                            {
                                // Ticking is by Id: if act lists teachers 2 and 4 and the database
                                // holds 1, 2 and 4, rows 2 and 4 load checked and row 1 unchecked.
                                var mygl = DB_ProfessorsList.FirstOrDefault(x => x.Id == professor.Id);

                                if (mygl != null)
                                {
                                    mygl.CheckboxState = true;
                                }
                            }
                        }

                        break;

                    default:
                        break;
                }
            }

            // ToList gives the ListBox a sorted copy of the references, so the ticks set above and
            // later taps both act on the same Professor objects.
            lbProfessors.ItemsSource = DB_ProfessorsList.OrderBy(i => i.Nom).ToList();
        }

        private void btnSeleccionar_Click(object sender, RoutedEventArgs e)
        {
            if (act.Id != 0) // UPDATE
            {
                NavigationService.Navigate(new Uri("/Views/Activitat/UpdateDeleteActivitat.xaml?activitat=1", UriKind.Relative).ToString(), act);
            }
            else
            {
                NavigationService.Navigate(new Uri("/Views/Activitat/AddActivitat.xaml?activitat=1", UriKind.Relative).ToString(), act);
            }
        }

        private void lbProfessors_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // SelectedItem is the row just tapped; null when nothing is selected, and then the tap
            // does nothing.
            Model.Professor listitem = lbProfessors.SelectedItem as Model.Professor;
            if (listitem != null)
            {
                if (listitem.CheckboxState == false)
                {
                    listitem.CheckboxState = true;

                    // Adds the row object only if no teacher with its Id is already in act, so
                    // toggling on twice never duplicates.
                    var db_professor = act.Professors.FirstOrDefault(x => x.Id == listitem.Id);

                    if (db_professor == null)
                    {

                        act.Professors.Add(listitem);
                    }

                }
                else
                {
                    listitem.CheckboxState = false;

                    var db_professor = act.Professors.FirstOrDefault(x => x.Id == listitem.Id);

                    if (db_professor != null)
                    {
                        // Removing the match rather than listitem still works when act holds a
                        // different object with the same Id.
                        act.Professors.Remove(db_professor);
                    }

                }
            }
        }
    }
}
