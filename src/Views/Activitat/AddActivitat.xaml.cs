/*
 * Lets the user build a new activity (name, level, price, payment plan, months, days, hour, and
 * linked rooms, teachers and students) and save it. All state lives in the newactivitat field. The
 * Loaded handler fills the pickers, and when the query string says activitat=1 it refills the form
 * from the activity handed back through NavigationExtensions. Each selection button first copies
 * the current form into newactivitat without validation and passes it on with activitat=1. The add
 * button validates every field, computes the total price and inserts the record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using DraviTor.Model;
using DraviTor.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace DraviTor.Views.Activitat
{
    public partial class AddActivitat : PhoneApplicationPage
    {
        /// <summary>
        /// Levels read from the database; Loaded reads them only while this collection is still
        /// empty, so once per page instance.
        /// </summary>
        ObservableCollection<Nivell> DB_NivellsList = new ObservableCollection<Nivell>();
        ObservableCollection<FormaPagament> DB_PagamentsList = new ObservableCollection<FormaPagament>();
        /// <summary>
        /// The activity being edited, shared by every handler: the navigation data replaces it on
        /// load, the selection buttons send it on and the add button inserts it.
        /// </summary>
        Model.Activitat newactivitat = new Model.Activitat();

        /// <summary>
        /// Month and day names for the two multi-select lists; this exact text is what ends up in
        /// Mes and Dia and is matched again when the form is refilled.
        /// </summary>
        List<string> listMesos = new List<string>();
        List<string> listDies = new List<string>();

        // Constructor
        public AddActivitat()
        {
            InitializeComponent();
            // One choice per picker, so SelectedItem is the single chosen level or payment plan,
            // or null when nothing is picked.
            this.lbNivell.SelectionMode = SelectionMode.Single;
            this.lbFormaPagament.SelectionMode = SelectionMode.Single;

            this.Loaded += new RoutedEventHandler(ReadActivitatsList_Loaded);
        }

        /// <summary>
        /// Runs on every Loaded of the page instance, so each filling step is guarded against
        /// repeating work or duplicating entries.
        /// </summary>
        private void ReadActivitatsList_Loaded(object sender, RoutedEventArgs e)
        {

            // The Count check keeps a second Loaded from appending the twelve months again.
            if (listMesos.Count == 0)
            {
                this.listMesos.Add("Gener");
                this.listMesos.Add("Febrer");
                this.listMesos.Add("Març");
                this.listMesos.Add("Abril");
                this.listMesos.Add("Maig");
                this.listMesos.Add("Juny");
                this.listMesos.Add("Juliol");
                this.listMesos.Add("Agost");
                this.listMesos.Add("Septembre");
                this.listMesos.Add("Octubre");
                this.listMesos.Add("Novembre");
                this.listMesos.Add("Desembre");
            }
            // Reassigned on each load, but always to the same list instance.
            this.llMes.ItemsSource = this.listMesos;


            if (listDies.Count == 0)
            {
                this.listDies.Add("Dilluns");
                this.listDies.Add("Dimarts");
                this.listDies.Add("Dimecres");
                this.listDies.Add("Dijous");
                this.listDies.Add("Divendres");
                this.listDies.Add("Dissabte");
                this.listDies.Add("Diumenge");
            }
            this.llDia.ItemsSource = this.listDies;

            ReadAllNivellsList readnivell = new ReadAllNivellsList();
            ReadAllFormaPagamentsList readpagaments = new ReadAllFormaPagamentsList();

            // ItemsSource is set only when the list is first read; both pickers are sorted by Id,
            // and the refill below relies on that same order to turn a stored id into a row index.
            if (DB_NivellsList.Count == 0)
            {
                DB_NivellsList = readnivell.GetAllNivells();
                this.lbNivell.ItemsSource = DB_NivellsList.OrderBy(i => i.Id).ToList();
            }

            if (DB_PagamentsList.Count == 0)
            {
                DB_PagamentsList = readpagaments.GetAllFormaPagaments();
                this.lbFormaPagament.ItemsSource = DB_PagamentsList.OrderBy(i => i.Id).ToList();
            }

            // Gives the activity empty room, teacher and student lists, so they exist before it is
            // passed on or saved.
            if (newactivitat.Aulas == null)
            {
                newactivitat.Aulas = new List<Model.Aula>();
            }

            if (newactivitat.Professors == null)
            {
                newactivitat.Professors = new List<Model.Professor>();
            }

            if (newactivitat.Alumnes == null)
            {
                newactivitat.Alumnes = new List<Model.Alumne>();
            }

            // Only activitat=1 triggers a refill; any other value, or no key at all, leaves the
            // blank form.
            if (NavigationContext.QueryString.ContainsKey("activitat"))
            {
                switch (NavigationContext.QueryString["activitat"])
                {

                    case "1":

                        // The last navigation data is cast to an activity and replaces
                        // newactivitat, so the values entered before leaving the page are restored
                        // along with any rooms, teachers or students chosen since.
                        object navigationData = NavigationExtensions.GetLastNavigationData(this.NavigationService);

                        if (navigationData != null)
                        {
                            newactivitat = (Model.Activitat)navigationData;

                            if (newactivitat != null)
                            {

                                this.txtNom.Text = newactivitat.Nom;
                                // Selects the row of the id-sorted list that holds the level's
                                // id; an id that is not in the list leaves the picker empty.
                                this.lbNivell.SelectedIndex = DB_NivellsList.OrderBy(i => i.Id).ToList().FindIndex(i => i.Id == newactivitat.NivellId);
                                this.txtPreu.Text = newactivitat.Preu.ToString();
                                // The same lookup as the level picker, by the payment plan's id.
                                this.lbFormaPagament.SelectedIndex = DB_PagamentsList.OrderBy(i => i.Id).ToList().FindIndex(i => i.Id == newactivitat.FormaPagamentId);

                                // Mes holds month names joined by ';', so "Gener;Març" selects
                                // Gener and Març; empty pieces are skipped, so an empty string
                                // selects nothing.
                                var strList = newactivitat.Mes.Split(';');
                                foreach (string str in strList)
                                {
                                    if (!string.IsNullOrEmpty(str))
                                    {
                                        // Adds the string itself, which marks the matching entry
                                        // of listMesos as selected because both hold the same
                                        // month names.
                                        this.llMes.SelectedItems.Add(str);
                                    }
                                }

                                var strListDia = newactivitat.Dia.Split(';');
                                foreach (string str in strListDia)
                                {
                                    if (!string.IsNullOrEmpty(str))
                                    {
                                        this.llDia.SelectedItems.Add(str);
                                    }
                                }

                                // Hora holds the picker's ValueString as it was last copied; it is
                                // parsed back into the time picker, and an empty value leaves the
                                // picker unchanged.
                                if (!String.IsNullOrEmpty(newactivitat.Hora))
                                {
                                    txtHora.Value = DateTime.Parse(newactivitat.Hora);
                                }

                                if (newactivitat.Aulas != null)
                                {
                                    // ToList hands the view a copy sorted by name; the activity's
                                    // own list keeps its order.
                                    this.lbAules.ItemsSource = newactivitat.Aulas.OrderBy(i => i.Nom).ToList();
                                }

                                if (newactivitat.Professors != null)
                                {
                                    this.lbProfessors.ItemsSource = newactivitat.Professors.OrderBy(i => i.Nom).ToList();
                                }

                                if (newactivitat.Alumnes != null)
                                {
                                    this.lbAlumnes.ItemsSource = newactivitat.Alumnes.OrderBy(i => i.Nom).ToList();
                                }
                            }
                        }
                        break;
                }
            }
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        // Boto Add
        private void btnAddActivitat_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in a fixed order and only the first failing one shows a message; nothing
            // is written to newactivitat or the database until every check passes.
            DatabaseHelperClass db = new DatabaseHelperClass();

            decimal preu;

            Utils util = new Utils();

            FormaPagament fpagament = this.lbFormaPagament.SelectedItem as FormaPagament;

            // The helper's result is stored as Mes and Dia, and here it is only tested for
            // emptiness.
            string mesosselected = util.GetSelectedItemsAndTransformToStringSeparateBySemicolon(llMes);
            string diesselected = util.GetSelectedItemsAndTransformToStringSeparateBySemicolon(llDia);

            if (String.IsNullOrEmpty(this.txtNom.Text))
            {
                MessageBox.Show("El nom és obligatori!");
            }
            else if (this.lbNivell.SelectedIndex == -1)
            {
                MessageBox.Show("El nivell és obligatori!");
            }
            else if (String.IsNullOrEmpty(this.txtPreu.Text))
            {
                MessageBox.Show("El preu és obligatori!");
            }
            else if (!decimal.TryParse(this.txtPreu.Text, out preu))
            {
                MessageBox.Show("El preu ha de ser un número!");
            }
            else if (this.lbFormaPagament.SelectedIndex == -1)
            {
                MessageBox.Show("La forma de pagament és obligatoria!");
            }
            else if (String.IsNullOrEmpty(mesosselected))
            {
                MessageBox.Show("El mes és obligatori!");
            }
            else if (String.IsNullOrEmpty(diesselected))
            {
                MessageBox.Show("El dia és obligatori!");
            }
            else if (String.IsNullOrEmpty(this.txtHora.ValueString))
            {
                MessageBox.Show("L'hora és obligatoria!");
            }
            else if (fpagament.NumMesos > this.llMes.SelectedItems.Count)
            {
                MessageBox.Show("Els números de mesos seleccionats han de ser igual o superiors a la forma de pagament!");
            }
            else
            {
                Nivell nivellselected = this.lbNivell.SelectedItem as Nivell;

                this.newactivitat.Nom = this.txtNom.Text;
                this.newactivitat.NivellId = nivellselected.Id;
                this.newactivitat.Nivell = nivellselected;
                this.newactivitat.Preu = preu;
                this.newactivitat.FormaPagamentId = fpagament.Id;
                this.newactivitat.FormaPagament = fpagament;

                this.newactivitat.Mes = mesosselected;
                this.newactivitat.Dia = diesselected;
                this.newactivitat.Hora = this.txtHora.ValueString;

                // The total is the per-month price times the plan's months, e.g. 25 × 3 = 75.
                newactivitat.PreuTotal = preu * newactivitat.FormaPagament.NumMesos;

                db.Insert(newactivitat);

                // After the insert the user lands on the activity list, which reads the records
                // again when it loads.
                this.NavigationService.Navigate(new Uri("/Views/Activitat/ReadActivitatList.xaml", UriKind.Relative));
            }
        }

        /// <summary>
        /// Copies whatever the form holds into newactivitat without validating it, then sends it to
        /// the room selection page with activitat=1.
        /// </summary>
        private void btnSelAules_Click(object sender, RoutedEventArgs e)
        {
            decimal preu;

            decimal? preuResult;

            // An empty or unparsable price is stored as null rather than rejected; the add button
            // does the real check.
            if (!decimal.TryParse(this.txtPreu.Text, out preu))
            {
                preuResult = null;
            }
            else
            {
                preuResult = preu;
            }

            Nivell nivell = this.lbNivell.SelectedItem as Nivell;
            FormaPagament formapagament = this.lbFormaPagament.SelectedItem as FormaPagament;

            this.newactivitat.Nom = this.txtNom.Text;
            
            // With no level picked, a level already on the activity is kept rather than cleared.
            if (nivell != null)
            {
                this.newactivitat.NivellId = nivell.Id;
                this.newactivitat.Nivell = nivell;
            }

            this.newactivitat.Preu = preuResult;

            if (formapagament != null)
            {
                this.newactivitat.FormaPagamentId = formapagament.Id;
                this.newactivitat.FormaPagament = formapagament;
            }
            
            var mesosselected = string.Empty;

            // Joins the selected months with ';' and no trailing separator, e.g. Gener and Abril
            // give "Gener;Abril", the same format the Loaded handler splits.
            for (var i = 0; i < this.llMes.SelectedItems.Count; i++)
            {
                mesosselected += this.llMes.SelectedItems[i].ToString();
                if (i != this.llMes.SelectedItems.Count - 1)
                {
                    mesosselected += ";";
                }
            }

            this.newactivitat.Mes = mesosselected;

            var diesselected = string.Empty;

            for (var i = 0; i < this.llDia.SelectedItems.Count; i++)
            {
                diesselected += this.llDia.SelectedItems[i].ToString();
                if (i != this.llDia.SelectedItems.Count - 1)
                {
                    diesselected += ";";
                }
            }

            this.newactivitat.Dia = diesselected;

            // The hour is copied as the picker's display string, the form the Loaded handler
            // parses back.
            this.newactivitat.Hora = this.txtHora.ValueString;

            // Modifica seleccio
            NavigationExtensions.Navigate(this.NavigationService, new Uri("/Views/Activitat/SelectAulaActivitat.xaml?activitat=1", UriKind.Relative).ToString(), newactivitat);
        
        }



        /// <summary>
        /// Same snapshot of the form as the room button, but the activity is sent to the teacher
        /// selection page.
        /// </summary>
        private void btnSelProfessors_Click(object sender, RoutedEventArgs e)
        {
            decimal preu;

            decimal? preuResult;

            if (!decimal.TryParse(this.txtPreu.Text, out preu))
            {
                preuResult = null;
            }
            else
            {
                preuResult = preu;
            }

            Nivell nivell = this.lbNivell.SelectedItem as Nivell;
            FormaPagament formapagament = this.lbFormaPagament.SelectedItem as FormaPagament;

            this.newactivitat.Nom = this.txtNom.Text;
            
            if (nivell != null)
            {
                this.newactivitat.NivellId = nivell.Id;
                this.newactivitat.Nivell = nivell;
            }

            this.newactivitat.Preu = preuResult;

            if (formapagament != null)
            {
                this.newactivitat.FormaPagamentId = formapagament.Id;
                this.newactivitat.FormaPagament = formapagament;
            }
            
            var mesosselected = string.Empty;

            for (var i = 0; i < this.llMes.SelectedItems.Count; i++)
            {
                mesosselected += this.llMes.SelectedItems[i].ToString();
                if (i != this.llMes.SelectedItems.Count - 1)
                {
                    mesosselected += ";";
                }
            }

            this.newactivitat.Mes = mesosselected;

            var diesselected = string.Empty;

            for (var i = 0; i < this.llDia.SelectedItems.Count; i++)
            {
                diesselected += this.llDia.SelectedItems[i].ToString();
                if (i != this.llDia.SelectedItems.Count - 1)
                {
                    diesselected += ";";
                }
            }

            this.newactivitat.Dia = diesselected;

            this.newactivitat.Hora = this.txtHora.ValueString;

            // Modifica seleccio
            NavigationExtensions.Navigate(this.NavigationService, new Uri("/Views/Activitat/SelectProfessorActivitat.xaml?activitat=1", UriKind.Relative).ToString(), newactivitat);
        
        }



        /// <summary>
        /// Same snapshot again, this time sent to the student selection page.
        /// </summary>
        private void btnSelAlumnes_Click(object sender, RoutedEventArgs e)
        {
            decimal preu;

            decimal? preuResult;

            if (!decimal.TryParse(this.txtPreu.Text, out preu))
            {
                preuResult = null;
            }
            else
            {
                preuResult = preu;
            }

            Nivell nivell = this.lbNivell.SelectedItem as Nivell;
            FormaPagament formapagament = this.lbFormaPagament.SelectedItem as FormaPagament;

            this.newactivitat.Nom = this.txtNom.Text;
            
            if (nivell != null)
            {
                this.newactivitat.NivellId = nivell.Id;
                this.newactivitat.Nivell = nivell;
            }

            this.newactivitat.Preu = preuResult;

            if (formapagament != null)
            {
                this.newactivitat.FormaPagamentId = formapagament.Id;
                this.newactivitat.FormaPagament = formapagament;
            }
            
            var mesosselected = string.Empty;

            for (var i = 0; i < this.llMes.SelectedItems.Count; i++)
            {
                mesosselected += this.llMes.SelectedItems[i].ToString();
                if (i != this.llMes.SelectedItems.Count - 1)
                {
                    mesosselected += ";";
                }
            }

            this.newactivitat.Mes = mesosselected;

            var diesselected = string.Empty;

            for (var i = 0; i < this.llDia.SelectedItems.Count; i++)
            {
                diesselected += this.llDia.SelectedItems[i].ToString();
                if (i != this.llDia.SelectedItems.Count - 1)
                {
                    diesselected += ";";
                }
            }

            this.newactivitat.Dia = diesselected;

            this.newactivitat.Hora = this.txtHora.ValueString;

            // Modifica seleccio
            NavigationExtensions.Navigate(this.NavigationService, new Uri("/Views/Activitat/SelectAlumneActivitat.xaml?activitat=1", UriKind.Relative).ToString(), newactivitat);
        
        }

        /// <summary>
        /// Keeps Hora in step with the picker, including when the refill sets its value; the null
        /// checks skip the update whenever either object is absent.
        /// </summary>
        private void txtHora_ValueChanged(object sender, DateTimeValueChangedEventArgs e)
        {
            if (txtHora != null && newactivitat != null)
            {
                newactivitat.Hora = txtHora.ValueString;
            }
        }
    }
}
