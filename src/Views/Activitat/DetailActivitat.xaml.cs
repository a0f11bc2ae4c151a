using DraviTor.Model;
using DraviTor.ViewModel;
using Microsoft.Phone.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using SQLiteNetExtensions.Extensions;
using SQLite.Net;
using SQLite.Net.Attributes;
using DraviTor.Views;


namespace DraviTor.Views
{
    public partial class DetailActivitat : PhoneApplicationPage
    {
        /// <summary>
        /// Stays 0 until OnNavigatedTo parses the query string; the edit button passes this value
        /// on.
        /// </summary>
        private int Selected_ActivitatId = 0;
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();
        Model.Activitat currentActivitat = new Model.Activitat();

        // Llistes (per convertir el string en mesos, perquè la seva forma original estaria gravada en un camp únic separat per ";"
        private List<string> listMesos = new List<string>();
        private List<string> listDies = new List<string>();

        public DetailActivitat()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Carrega tots els detalls de la activitat seleccionada
        /// Guarda l'identificador d'aquesta activitat per posteriors modificacions, entre altres funcionalitats
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Throws if the SelectedActivitatID key is missing or not an integer, so every page
            // that navigates here must supply it.
            Selected_ActivitatId = Int32.Parse(NavigationContext.QueryString["SelectedActivitatID"]);

            // Guardem en una variable activitat la informació que ubiquem en la base de dades de l'identificador que ens passen
            currentActivitat = Db_Helper.ReadActivitat(Selected_ActivitatId);

            // Omplim la interfície amb la informació de la activitat
            txtNom.Text = currentActivitat.Nom;
            // Nivell and FormaPagament must have been loaded with the activity, or these lines
            // throw a null reference.
            txtNivell.Text = currentActivitat.Nivell.Nom;
            txtPreu.Text = currentActivitat.Preu.ToString();
            txtFormaPagament.Text = currentActivitat.FormaPagament.Descripcio;

            // Months are stored as one string separated by ';', so "Gener;Febrer;" splits into
            // "Gener", "Febrer" and an empty entry that the loop drops.
            string[] sep = currentActivitat.Mes.Split(';'); // Convertir el string en llista

            // The lists are fields, so they are emptied first; navigating back to this page does
            // not append the same months and days again.
            listMesos.Clear();
            listDies.Clear();
            foreach (string s in sep)
            {
                if (s != "")
                {
                    listMesos.Add(s);
                }
            }

            string[] sepDies = currentActivitat.Dia.Split(';'); // Convertir el string en llista

            foreach (string d in sepDies)
            {
                if (d != "")
                {
                    listDies.Add(d);
                }
            }

            // Si llista creada conté informació, plenem la interfície
            if (listMesos.Count > 0)
            {
                lbMes.ItemsSource = listMesos;
            }

            if (listDies.Count > 0)
            {
                lbDia.ItemsSource = listDies;
            }

            txtHora.Text = currentActivitat.Hora;

            lbAules.ItemsSource = currentActivitat.Aulas.OrderBy(i => i.Nom).ToList();

            lbProfessors.ItemsSource = currentActivitat.Professors.OrderBy(i => i.Nom).ToList();

            var alumnes = currentActivitat.Alumnes;
            // Payment state is not stored on the student but per student and activity, so it is
            // read for each one before binding.
            foreach (Model.Alumne a in alumnes)
            {
                a.HaPagat = Db_Helper.ReadHaPagat(a.Id, currentActivitat.Id);
            }

            // Sorted by name only for display; the paid flags set above travel with the same
            // objects.
            lbAlumnes.ItemsSource = currentActivitat.Alumnes.OrderBy(i => i.Nom).ToList();
        }

        /// <summary>
        /// Passem a la interface d'aquesta activitat amb l'identificador de la activitat que estem visualitzant
        /// Possiblitats de modificar qualsevol camp o eliminar la activitat seleccionada
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpdateDeleteActivitat_Click(object sender, RoutedEventArgs e)
        {
            // Navegació al xaml full dinàmic amb la variable de l'identificador de activitat seleccionat, passada per la url del xaml
            NavigationService.Navigate(new Uri("/Views/Activitat/UpdateDeleteActivitat.xaml?SelectedActivitatID=" + Selected_ActivitatId, UriKind.Relative));
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Handles the ToggleSwitch in each student row; its DataContext is the student it was bound
        /// to.
        /// </summary>
        private void tsHaPagat_Click(object sender, RoutedEventArgs e)
        {
            Model.Alumne selectedAlumne = (sender as ToggleSwitch).DataContext as Model.Alumne;
            // UpdateHaPagat gets only the two ids, with no new value, so the stored flag follows
            // whatever that method does rather than the switch's position.
            Db_Helper.UpdateHaPagat(selectedAlumne.Id, currentActivitat.Id);
        }
    }
}
