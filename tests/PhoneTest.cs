/*
 * Base class for the UI tests: each instance gets its own temporary folder and database, launches
 * the app, records every message box text and opens the main page. The helpers find elements by
 * name on the frame's current page and act on them, while Db lets tests seed and inspect data
 * directly. Because App.DB_PATH, the environment variable and the MessageBox handlers and answer
 * are process-wide, tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Phone.Controls;
using DraviTor;
using DraviTor.Model;
using DraviTor.ViewModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraviTor.Tests
{
    /// <summary>
    /// Starts App on a new database file and opens the main page, as the console phone does; the
    /// helpers touch the page shown as a user would.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        /// <summary>
        /// A new Guid per test keeps each test's database apart; Dispose deletes the folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dravitor-" + Guid.NewGuid());
        protected readonly PhoneApplicationFrame Frame = new PhoneApplicationFrame();
        protected readonly List<string> Messages = new List<string>();
        protected readonly DatabaseHelperClass Db = new DatabaseHelperClass();

        protected PhoneTest()
        {
            // Invariant culture keeps formatted text such as numbers and booleans the same on
            // every machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Environment.SetEnvironmentVariable("PHONE_LOCALFOLDER", folder);
            // Set before Launch so the app opens this test's file.
            App.DB_PATH = Path.Combine(folder, "DraviTor.sqlite");
            new App().Launch();
            // Subscribed after launch, so only boxes shown from here on are recorded.
            MessageBox.Showing += Messages.Add;
            Open("/MainPage.xaml");
        }

        public void Dispose()
        {
            MessageBox.Showing -= Messages.Add;
            // Resets the shared next answer so an unused Cancel does not reach the next test.
            MessageBox.NextAnswer = MessageBoxResult.OK;
            Directory.Delete(folder, true);
        }

        protected string Uri
        {
            get { return Frame.CurrentSource.OriginalString; }
        }

        protected void Open(string uri)
        {
            Frame.Navigate(new Uri(uri, UriKind.Relative));
        }

        protected T Find<T>(string name) where T : FrameworkElement
        {
            // Single throws when no element or more than one has the name, so a renamed control
            // fails the test at once.
            return (T)Frame.Content.Elements.Single(e => e.Name == name);
        }

        protected void Tap(string name)
        {
            Find<Button>(name).PerformClick();
        }

        protected void Tap(string name, int row)
        {
            Find<Selector>(name).TapRow(row);
        }

        protected void Press(string name, int row)
        {
            ItemsControl list = Find<ItemsControl>(name);
            // Fires the item template's press action for that item, unlike Tap, which goes through
            // the selector's row.
            list.ItemTemplate.Press(list.Items[row]);
        }

        protected void Type(string name, string text)
        {
            Find<TextBox>(name).Text = text;
        }

        protected void Answer(MessageBoxResult answer)
        {
            MessageBox.NextAnswer = answer;
        }

        protected string Text(string name)
        {
            FrameworkElement element = Find<FrameworkElement>(name);
            // Any element that is not a TextBox is cast to TextBlock, so other controls throw.
            return element is TextBox ? ((TextBox)element).Text : ((TextBlock)element).Text;
        }

        protected string[] Rows(string name)
        {
            ItemsControl list = Find<ItemsControl>(name);
            // Each row is the text the item template renders for its item.
            return list.Items.Select(i => list.ItemTemplate.Text(i)).ToArray();
        }

        /// <summary>
        /// Taps the row of each of names in a picker page, then btnSeleccionar.
        /// </summary>
        protected void Select(string list, params string[] names)
        {
            foreach (string name in names)
            {
                // Rows are read again on each pass because a tap may change them; a name with no
                // matching row gives index -1.
                Tap(list, Array.FindIndex(Rows(list), r => r.Contains("| " + name)));
            }
            Tap("btnSeleccionar");
        }

        protected Model.Alumne AddAlumne(string nom)
        {
            // Empty strings and null fill the other fields; the student starts with no classes.
            Model.Alumne alumne = new Model.Alumne(nom, "", "", null, new List<Model.Activitat>());
            Db.Insert(alumne);
            return alumne;
        }

        /// <summary>
        /// Saves a class held on dia, with payment plan formaPagament and these students.
        /// </summary>
        protected Model.Activitat AddActivitat(string nom, string dia, int formaPagament, params Model.Alumne[] alumnes)
        {
            // Level 1, price 30 and the fixed month and hour are shared defaults; tests that need
            // another level change NivellId and update.
            Model.Activitat activitat = new Model.Activitat
            {
                Nom = nom, NivellId = 1, FormaPagamentId = formaPagament, Preu = 30, Mes = "Gener", Dia = dia, Hora = "18:00",
                Aulas = new List<Model.Aula>(), Professors = new List<Model.Professor>(), Alumnes = alumnes.ToList()
            };
            Db.Insert(activitat);
            return activitat;
        }
    }
}
