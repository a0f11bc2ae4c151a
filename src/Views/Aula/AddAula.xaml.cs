/*
 * Creates a new Aula from the name, address and town text boxes and saves it through
 * DatabaseHelperClass. The name is required, and it is checked with ExistsAulaNom before Insert so
 * that two aulas never share a name. On success the user goes to the aula list. On failure a
 * message box explains why nothing was saved and the page stays as it is.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Json;
using DraviTor.Model;
using DraviTor.ViewModel;

namespace DraviTor.Views.Aula
{
    public partial class AddAula : PhoneApplicationPage
    {
        // Constructor
        public AddAula()
        {
            InitializeComponent();
        }

        // Insert
        private void btnAddAula_Click(object sender, RoutedEventArgs e)
        {
            // A new helper is made on each click, and nothing from it is kept between clicks.
            DatabaseHelperClass Db_Helper = new DatabaseHelperClass();

            // Comprovem que el nom no te camps nuls
            if (!string.IsNullOrEmpty(txtNom.Text))
            {
                // Comprovem que el nom no existeixi ja en el registre de la bd
                if (!Db_Helper.ExistsAulaNom(new Model.Aula(txtNom.Text)))
                {
                    Db_Helper.Insert(new Model.Aula(txtNom.Text, txtDireccio.Text, txtPoblacio.Text, false, "Collapsed"));
                    // The page navigates only after Insert returns, so the list page's Loaded read
                    // already includes the new aula.
                    NavigationService.Navigate(new Uri("/Views/Aula/ReadAulaList.xaml", UriKind.Relative));
                }
                else
                {
                    MessageBox.Show("El nom ja està en ús!");
                }
            }
            else
            {
                MessageBox.Show("El nom és obligatori!");
            }
            
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
    }
}
