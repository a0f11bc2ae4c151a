/*
 * Settings page with a menu button and two buttons that each reset stored payment state through
 * the database helper, but only after the user confirms in an OK/Cancel message box. Each reset
 * handler shows its own warning and calls a different helper method.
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


namespace DraviTor.Views
{
    public partial class Configuration : PhoneApplicationPage
    {
        /// <summary>
        /// One helper instance per page serves both reset handlers.
        /// </summary>
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();
        public Configuration()
        {
            InitializeComponent();
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void btnReiniciarPagaments_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result;
            result = MessageBox.Show("Estàs segur? Això reiniciara tots els pagaments sense restricció", "Atenció!", MessageBoxButton.OKCancel);

            // Only Cancel skips the reset, and any other result such as OK runs it.
            if (result == MessageBoxResult.Cancel)
            {

            }
            else
            {
                Db_Helper.ResetActivitatAlumnePagament();
            }
        }

        private void btnReiniciarPagamentsWell_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result;
            result = MessageBox.Show("Estàs segur? Això reiniciara tots els pagaments sense tenir en compte que sigui dia 1", "Atenció!", MessageBoxButton.OKCancel);

            if (result == MessageBoxResult.Cancel)
            {

            }
            else
            {
                // This handler follows the same confirmation rule but calls the reset that goes by
                // payment form.
                Db_Helper.ResetActivitatAlumnePagamentByFormaPagament();
            }
        }

    }
}
