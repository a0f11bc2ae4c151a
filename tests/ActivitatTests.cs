/*
 * Drives the activity pages through the PhoneTest helpers and checks both what the screens show
 * and what Db has stored. The first test follows one activity from the add form through its detail
 * and update pages to its deletion. The second removes a level before adding an activity, and the
 * third steps through the add form's checks in order. Each test reads the new activity back as id
 * 1.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using SQLite.Net;
using SQLite.Net.Platform.WindowsPhone8;
using SQLiteNetExtensions.Extensions;
using Xunit;

namespace DraviTor.Tests
{
    public class ActivitatTests : PhoneTest
    {
        [Fact]
        public void ActivitatIsAddedThroughThePickersShownUpdatedAndDeleted()
        {
            Db.Insert(new Model.Aula("Sala 1"));
            Db.Insert(new Model.Professor("Joan", "Vila", "", null));
            AddAlumne("Anna");
            Tap("btnActivitats");
            Tap("btnAddActivitat");
            // The plans are listed in this order, so index 2, used below, is Trimestral.
            Assert.Equal(new[] { "Mensual", "Bimestral", "Trimestral", "Semestral", "Anual" }, Rows("lbFormaPagament"));

            Type("txtNom", "Salsa");
            Find<ListPicker>("lbNivell").SelectedIndex = 1;
            Type("txtPreu", "40.5");
            Find<ListPicker>("lbFormaPagament").SelectedIndex = 2;
            Find<LongListMultiSelector>("llMes").SelectedItems.Add("Gener");
            Find<LongListMultiSelector>("llMes").SelectedItems.Add("Febrer");
            Find<LongListMultiSelector>("llMes").SelectedItems.Add("Març");
            Find<LongListMultiSelector>("llDia").SelectedItems.Add("Dilluns");
            Find<TimePicker>("txtHora").Value = DateTime.Today.AddHours(18.5);
            Tap("btnSelAules");
            Select("lbAules", "Sala 1");
            Tap("btnSelProfessors");
            Select("lbProfessors", "Joan");
            Tap("btnSelAlumnes");
            Select("lbAlumnes", "Anna");
            Assert.Equal("Salsa", Text("txtNom"));
            Assert.Equal("40.5", Text("txtPreu"));
            Assert.Equal(2, Find<ListPicker>("lbFormaPagament").SelectedIndex);
            Assert.Equal(3, Find<LongListMultiSelector>("llMes").SelectedItems.Count);
            Tap("btnAddActivitat");
            // The row joins the name, the level and the hour: level index 1 shows as Intermedi,
            // and 18.5 hours shows as 18:30.
            Assert.Equal(new[] { "Salsa | Intermedi | 18:30" }, Rows("listBoxobj"));

            Model.Activitat saved = Db.ReadActivitat(1);
            // With three months chosen under Trimestral, PreuTotal is 40.5 × 3 = 121.5, and the
            // chosen months are stored joined by a semicolon.
            Assert.Equal(121.5m, saved.PreuTotal);
            Assert.Equal("Gener;Febrer;Març", saved.Mes);
            Tap("listBoxobj", 0);
            Assert.Equal("Trimestral", Text("txtFormaPagament"));
            Assert.Equal(new[] { "Sala 1" }, Rows("lbAules"));
            Assert.Equal(new[] { "Joan Vila" }, Rows("lbProfessors"));
            // The detail page is expected to list the linked classroom, teacher and pupil, with
            // each row exactly as written.
            Assert.Equal(new[] { "Anna  | False" }, Rows("lbAlumnes"));

            Tap("btnUpdateDeleteActivitat");
            Type("txtPreu", "50.5");
            Tap("btnSelAlumnes");
            // Selecting Anna again on the update page is expected to leave the activity with no
            // pupils, while the new price gives 50.5 × 3 = 151.5.
            Select("lbAlumnes", "Anna");
            Tap("btnUpdateActivitat");
            saved = Db.ReadActivitat(1);
            Assert.Equal(50.5m, saved.Preu);
            Assert.Equal(151.5m, saved.PreuTotal);
            Assert.Empty(saved.Alumnes);

            Tap("listBoxobj", 0);
            Tap("btnUpdateDeleteActivitat");
            Tap("btnSelAules");
            // The classroom list is confirmed without choosing any classroom, and the delete that
            // follows must empty the activity list.
            Tap("btnSeleccionar");
            Tap("btnDeleteActivitat");
            Assert.Empty(Rows("listBoxobj"));
        }

        [Fact]
        public void ActivitatKeepsItsLevelByIdWhenALevelIdIsMissing()
        {
            // A separate connection removes level 1 directly, leaving ids 2 and 3, so list index 1
            // now stands for id 3.
            using (SQLiteConnection conn = new SQLiteConnection(new SQLitePlatformWP8(), App.DB_PATH))
            {
                conn.Delete(Db.ReadNivell(1), false);
            }
            Open("/Views/Activitat/AddActivitat.xaml");
            Type("txtNom", "Salsa");
            Find<ListPicker>("lbNivell").SelectedIndex = 1;
            Type("txtPreu", "40");
            Find<LongListMultiSelector>("llMes").SelectedItems.Add("Gener");
            Find<LongListMultiSelector>("llDia").SelectedItems.Add("Dilluns");
            Find<TimePicker>("txtHora").Value = DateTime.Today.AddHours(18);
            Tap("btnSelAules");
            Tap("btnSeleccionar");
            Tap("btnAddActivitat");
            Assert.Equal(3, Db.ReadActivitat(1).NivellId);

            Open("/Views/Activitat/UpdateDeleteActivitat.xaml?SelectedActivitatID=1");
            // The update page is expected to show level 3, Avançat, as the selected level.
            Assert.Equal("Avançat", ((Model.Nivell)Find<ListPicker>("lbNivell").SelectedItem).Nom);
        }

        [Fact]
        public void ActivitatNeedsAnHourANumericPriceAndTheMonthsOfItsPlan()
        {
            Open("/Views/Activitat/AddActivitat.xaml");
            Type("txtNom", "Salsa");
            Type("txtPreu", "40");
            Find<LongListMultiSelector>("llMes").SelectedItems.Add("Gener");
            Find<LongListMultiSelector>("llDia").SelectedItems.Add("Dilluns");
            Tap("btnAddActivitat");
            Find<TimePicker>("txtHora").Value = DateTime.Today.AddHours(18);
            Type("txtPreu", "quaranta");
            Tap("btnAddActivitat");
            Type("txtPreu", "40");
            Find<ListPicker>("lbFormaPagament").SelectedIndex = 2;
            Tap("btnAddActivitat");

            // Each failed tap is expected to show one message and save nothing: first for a
            // missing hour, then for a price that is not a number, then for one month chosen
            // against the three of Trimestral.
            Assert.Equal(new[] { "L'hora és obligatoria!", "El preu ha de ser un número!", "Els números de mesos seleccionats han de ser igual o superiors a la forma de pagament!" }, Messages);
            Assert.Empty(Db.ReadActivitats());
            Find<ListPicker>("lbFormaPagament").SelectedIndex = 0;
            Tap("btnAddActivitat");
            // Under Mensual one month is enough, so the save succeeds with PreuTotal 40 × 1 = 40.
            Assert.Equal(40m, Db.ReadActivitats().Single().PreuTotal);
        }
    }
}
