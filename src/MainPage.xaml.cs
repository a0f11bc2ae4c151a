/*
 * Main menu page: each button's Click handler asks the page's NavigationService to open one
 * section's page by a relative URI. The handlers keep no state, so the buttons can be pressed in
 * any order.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;

namespace DraviTor
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            // Loads the page's XAML, which creates the named buttons and connects their Click
            // events to the handlers below.
            InitializeComponent();
        }

        private void btnAules_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Aula/ReadAulaList.xaml", UriKind.Relative));
        }

        private void btnProfessors_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Professor/ReadProfessorList.xaml", UriKind.Relative));
        }

        private void btnAlumnes_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Alumne/ReadAlumneList.xaml", UriKind.Relative));
        }

        private void btnActivitats_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Activitat/ReadActivitatList.xaml", UriKind.Relative));
        }

        // Calendari de totes les activitats
        private void btnCalendari_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Calendari/ReadCalendari.xaml", UriKind.Relative));
        }

        private void btnEstadistiques_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Estadistiques/ReadEstadistiques.xaml", UriKind.Relative));
        }

        private void btnConfiguracio_Click(object sender, RoutedEventArgs e)
        {
            // Configuration and Share sit directly under /Views, while every other section has its
            // own folder there.
            NavigationService.Navigate(new Uri("/Views/Configuration.xaml", UriKind.Relative));
        }

        private void btnCompartir_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Share.xaml", UriKind.Relative));
        }
    }
}
