/*
 * Chooses the activities a student attends, mirroring the activity-side pickers in the other
 * direction. Loading reads every Activitat, ticks those already in the Alumne passed as navigation
 * data when the query string has alumne=1, and binds the list ordered by Nom. Taps toggle
 * membership in alu.Activitats by Id, and Seleccionar returns alu to the student update page when
 * its Id is nonzero or to the add page otherwise.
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
    public partial class SelectActivitatAlumne : PhoneApplicationPage
    {
        ObservableCollection<Model.Activitat> DB_ActivitatsList = new ObservableCollection<Model.Activitat>();
        /// <summary>
        /// Collects the chosen activities until Seleccionar passes it on.
        /// </summary>
        Model.Alumne alu = new Model.Alumne();

        public SelectActivitatAlumne()
        {
            InitializeComponent();
            Loaded += ReadActivitatList_Loaded;
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void ReadActivitatList_Loaded(object sender, RoutedEventArgs e)
        {
            // Activitat list
            ReadAllActivitatsList _readActivitatList = new ReadAllActivitatsList();

            DB_ActivitatsList = _readActivitatList.GetAllActivitats();

            if (NavigationContext.QueryString.ContainsKey("alumne"))
            {
                string data = NavigationContext.QueryString["alumne"];
                switch (data)
                {
                    // Here the flag key is "alumne" and the restored object is an Alumne, so the
                    // previous page must pass a student.
                    case "1":

                        var obj = NavigationService.GetLastNavigationData();

                        if (obj != null)
                        {
                            alu = (Model.Alumne)obj;

                            foreach (var activitat in alu.Activitats)
                            {
                                // An activity is ticked when its Id matches one in alu.Activitats;
                                // unmatched Ids are left in alu untouched.
                                var mygl = DB_ActivitatsList.FirstOrDefault(x => x.Id == activitat.Id);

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

            // The sorted copy is bound after ticking so restored choices show straight away.
            lbActivitats.ItemsSource = DB_ActivitatsList.OrderBy(i => i.Nom).ToList();
        }

        private void btnSeleccionar_Click(object sender, RoutedEventArgs e)
        {
            // Update and add are told apart by Id alone: a nonzero Id marks a student that already
            // exists.
            if (alu.Id != 0) // UPDATE
            {
                NavigationService.Navigate(new Uri("/Views/Alumne/UpdateDeleteAlumne.xaml?alumne=1", UriKind.Relative).ToString(), alu);
            }
            else
            {
                NavigationService.Navigate(new Uri("/Views/Alumne/AddAlumne.xaml?alumne=1", UriKind.Relative).ToString(), alu);
            }
        }

        private void lbActivitats_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Model.Activitat listitem = lbActivitats.SelectedItem as Model.Activitat;
            if (listitem != null)
            {
                if (listitem.CheckboxState == false)
                {
                    listitem.CheckboxState = true;

                    // Skips the add when alu already has an activity with this Id, so no duplicate
                    // enters the list.
                    var db_activitat = alu.Activitats.FirstOrDefault(x => x.Id == listitem.Id);

                    if (db_activitat == null)
                    {

                        alu.Activitats.Add(listitem);
                    }

                }
                else
                {
                    listitem.CheckboxState = false;

                    var db_activitat = alu.Activitats.FirstOrDefault(x => x.Id == listitem.Id);

                    if (db_activitat != null)
                    {
                        // The object held by alu is removed, since it may be a different instance
                        // from the row with the same Id.
                        alu.Activitats.Remove(db_activitat);
                    }

                }
            }
        }
    }
}
