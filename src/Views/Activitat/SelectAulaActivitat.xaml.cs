/*
 * Lets the user choose the classrooms for an activity. Loading fetches every Aula, ticks those
 * already listed in a passed-in Activitat, and shows them ordered by Nom. Tapping a row flips its
 * CheckboxState and keeps act.Aulas in step by Id. Seleccionar hands act to UpdateDeleteActivitat
 * when its Id is nonzero and to AddActivitat otherwise.
 */
using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraviTor.Model;
using DraviTor.ViewModel;

namespace DraviTor.Views.Activitat
{
    public partial class SelectAulaActivitat : PhoneApplicationPage
    {
        ObservableCollection<Model.Aula> DB_AulesList = new ObservableCollection<Model.Aula>();
        /// <summary>
        /// Replaced by the passed-in Activitat on restore; otherwise this new instance collects the
        /// picks.
        /// </summary>
        Model.Activitat act = new Model.Activitat();

        public SelectAulaActivitat()
        {
            InitializeComponent();
            Loaded += ReadAulaList_Loaded;
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void ReadAulaList_Loaded(object sender, RoutedEventArgs e)
        {
            // Aula list
            ReadAllAulasList _readAulaList = new ReadAllAulasList();

            DB_AulesList = _readAulaList.GetAllAulas();

            if (NavigationContext.QueryString.ContainsKey("activitat"))
            {
                string data = NavigationContext.QueryString["activitat"];
                switch (data)
                {
                    case "1":

                        // The Activitat comes from the navigation data of the previous page, not
                        // from the query string, which only carries the flag checked above.
                        var obj = NavigationService.GetLastNavigationData();

                        if (obj != null)
                        {
                            act = (Model.Activitat)obj;

                            foreach (var aula in act.Aulas)
                            {
                                // Each classroom in act is looked up by Id in the fresh list; one
                                // not found there stays in act.Aulas but has no row to show it.
                                var mygl = DB_AulesList.FirstOrDefault(x => x.Id == aula.Id);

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

            // The ordered copy is bound only after ticking, so every restored choice is visible at
            // once.
            lbAules.ItemsSource = DB_AulesList.OrderBy(i => i.Nom).ToList();
        }

        private void btnSeleccionar_Click(object sender, RoutedEventArgs e)
        {
            // A nonzero Id sends act to the update page; otherwise it goes to the add page.
            if (act.Id != 0) // UPDATE
            {
                NavigationService.Navigate(new Uri("/Views/Activitat/UpdateDeleteActivitat.xaml?activitat=1", UriKind.Relative).ToString(), act);
            }
            else
            {
                NavigationService.Navigate(new Uri("/Views/Activitat/AddActivitat.xaml?activitat=1", UriKind.Relative).ToString(), act);
            }
        }

        private void lbAules_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Model.Aula listitem = lbAules.SelectedItem as Model.Aula;
            if (listitem != null)
            {
                if (listitem.CheckboxState == false)
                {
                    listitem.CheckboxState = true;

                    // The Id lookup stops a second copy being added when act already holds this
                    // classroom.
                    var db_aula = act.Aulas.FirstOrDefault(x => x.Id == listitem.Id);

                    if (db_aula == null)
                    {

                        act.Aulas.Add(listitem);
                    }

                }
                else
                {
                    listitem.CheckboxState = false;

                    var db_aula = act.Aulas.FirstOrDefault(x => x.Id == listitem.Id);

                    if (db_aula != null)
                    {
                        // db_aula is the instance held by act, which may differ from the row
                        // object, so it is the one removed.
                        act.Aulas.Remove(db_aula);
                    }

                }
            }
        }
    }
}
