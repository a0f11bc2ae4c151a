/*
 * Page that opens fixed profile pages on Facebook, Twitter and Instagram in the phone's web
 * browser, and has a button back to the main menu. Each handler creates a new browser task, gives
 * it an absolute address and shows it, so no state is kept between taps.
 */
using DraviTor.Model;
using DraviTor.ViewModel;
using Microsoft.Phone.Tasks;
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using SQLiteNetExtensions.Extensions;
using SQLite.Net;
using SQLite.Net.Attributes;
using DraviTor.Views;

namespace DraviTor.Views{
    public partial class Share : PhoneApplicationPage
    {
        public Share()
        {
            InitializeComponent();
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void btnFacebook_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            // The address is absolute because it leaves the app, unlike the relative page paths
            // given to NavigationService elsewhere.
            wbt.Uri = new Uri("https://www.facebook.com/ExampleDanceSchool/", UriKind.Absolute);
            wbt.Show();
        }

        private void btnTwitter_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("https://twitter.com/ExampleDanceSchool", UriKind.Absolute);
            wbt.Show();
        }

        private void btnInstagram_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.Uri = new Uri("https://www.instagram.com/exampledanceschool/", UriKind.Absolute);
            wbt.Show();
        }

    }
}
