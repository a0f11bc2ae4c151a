/*
 * Lets the user tick which students take part in an activity. On load it reads every Alumne, ticks
 * those already in the Activitat handed over by the previous page, and binds them sorted by Nom.
 * Each tap toggles a student and adds it to or removes it from act.Alumnes. Seleccionar sends act
 * back to the update or the add page.
 */
using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraviTor.Model;
using DraviTor.ViewModel;
using System.Collections.ObjectModel;

namespace DraviTor.Views.Activitat
{
    public partial class SelectAlumneActivitat : PhoneApplicationPage
    {
        ObservableCollection<Model.Alumne> DB_AlumnesList = new ObservableCollection<Model.Alumne>();
        /// <summary>
        /// Holds the selection between load and navigation; it stays freshly constructed unless the
        /// previous page passed an Activitat.
        /// </summary>
        Model.Activitat act = new Model.Activitat();

        public SelectAlumneActivitat()
        {
            InitializeComponent();
            Loaded += ReadAlumneList_Loaded;
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void ReadAlumneList_Loaded(object sender, RoutedEventArgs e)
        {
            // Alumne list
            ReadAllAlumnesList _readalumneList = new ReadAllAlumnesList();

            DB_AlumnesList = _readalumneList.GetAllAlumnes();

            if (NavigationContext.QueryString.ContainsKey("activitat"))
            {
                string data = NavigationContext.QueryString["activitat"];
                switch (data)
                {
                    // Only the value "1" restores a passed-in Activitat; any other value, or a
                    // missing key, leaves act new and nothing ticked.
                    case "1":

                        var obj = NavigationService.GetLastNavigationData();

                        if (obj != null)
                        {
                            act = (Model.Activitat)obj;

                            foreach (var alumne in act.Alumnes)
                            {
                                // Matches by Id, not by reference, because the activity's students
                                // need not be the same objects as the fresh list. Example: act
                                // holds Ids 3 and 7 and the list has 3, 5 and 7, so 3 and 7 show
                                // ticked; an Id absent from the list is skipped but stays in act.
                                var mygl = DB_AlumnesList.FirstOrDefault(x => x.Id == alumne.Id);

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

            // Binding comes after the ticks are set, so they show on the first render; ToList
            // makes a new sorted list over the same Alumne objects that taps then change.
            lbAlumnes.ItemsSource = DB_AlumnesList.OrderBy(i => i.Nom).ToList();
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

        private void lbAlumnes_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Model.Alumne listitem = lbAlumnes.SelectedItem as Model.Alumne;
            if (listitem != null)
            {
                if (listitem.CheckboxState == false)
                {
                    listitem.CheckboxState = true;

                    // Checking by Id keeps act.Alumnes free of duplicates when it already holds
                    // this student as another object.
                    var db_alumne = act.Alumnes.FirstOrDefault(x => x.Id == listitem.Id);

                    if (db_alumne == null)
                    {

                        act.Alumnes.Add(listitem);
                    }

                }
                else
                {
                    listitem.CheckboxState = false;

                    var db_alumne = act.Alumnes.FirstOrDefault(x => x.Id == listitem.Id);

                    if (db_alumne != null)
                    {
                        // Removes the entry found in act.Alumnes rather than listitem, since after
                        // a restore the two can be different objects with the same Id.
                        act.Alumnes.Remove(db_alumne);
                    }

                }
            }
        }
    }
}
