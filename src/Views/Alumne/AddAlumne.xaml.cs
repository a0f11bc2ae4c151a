/*
 * Collects a new student's name, surname, email and phone, validates them, inserts the record and
 * returns to the student list. The same Alumne in newalumne survives a round trip to the activity
 * selection page. The select button copies the typed fields into it and passes it as navigation
 * data. When the page is opened with alumne=1, the Loaded handler takes that object back and
 * refills the form and the activity list from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using System.Text.RegularExpressions;
using DraviTor.Model;


namespace DraviTor.Views.Alumne
{
    public partial class AddAlumne : PhoneApplicationPage
    {
        /// <summary>
        /// Holds the student being built; the Loaded handler may replace it with the object that
        /// came back through navigation, and it then carries that object's Activitats list.
        /// </summary>
        Model.Alumne newalumne = new Model.Alumne();

        public AddAlumne()
        {
            InitializeComponent();

            this.Loaded += ReadActivitatsList_Loaded;

        }

        private bool IsValidEmail(string emailAddress)
        {
            Regex isEmailRegex = new Regex(@"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
            return isEmailRegex.IsMatch(emailAddress);
        }

        private void ReadActivitatsList_Loaded(object sender, RoutedEventArgs e)
        {
            // A fresh student gets an empty activity list instead of null.
            if (newalumne.Activitats == null)
            {
                newalumne.Activitats = new List<Model.Activitat>();
            }

            if (NavigationContext.QueryString.ContainsKey("alumne"))
            {
                switch (NavigationContext.QueryString["alumne"])
                {
                    case "1":
                        var o = NavigationService.GetLastNavigationData();
                        if (o != null)
                        {
                            newalumne = ((Model.Alumne)o);

                            if (newalumne != null)
                            {
                                this.txtNom.Text = newalumne.Nom;
                                this.txtCognoms.Text = newalumne.Cognoms;
                                this.txtEmail.Text = newalumne.Email;
                                // A null Telefon prints as an empty string, which leaves the box
                                // blank.
                                this.txtTelefon.Text = newalumne.Telefon.ToString();

                                if (newalumne.Activitats != null)
                                {
                                    // Binds a sorted copy, so the order of newalumne.Activitats
                                    // itself is unchanged.
                                    this.lbActivitats.ItemsSource = newalumne.Activitats.OrderBy(i => i.Nom).ToList();
                                    
                                }
                            }
                        }
                        break;

                }

            }

        }

        

        private void btnAddAlumne_Click(object sender, RoutedEventArgs e)
        {
            long n;
            ViewModel.DatabaseHelperClass Db_Helper = new ViewModel.DatabaseHelperClass();

            // Checks run in order and stop at the first failure: the name is required, and email
            // and phone are checked only when something was typed.
            if (string.IsNullOrEmpty(txtNom.Text))
            {
                MessageBox.Show("El nom és obligatori!");
            }
            else if (!string.IsNullOrEmpty(txtEmail.Text) && !IsValidEmail(txtEmail.Text))
            {
                MessageBox.Show("Siusplau introdueix un email amb format vàlid!");
            }
            else if (!string.IsNullOrEmpty(txtTelefon.Text) && !long.TryParse(txtTelefon.Text, out n))
            {
                MessageBox.Show("El telèfon no pot contenir caracters!");
            }

            else
            {
                
                newalumne.Nom = this.txtNom.Text;
                newalumne.Cognoms = this.txtCognoms.Text;
                newalumne.Email = this.txtEmail.Text;
                // An empty phone is stored as null; any non-empty text has already parsed above,
                // so "600123456" is stored as that number.
                newalumne.Telefon = (long.TryParse(this.txtTelefon.Text, out n)) ? (long?)n : null;
                // Nothing is inserted unless all three checks passed.
                Db_Helper.Insert(newalumne);
                NavigationService.Navigate(new Uri("/Views/Alumne/ReadAlumneList.xaml", UriKind.Relative));

            }
        
        }//fi btnAddAlumne_Click

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void btnSelActivitats_Click(object sender, RoutedEventArgs e)
        {
            long n;

            newalumne.Nom = this.txtNom.Text;
            newalumne.Cognoms = this.txtCognoms.Text;
            newalumne.Email = this.txtEmail.Text;
            // The phone is not validated here: text that does not parse becomes null without a
            // message, and it shows empty if the form is refilled from this object.
            newalumne.Telefon = (long.TryParse(this.txtTelefon.Text, out n)) ? (long?)n : null;

            // Passes the whole object, with its Activitats, as navigation data; the query alumne=1
            // matches the key the Loaded handler checks.
            NavigationService.Navigate(new Uri("/Views/Alumne/SelectActivitatAlumne.xaml?alumne=1", UriKind.Relative).ToString(), newalumne);

        }
    }
}
