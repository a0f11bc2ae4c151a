/*
 * Lets a professor pick activities from a checklist and carries the choice back to the professor
 * form. On load it reads all activities, and when the query string has professor=1 it takes the
 * Professor passed as navigation data and ticks each listed activity whose Id that Professor
 * already holds. Taps toggle an activity's tick and add or remove it from that Professor's
 * Activitats, matched by Id. The select button sends the same Professor object onward.
 */
using DraviTor.Model;
using DraviTor.ViewModel;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraviTor.Views.Activitat
{
    public partial class SelectActivitatProfessor : PhoneApplicationPage
    {
        public SelectActivitatProfessor()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(ReadActivitatList_Loaded);
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        ObservableCollection<Model.Activitat> DB_ActivitatsList = new ObservableCollection<Model.Activitat>();
        /// <summary>
        /// Shared by the load, tap and button handlers; it keeps its initial value unless
        /// navigation data with professor=1 replaces it.
        /// </summary>
        Model.Professor prof = new Model.Professor();
        private void ReadActivitatList_Loaded(object sender, RoutedEventArgs e)
        {
            ReadAllActivitatsList readactivitat = new ReadAllActivitatsList();
            DB_ActivitatsList = readactivitat.GetAllActivitats();

            if (NavigationContext.QueryString.ContainsKey("professor"))
            {
                string professor = NavigationContext.QueryString["professor"];

                switch (professor)
                {
                    case "1":
                        object dades = this.NavigationService.GetLastNavigationData();
                        if (dades != null)
                        {
                            prof = (Model.Professor)dades;
                            foreach (var item in prof.Activitats)
                            {
                                // Matched by Id rather than by reference, so ticks apply even when
                                // the Professor's activities are not the same objects as the
                                // freshly read list.
                                var listactivitat = DB_ActivitatsList.FirstOrDefault(x => x.Id == item.Id);

                                if (listactivitat != null)
                                {
                                    listactivitat.CheckboxState = true;
                                }
                            }
                        }
                        // Any other professor value, or a missing key, leaves every activity
                        // unticked.
                        break;
                }
            }

            //Ordenamos alfabéticamente:
            lbActivitats.ItemsSource = DB_ActivitatsList.OrderBy(i => i.Nom).ToList();
        }

        private void btnSeleccionar_Click(object sender, RoutedEventArgs e)
        {
            // A nonzero Id means an existing professor, so it goes to the update page, otherwise
            // to the add page; both get prof as data with professor=1.
            if (prof.Id != 0)
            {
                this.NavigationService.Navigate(new Uri("/Views/Professor/UpdateDeleteProfessor.xaml?professor=1", UriKind.Relative).ToString(), prof);
            }
            else
            {
                this.NavigationService.Navigate(new Uri("/Views/Professor/AddProfessor.xaml?professor=1", UriKind.Relative).ToString(), prof);
            }            
        }

        private void lbActivitats_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var listitem = lbActivitats.SelectedItem as Model.Activitat;

            if (listitem != null)
            {
                if (!listitem.CheckboxState)
                {
                    listitem.CheckboxState = true;

                    var checkitem = prof.Activitats.FirstOrDefault(x => x.Id == listitem.Id);
                    // The Id check keeps the same activity from being added twice.
                    if (checkitem == null)
                    {
                        prof.Activitats.Add(listitem);
                    }
                }
                else
                {
                    listitem.CheckboxState = false;

                    // The instance found by Id is removed, since listitem itself may not be the
                    // object held in the collection.
                    var checkitem = prof.Activitats.FirstOrDefault(x => x.Id == listitem.Id);
                    if (checkitem != null)
                    {
                        prof.Activitats.Remove(checkitem);
                    }
                }                
            }
        }
    }
}
