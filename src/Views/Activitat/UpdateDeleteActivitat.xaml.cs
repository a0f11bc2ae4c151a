/*
 * Edits or deletes one stored activity. On Loaded, the page fills the level and payment-plan
 * pickers from their readers and the month and weekday lists with fixed names. It then fills the
 * form with either the activity read from the database by the SelectedActivitatID in the query
 * string, or, when the query string has activitat=1, the activity passed as the last navigation
 * data. All handlers share currentActivitat: the three selection buttons copy the unvalidated form
 * into it and pass it with activitat=1 to a selection page. Update validates the form, sets the
 * price total, saves and opens the list page; delete asks for confirmation first. Months and days
 * are stored as the picker strings joined by ';'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using System.Collections.ObjectModel;
using DraviTor.ViewModel;
using DraviTor.Model;

namespace DraviTor.Views.Activitat
{
    public partial class UpdateDeleteActivitat : PhoneApplicationPage
    {
        /// <summary>
        /// Zero means no activity has been read from the database on this page instance yet. Loaded
        /// reads only while it is zero, so a query-string id of 0 leaves it at zero and the read
        /// runs again on the next Loaded.
        /// </summary>
        int Selected_ActivitatId = 0;
        /// <summary>
        /// Replaced by the reader's result on the first Loaded. An empty count is taken to mean
        /// "not yet filled", so an empty table is read again on each Loaded.
        /// </summary>
        ObservableCollection<Nivell> DB_NivellsList = new ObservableCollection<Nivell>();
        ObservableCollection<FormaPagament> DB_PagamentsList = new ObservableCollection<FormaPagament>();

        /// <summary>
        /// Month and weekday names used as the multi-select items. Stored Mes and Dia values are
        /// matched against them by string, so the text saved by the update handler must use these
        /// same names.
        /// </summary>
        List<string> listMesos = new List<string>();
        List<string> listDies = new List<string>();

        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();
        /// <summary>
        /// Working copy of the activity that every handler reads and writes: Loaded fills it, the
        /// selection buttons and txtHora_ValueChanged edit it, update saves it, and delete uses its
        /// Id.
        /// </summary>
        Model.Activitat currentActivitat = new Model.Activitat();

        public UpdateDeleteActivitat()
        {
            InitializeComponent();
            this.Loaded += UpdateDeleteActivitat_Loaded;
        }

        private void UpdateDeleteActivitat_Loaded(object sender, RoutedEventArgs e)
        {
            // The pickers are filled once per page instance, so a later Loaded keeps the level
            // and payment plan chosen.
            if (DB_NivellsList.Count == 0)
            {
                ReadAllNivellsList readNivell = new ReadAllNivellsList();
                DB_NivellsList = readNivell.GetAllNivells();
                // The picker is bound to an Id-sorted copy, so every SelectedIndex lookup below
                // must sort by Id the same way to get the matching row.
                lbNivell.ItemsSource = DB_NivellsList.OrderBy(i => i.Id).ToList();
            }

            if (DB_PagamentsList.Count == 0)
            {
                ReadAllFormaPagamentsList readFormaPagament = new ReadAllFormaPagamentsList();
                DB_PagamentsList = readFormaPagament.GetAllFormaPagaments();
                lbFormaPagament.ItemsSource = DB_PagamentsList.OrderBy(i => i.Id).ToList();
            }
                        
            if (listMesos.Count == 0)
            {
                listMesos.Add("Gener");
                listMesos.Add("Febrer");
                listMesos.Add("Març");
                listMesos.Add("Abril");
                listMesos.Add("Maig");
                listMesos.Add("Juny");
                listMesos.Add("Juliol");
                listMesos.Add("Agost");
                listMesos.Add("Septembre");
                listMesos.Add("Octubre");
                listMesos.Add("Novembre");
                listMesos.Add("Desembre");
            }
            // The list is bound again on every Loaded, but it is only filled when empty, so the
            // twelve names are never duplicated.
            llMes.ItemsSource = listMesos;

            if (listDies.Count == 0)
            {
                listDies.Add("Dilluns");
                listDies.Add("Dimarts");
                listDies.Add("Dimecres");
                listDies.Add("Dijous");
                listDies.Add("Divendres");
                listDies.Add("Dissabte");
                listDies.Add("Diumenge");
            }

            llDia.ItemsSource = listDies;

            // The activity is read on the first Loaded only, so a later Loaded keeps the edits
            // made on the page.
            if (this.NavigationContext.QueryString.ContainsKey("SelectedActivitatID") && Selected_ActivitatId == 0)
            {
                // int.Parse throws if the id in the query string is not a whole number.
                Selected_ActivitatId = int.Parse(this.NavigationContext.QueryString["SelectedActivitatID"]);
                currentActivitat = Db_Helper.ReadActivitat(Selected_ActivitatId);

                txtNom.Text = currentActivitat.Nom;
                // Selects the row of the id-sorted picker list that holds the level's id. An id
                // that is not in the list gives -1, which leaves the picker empty.
                lbNivell.SelectedIndex = DB_NivellsList.OrderBy(i => i.Id).ToList().FindIndex(i => i.Id == currentActivitat.NivellId);
                txtPreu.Text = currentActivitat.Preu.ToString();
                // The same lookup as the level picker, by the payment plan's id.
                lbFormaPagament.SelectedIndex = DB_PagamentsList.OrderBy(i => i.Id).ToList().FindIndex(i => i.Id == currentActivitat.FormaPagamentId);

                // For example, a Mes of "Gener;Març" gives ["Gener", "Març"], and each name is
                // selected in the month list. Empty pieces are skipped, so an empty Mes selects
                // nothing.
                string[] mesos = currentActivitat.Mes.Split(';');

                foreach (var mes in mesos)
                {
                    if (!string.IsNullOrEmpty(mes))
                        llMes.SelectedItems.Add(mes);
                }

                string[] days = currentActivitat.Dia.Split(';');

                foreach (var day in days)
                {
                    if (!string.IsNullOrEmpty(day))
                        llDia.SelectedItems.Add(day);
                }

                // A time the picker already holds wins and is copied back into the activity
                // instead of the stored one.
                if (string.IsNullOrEmpty(txtHora.ValueString))
                    txtHora.Value = DateTime.Parse(currentActivitat.Hora);
                else
                    currentActivitat.Hora = txtHora.ValueString;

                // The room, teacher and student lists are shown sorted by Nom.
                lbAules.ItemsSource = currentActivitat.Aulas.OrderBy(i => i.Nom).ToList();
                lbProfessors.ItemsSource = currentActivitat.Professors.OrderBy(i => i.Nom).ToList();
                lbAlumnes.ItemsSource = currentActivitat.Alumnes.OrderBy(i => i.Nom).ToList();

            }
            else
            {
                // Runs when the query string has no SelectedActivitatID or an activity was already
                // read on this instance. Only an activitat value of "1" is handled; any other
                // value leaves the form as it is.
                if (this.NavigationContext.QueryString.ContainsKey("activitat"))
                {
                    switch (this.NavigationContext.QueryString["activitat"])
                    {
                        case "1":
                            object data = NavigationService.GetLastNavigationData();
                            if (data != null)
                            {
                                // A direct cast, so navigation data that is not a Model.Activitat
                                // throws InvalidCastException here.
                                currentActivitat = (Model.Activitat)data;
                                if (currentActivitat != null)
                                {
                                    txtNom.Text = currentActivitat.Nom;
                                    lbNivell.SelectedIndex = DB_NivellsList.OrderBy(i => i.Id).ToList().FindIndex(i => i.Id == currentActivitat.NivellId);
                                    txtPreu.Text = currentActivitat.Preu.ToString();
                                    lbFormaPagament.SelectedIndex = DB_PagamentsList.OrderBy(i => i.Id).ToList().FindIndex(i => i.Id == currentActivitat.FormaPagamentId);

                                    // Names are added to the current selection, so months already
                                    // selected stay selected.
                                    string[] mesos = currentActivitat.Mes.Split(';');

                                    foreach (var mes in mesos)
                                    {
                                        if (!string.IsNullOrEmpty(mes))
                                            llMes.SelectedItems.Add(mes);
                                    }

                                    string[] days = currentActivitat.Dia.Split(';');

                                    foreach (var day in days)
                                    {
                                        if (!string.IsNullOrEmpty(day))
                                            llDia.SelectedItems.Add(day);
                                    }

                                    // Unlike the database branch, an empty Hora leaves the time
                                    // picker unchanged instead of failing in DateTime.Parse.
                                    if (!string.IsNullOrEmpty(currentActivitat.Hora))
                                        txtHora.Value = DateTime.Parse(currentActivitat.Hora);

                                    // Each list is bound only when the passed activity holds it,
                                    // so a null list leaves that list box with its previous
                                    // source.
                                    if (currentActivitat.Aulas != null)
                                        lbAules.ItemsSource = currentActivitat.Aulas.OrderBy(i => i.Nom).ToList();

                                    if (currentActivitat.Professors != null)
                                        lbProfessors.ItemsSource = currentActivitat.Professors.OrderBy(i => i.Nom).ToList();

                                    if(currentActivitat.Alumnes != null)
                                        lbAlumnes.ItemsSource = currentActivitat.Alumnes.OrderBy(i => i.Nom).ToList();
                                }
                            }
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Builds the month and day strings first, then runs the checks in a fixed order. The first
        /// failing check shows its message and nothing is saved.
        /// </summary>
        private void btnUpdateActivitat_Click(object sender, RoutedEventArgs e)
        {
            decimal preuResult;
            FormaPagament pgtSelected = lbFormaPagament.SelectedItem as FormaPagament;
            string mesos = string.Empty;

            // Joins the selected months with ';' between items and no trailing separator. For
            // example, Gener then Març gives "Gener;Març", which Loaded can split back into the
            // same names.
            for (int i = 0; i < llMes.SelectedItems.Count; i++)
            {
                mesos += llMes.SelectedItems[i].ToString();

                if (i != llMes.SelectedItems.Count - 1)
                    mesos += ";";
            }

            string dies = string.Empty;

            for (int i = 0; i < llDia.SelectedItems.Count; i++)
            {
                dies += llDia.SelectedItems[i].ToString();

                if (i != llDia.SelectedItems.Count - 1)
                    dies += ";";
            }

            if (string.IsNullOrEmpty(txtNom.Text))
            {
                MessageBox.Show("El nom és obligatori!");
            }
            else if (lbNivell.SelectedIndex == -1)
            {
                MessageBox.Show("El nivell és obligatori!");
            }
            else if (string.IsNullOrEmpty(txtPreu.Text))
            {
                MessageBox.Show("El preu és obligatori!");
            }
            else if (!decimal.TryParse(txtPreu.Text, out preuResult))
            {
                MessageBox.Show("El preu ha de ser un número!");
            }
            else if (lbFormaPagament.SelectedIndex == -1 || pgtSelected == null)
            {
                MessageBox.Show("La forma de pagament és obligatoria!");
            }
            else if (string.IsNullOrEmpty(mesos))
            {
                MessageBox.Show("El mes és obligatori!");
            }
            else if (string.IsNullOrEmpty(dies))
            {
                MessageBox.Show("El dia és obligatori!");
            }
            else if (string.IsNullOrEmpty(txtHora.ValueString))
            {
                MessageBox.Show("la hora és obligatoria!");
            }
            else if (pgtSelected.NumMesos > llMes.SelectedItems.Count)
            {
                MessageBox.Show("Els números de mesos seleccionats han de ser igual o superiors a la forma de pagament!");
            }
            else
            {
                currentActivitat.Nom = txtNom.Text;

                Nivell selectedNivell = lbNivell.SelectedItem as Nivell;

                // selectedNivell comes from an as-cast. The check above only tests SelectedIndex,
                // so a row that is not a Nivell would throw on .Id.
                currentActivitat.NivellId = selectedNivell.Id;
                currentActivitat.Nivell = selectedNivell;
                currentActivitat.Preu = preuResult;
                currentActivitat.FormaPagamentId = pgtSelected.Id;
                currentActivitat.FormaPagament = pgtSelected;
                currentActivitat.Mes = mesos;
                currentActivitat.Dia = dies;
                currentActivitat.Hora = txtHora.ValueString;
                // The total is the entered price times the plan's month count, not the number of
                // selected months. For example, 25.50 with NumMesos 3 gives 76.50 even when five
                // months are selected.
                currentActivitat.PreuTotal = preuResult * currentActivitat.FormaPagament.NumMesos;

                // Saves before navigating, so the list page is opened only after UpdateActivitat
                // returns.
                Db_Helper.UpdateActivitat(currentActivitat);
                NavigationService.Navigate(new Uri("/Views/Activitat/ReadActivitatList.xaml", UriKind.Relative));
            }
        }

        private void btnDeleteActivitat_Click(object sender, RoutedEventArgs e)
        {
            // Only OK goes on. The delete uses currentActivitat.Id, whether the activity was read
            // from the database or passed as navigation data.
            MessageBoxResult result = MessageBox.Show("Estàs segur? Això eliminarà el registre", "Atenció!", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.Cancel)
                return;

            Db_Helper.DeleteActivitat(currentActivitat.Id);
            NavigationService.Navigate(new Uri("/Views/Activitat/ReadActivitatList.xaml", UriKind.Relative));
        }


        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Copies whatever is in the form into currentActivitat without validation, so entries
        /// survive the trip to the room selection page. Nothing is saved to the database here.
        /// </summary>
        private void btnSelAules_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            decimal preuResult;
            // A price that does not parse is stored as null instead of blocking navigation.
            decimal? Preu = decimal.TryParse(txtPreu.Text, out preuResult) ? (decimal?)preuResult : (decimal?)null;
            Nivell selectedNivell = lbNivell.SelectedItem as Nivell;
            FormaPagament pgtSelected = lbFormaPagament.SelectedItem as FormaPagament;

            currentActivitat.Nom = txtNom.Text;

            // When no level or plan is selected, the activity keeps the values it already had.
            if (selectedNivell != null)
            {
                currentActivitat.NivellId = selectedNivell.Id;
                currentActivitat.Nivell = selectedNivell;
            }

            currentActivitat.Preu = Preu;

            if (pgtSelected != null)
            {
                currentActivitat.FormaPagamentId = pgtSelected.Id;
                currentActivitat.FormaPagament = pgtSelected;
            }

            string mesos = string.Empty;

            for (int i = 0; i < llMes.SelectedItems.Count; i++)
            {
                mesos += llMes.SelectedItems[i].ToString();

                if (i != llMes.SelectedItems.Count - 1)
                    mesos += ";";
            }

            currentActivitat.Mes = mesos;

            string dies = string.Empty;

            for (int i = 0; i < llDia.SelectedItems.Count; i++)
            {
                dies += llDia.SelectedItems[i].ToString();

                if (i != llDia.SelectedItems.Count - 1)
                    dies += ";";
            }

            currentActivitat.Dia = dies;
            // Hora may be empty here. The Loaded branch for activitat=1 skips DateTime.Parse when
            // it is empty.
            currentActivitat.Hora = txtHora.ValueString;

            // The activitat=1 query value selects the Loaded branch that reads the activity from
            // the last navigation data. The activity object itself is passed as the navigation
            // data.
            NavigationService.Navigate(new Uri( "/Views/Activitat/SelectAulaActivitat.xaml?activitat=1", UriKind.Relative).ToString(), currentActivitat);
        }

        /// <summary>
        /// Same copy of the form into currentActivitat as the room button, including a null price
        /// when it does not parse, then opens the teacher selection page.
        /// </summary>
        private void btnSelProfessors_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            decimal preuResult;
            decimal? Preu = decimal.TryParse(txtPreu.Text, out preuResult) ? (decimal?)preuResult : (decimal?)null;
            Nivell selectedNivell = lbNivell.SelectedItem as Nivell;
            FormaPagament pgtSelected = lbFormaPagament.SelectedItem as FormaPagament;

            currentActivitat.Nom = txtNom.Text;

            if (selectedNivell != null)
            {
                currentActivitat.NivellId = selectedNivell.Id;
                currentActivitat.Nivell = selectedNivell;
            }

            currentActivitat.Preu = Preu;

            if (pgtSelected != null)
            {
                currentActivitat.FormaPagamentId = pgtSelected.Id;
                currentActivitat.FormaPagament = pgtSelected;
            }

            string mesos = string.Empty;

            for (int i = 0; i < llMes.SelectedItems.Count; i++)
            {
                mesos += llMes.SelectedItems[i].ToString();

                if (i != llMes.SelectedItems.Count - 1)
                    mesos += ";";
            }

            currentActivitat.Mes = mesos;

            string dies = string.Empty;

            for (int i = 0; i < llDia.SelectedItems.Count; i++)
            {
                dies += llDia.SelectedItems[i].ToString();

                if (i != llDia.SelectedItems.Count - 1)
                    dies += ";";
            }

            currentActivitat.Dia = dies;
            currentActivitat.Hora = txtHora.ValueString;

            // Passes the same shared activity with activitat=1 so the form can be filled again
            // from it.
            NavigationService.Navigate(new Uri( "/Views/Activitat/SelectProfessorActivitat.xaml?activitat=1", UriKind.Relative).ToString(), currentActivitat);
        }

        /// <summary>
        /// Same copy of the form into currentActivitat as the other selection buttons, then opens
        /// the student selection page.
        /// </summary>
        private void btnSelAlumnes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            decimal preuResult;
            decimal? Preu = decimal.TryParse(txtPreu.Text, out preuResult) ? (decimal?)preuResult : (decimal?)null;
            Nivell selectedNivell = lbNivell.SelectedItem as Nivell;
            FormaPagament pgtSelected = lbFormaPagament.SelectedItem as FormaPagament;

            currentActivitat.Nom = txtNom.Text;

            if (selectedNivell != null)
            {
                currentActivitat.NivellId = selectedNivell.Id;
                currentActivitat.Nivell = selectedNivell;
            }

            currentActivitat.Preu = Preu;

            if (pgtSelected != null)
            {
                currentActivitat.FormaPagamentId = pgtSelected.Id;
                currentActivitat.FormaPagament = pgtSelected;
            }

            string mesos = string.Empty;

            for (int i = 0; i < llMes.SelectedItems.Count; i++)
            {
                mesos += llMes.SelectedItems[i].ToString();

                if (i != llMes.SelectedItems.Count - 1)
                    mesos += ";";
            }

            currentActivitat.Mes = mesos;

            string dies = string.Empty;

            for (int i = 0; i < llDia.SelectedItems.Count; i++)
            {
                dies += llDia.SelectedItems[i].ToString();

                if (i != llDia.SelectedItems.Count - 1)
                    dies += ";";
            }

            currentActivitat.Dia = dies;
            currentActivitat.Hora = txtHora.ValueString;

            // The student selection page gets the activity with the form values copied above.
            NavigationService.Navigate(new Uri( "/Views/Activitat/SelectAlumneActivitat.xaml?activitat=1", UriKind.Relative).ToString(), currentActivitat);
        }


        /// <summary>
        /// Keeps currentActivitat.Hora equal to the picker text on every change, so the selection
        /// buttons and the update see the latest time. Nothing is copied while txtHora or
        /// currentActivitat is null.
        /// </summary>
        private void txtHora_ValueChanged(object sender, Microsoft.Phone.Controls.DateTimeValueChangedEventArgs e)
        {
            if (txtHora != null && currentActivitat != null)
            {
                currentActivitat.Hora = txtHora.ValueString;
            }
        }
    }
}
