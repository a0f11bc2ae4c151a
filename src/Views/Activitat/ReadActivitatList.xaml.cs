/*
 * Lists all activities by name and moves to the add, detail, menu and calendar pages. The list is
 * read again on every Loaded. Tapping a row opens its detail page by id, and a row's calendar
 * button passes a one-item activity list through NavigationExtensions. Search text filters by
 * name, level name or hour, ignoring case.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DraviTor.Model;
using DraviTor.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;

namespace DraviTor.Views.Activitat
{
    public partial class ReadActivitatList : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        ObservableCollection<Model.Activitat> DB_ActivitatsList = new ObservableCollection<Model.Activitat>();
        ReadAllActivitatsList dbactivitats = new ReadAllActivitatsList();

        // Constructor
        public ReadActivitatList()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(ReadActivitatList_Loaded);
        }

        private void ReadActivitatList_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the records again on each load, so an activity inserted elsewhere shows up
            // when the user returns.
            DB_ActivitatsList = dbactivitats.GetAllActivitats();
            this.listBoxobj.ItemsSource = DB_ActivitatsList.OrderBy(i => i.Nom).ToList();
        }

        // Boto Add
        private void btnAddActivitat_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/Activitat/AddActivitat.xaml", UriKind.Relative));
        }

        // Selecciona element
        private void listBoxobj_Tap(object sender, GestureEventArgs e)
        {
            // A tap with no row selected does nothing.
            if (this.listBoxobj.SelectedIndex != -1)
            {
                Model.Activitat seleccio = this.listBoxobj.SelectedItem as Model.Activitat;
                this.NavigationService.Navigate(new Uri("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + seleccio.Id, UriKind.Relative));
            }
        }

        // Boto Menu
        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        // Boto Calendari
        private void btnCalendar_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the activity bound to its own row.
            Model.Activitat item = (sender as Button).DataContext as Model.Activitat;
            Model.NavigationExtensions.Navigate(this.NavigationService, new Uri("/Views/Calendari/ReadCalendari.xaml?activitats=1", UriKind.Relative).ToString(), new List<Model.Activitat>(new[] { item }));
        }

        private void FilterString_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Filters the full list in stored order, not sorted by name; empty search text matches
            // every activity.
            this.listBoxobj.ItemsSource = DB_ActivitatsList.Where(w => w.Nom.ToUpper().Contains(SearchTextBox.Text.ToUpper()) || 
                w.Nivell.Nom.ToUpper().Contains(SearchTextBox.Text.ToUpper()) ||
                w.Hora.ToUpper().Contains(SearchTextBox.Text.ToUpper()));
        }
    }
}
