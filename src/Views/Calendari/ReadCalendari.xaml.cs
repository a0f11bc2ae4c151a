/*
 * Shows a weekly calendar of activities, one list box per weekday. When the page is first shown,
 * OnNavigatedTo loads the activities, either from data handed over by the previous page (query
 * "activitats=1") or from ReadAllActivitatsList. It then files each activity into every day named
 * in its Dia field and binds each day's list, sorted by Hora, to that day's list box. The seven
 * tap handlers open the detail page for the tapped activity, passing its Id in the query string.
 */
using DraviTor.Model;
using DraviTor.ViewModel;
using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace DraviTor.Views.Calendari
{
    using Activitat = DraviTor.Model.Activitat;

    public partial class ReadCalendari : PhoneApplicationPage
    {
        /// <summary>
        /// Every activity shown on the page; once it is non-empty, later navigations back to this
        /// page reuse it instead of loading again.
        /// </summary>
        List<Activitat> activitats = new List<Activitat>();
        /// <summary>
        /// One list per weekday, filled only inside OnNavigatedTo; an activity scheduled on several
        /// days sits in several of these lists.
        /// </summary>
        List<Activitat> actDilluns = new List<Activitat>();
        List<Activitat> actDimarts = new List<Activitat>();
        List<Activitat> actDimecres = new List<Activitat>();
        List<Activitat> actDijous = new List<Activitat>();
        List<Activitat> actDivendres = new List<Activitat>();
        List<Activitat> actDissabte = new List<Activitat>();
        List<Activitat> actDiumenge = new List<Activitat>();

        public ReadCalendari()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Goes to the main page by a forward navigation.
        /// </summary>
        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The per-day lists are only appended to, so this guard keeps a return to this page
            // from adding every activity a second time. If the load gives no activities, the guard
            // lets the next visit try again.
            if (activitats.Count == 0)
            {
                if (NavigationContext.QueryString.ContainsKey("activitats"))
                {
                    // Any value other than "1" adds nothing, so activitats stays empty and every
                    // day shows an empty list.
                    switch (NavigationContext.QueryString["activitats"])
                    {
                        case "1":
                            object Data = NavigationService.GetLastNavigationData();

                            if (Data != null)
                            {
                                // A direct cast, so handed-over data of any other type throws
                                // InvalidCastException here.
                                activitats = (List<Activitat>)Data;


                            }
                            break;
                    }
                }
                else
                {
                    // With no "activitats" key in the query, the page shows every stored activity.
                    ReadAllActivitatsList viewModel = new ReadAllActivitatsList();
                    activitats = new List<Activitat>(viewModel.GetAllActivitats());
                }

                foreach (var activitat in activitats)
                {
                    // Dia holds day names separated by semicolons; "Dilluns;Dimecres;" gives
                    // "Dilluns", "Dimecres" and a trailing "" that the check below skips.
                    string [] Dies = activitat.Dia.Split(';');

                    foreach (string dia in Dies)
                    {
                        if (!string.IsNullOrEmpty(dia))
                        {
                            // Matching is exact and case-sensitive; unknown names are ignored, and
                            // a day repeated in Dia adds the activity to that day twice.
                            switch (dia)
                            {
                                case "Dilluns":
                                    actDilluns.Add(activitat);
                                    break;
                                case "Dimarts":
                                    actDimarts.Add(activitat);
                                    break;
                                case "Dimecres":
                                    actDimecres.Add(activitat);
                                    break;
                                case "Dijous":
                                    actDijous.Add(activitat);
                                    break;
                                case "Divendres":
                                    actDivendres.Add(activitat);
                                    break;
                                case "Dissabte":
                                    actDissabte.Add(activitat);
                                    break;
                                case "Diumenge":
                                    actDiumenge.Add(activitat);
                                    break;
                            }
                        }
                    }
                }

                // OrderBy is lazy and runs when the list box enumerates it; activities with equal
                // Hora keep the order they were added in.
                lbDilluns.ItemsSource = actDilluns.OrderBy(x => x.Hora);
                lbDimarts.ItemsSource = actDimarts.OrderBy(x => x.Hora);
                lbDimecres.ItemsSource = actDimecres.OrderBy(x => x.Hora);
                lbDijous.ItemsSource = actDijous.OrderBy(x => x.Hora);
                lbDivendres.ItemsSource = actDivendres.OrderBy(x => x.Hora);
                lbDissabte.ItemsSource = actDissabte.OrderBy(x => x.Hora);
                lbDiumenge.ItemsSource = actDiumenge.OrderBy(x => x.Hora);

            }
        }

        /// <summary>
        /// SelectedIndex is -1 when the tap hit no item, so nothing happens then; otherwise the
        /// selected activity's Id is passed to the detail page.
        /// </summary>
        private void lbDimarts_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (!(lbDimarts.SelectedIndex == -1))
            {
                Activitat a = lbDimarts.SelectedItem as Activitat;
                NavigationService.Navigate(new Uri("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + a.Id, UriKind.Relative));
            }
        }

        /// <summary>
        /// Same as the Dimarts handler, for the Dilluns list.
        /// </summary>
        private void lbDilluns_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (!(lbDilluns.SelectedIndex == -1))
            {
                Activitat a = lbDilluns.SelectedItem as Activitat;
                NavigationService.Navigate(new Uri("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + a.Id, UriKind.Relative));
            }
        }

        /// <summary>
        /// Same pattern for Dimecres: only a tap on a selected item navigates.
        /// </summary>
        private void lbDimecres_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (!(lbDimecres.SelectedIndex == -1))
            {
                Activitat a = lbDimecres.SelectedItem as Activitat;
                NavigationService.Navigate(new Uri("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + a.Id, UriKind.Relative));
            }
        }

        /// <summary>
        /// Same pattern for Dijous.
        /// </summary>
        private void lbDijous_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (!(lbDijous.SelectedIndex == -1))
            {
                Activitat a = lbDijous.SelectedItem as Activitat;
                NavigationService.Navigate(new Uri("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + a.Id, UriKind.Relative));
            }
        }

        /// <summary>
        /// Same pattern for Divendres.
        /// </summary>
        private void lbDivendres_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (!(lbDivendres.SelectedIndex == -1))
            {
                Activitat a = lbDivendres.SelectedItem as Activitat;
                NavigationService.Navigate(new Uri("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + a.Id, UriKind.Relative));
            }
        }

        /// <summary>
        /// Same pattern for Dissabte.
        /// </summary>
        private void lbDissabte_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (!(lbDissabte.SelectedIndex == -1))
            {
                Activitat a = lbDissabte.SelectedItem as Activitat;
                NavigationService.Navigate(new Uri("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + a.Id, UriKind.Relative));
            }
        }

        /// <summary>
        /// Same pattern for Diumenge, the last day list.
        /// </summary>
        private void lbDiumenge_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (!(lbDiumenge.SelectedIndex == -1))
            {
                Activitat a = lbDiumenge.SelectedItem as Activitat;
                NavigationService.Navigate(new Uri("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + a.Id, UriKind.Relative));
            }
        }



    }
}
