/*
 * Drives the professor and student forms through add, detail, update and delete as a user would,
 * and checks that email and phone input is rejected on every form. Linked classes are chosen on a
 * picker page where each tapped row toggles its selection, so the expected set after an update is
 * the old set with the tapped names flipped. Persons get ids from 1 on, as each test starts on a
 * new database.
 */
using System;
using System.Linq;
using System.Windows;
using Xunit;

namespace DraviTor.Tests
{
    public class PersonTests : PhoneTest
    {
        [Fact]
        public void ProfessorIsAddedWithActivitatsShownUpdatedAndDeleted()
        {
            AddActivitat("Salsa", "Dilluns", 1);
            AddActivitat("Tango", "Dimarts", 1);
            AddActivitat("Swing", "Dimecres", 1);
            Tap("btnProfessors");
            Tap("btnAddProfessor");
            Type("txtNom", "Joan");
            Type("txtCognoms", "Vila");
            Type("txtTelefon", "600111222");
            Tap("btnSelActivitats");
            Select("lbActivitats", "Salsa", "Tango");
            // Returning from the picker must keep the fields typed before it was opened.
            Assert.Equal("Joan", Text("txtNom"));
            Tap("btnAddProfessor");
            // The list row reads "name surname | Visible".
            Assert.Equal(new[] { "Joan Vila | Visible" }, Rows("listBoxobj"));

            Tap("listBoxobj", 0);
            Assert.Equal("600111222", Text("txtTelefon"));
            Assert.Equal(new[] { "Salsa", "Tango" }, Rows("listBoxobj"));

            Tap("btnUpdateDeleteProfessor");
            Type("txtEmail", "joan@escola.cat");
            Tap("btnSelActivitats");
            // Salsa was already selected, so tapping it removes it and Swing is added, leaving
            // Swing and Tango.
            Select("lbActivitats", "Salsa", "Swing");
            Tap("btnUpdateProfessor");
            Model.Professor professor = Db.ReadProfessor(1);
            Assert.Equal("joan@escola.cat", professor.Email);
            Assert.Equal(new[] { "Swing", "Tango" }, professor.Activitats.Select(a => a.Nom).OrderBy(n => n));

            Tap("listBoxobj", 0);
            Tap("btnUpdateDeleteProfessor");
            Tap("btnSelActivitats");
            // The picker is confirmed with no change before deleting.
            Tap("btnSeleccionar");
            Tap("btnDeleteProfessor");
            Assert.Empty(Rows("listBoxobj"));
        }

        [Fact]
        public void AlumneIsAddedWithActivitatsShownUpdatedAndDeleted()
        {
            AddActivitat("Salsa", "Dilluns", 1);
            AddActivitat("Tango", "Dimarts", 1);
            Tap("btnAlumnes");
            Tap("btnAddAlumne");
            Type("txtNom", "Anna");
            Type("txtCognoms", "Puig");
            Tap("btnSelActivitats");
            Select("lbActivitats", "Tango");
            Tap("btnAddAlumne");
            Assert.Equal(new[] { "Anna Puig | Visible" }, Rows("listBoxobj"));

            Tap("listBoxobj", 0);
            // The student detail lists each class with its paid flag, False for a new link.
            Assert.Equal(new[] { "Tango | False" }, Rows("listBoxobj"));

            Tap("btnUpdateDeleteAlumne");
            Type("txtCognoms", "Soler");
            Tap("btnSelActivitats");
            // Tango stays selected from before, so tapping Salsa adds it and both classes are
            // kept.
            Select("lbActivitats", "Salsa");
            Tap("btnUpdateAlumne");
            Assert.Equal(new[] { "Anna Soler | Visible" }, Rows("listBoxobj"));
            Assert.Equal(new[] { "Salsa", "Tango" }, Db.ReadAlumne(1).Activitats.Select(a => a.Nom).OrderBy(n => n));

            Tap("listBoxobj", 0);
            Tap("btnUpdateDeleteAlumne");
            Tap("btnSelActivitats");
            Tap("btnSeleccionar");
            // Cancelling the confirmation must keep the student; the next tap gets the default
            // answer and deletes it.
            Answer(MessageBoxResult.Cancel);
            Tap("btnDeleteAlumne");
            Assert.Single(Db.ReadAlumnes());
            Tap("btnDeleteAlumne");
            Assert.Empty(Rows("listBoxobj"));
        }

        [Fact]
        public void EmailAndTelefonAreCheckedOnEveryPersonForm()
        {
            // The starting professor and student have id 1, which the update forms below open.
            Db.Insert(new Model.Professor("Joan", "Vila", "", null));
            AddAlumne("Anna");
            Tuple<string, string>[] forms =
            {
                Tuple.Create("/Views/Professor/AddProfessor.xaml", "btnAddProfessor"),
                Tuple.Create("/Views/Professor/UpdateDeleteProfessor.xaml?SelectedProfessorID=1", "btnUpdateProfessor"),
                Tuple.Create("/Views/Alumne/AddAlumne.xaml", "btnAddAlumne"),
                Tuple.Create("/Views/Alumne/UpdateDeleteAlumne.xaml?SelectedAlumneID=1", "btnUpdateAlumne"),
            };
            foreach (Tuple<string, string> form in forms)
            {
                Open(form.Item1);
                Type("txtNom", "Nou");
                // Each form first gets an email without a domain suffix, then a valid email with a
                // phone holding a dash; each tap must show one message and save nothing.
                Type("txtEmail", "nou@escola");
                Tap(form.Item2);
                Type("txtEmail", "nou@escola.cat");
                Type("txtTelefon", "600-11");
                Tap(form.Item2);
                // Both refusals keep the form open on its own uri.
                Assert.Equal(form.Item1, Uri);
            }

            // The email and phone warnings are expected in that order, once per form, four forms
            // in all.
            Assert.Equal(Enumerable.Repeat(new[] { "Siusplau introdueix un email amb format vàlid!", "El telèfon no pot contenir caracters!" }, 4).SelectMany(m => m), Messages);
            // Nothing was saved, so the stored names are unchanged.
            Assert.Equal("Joan", Db.ReadProfessors().Single().Nom);
            Assert.Equal("Anna", Db.ReadAlumnes().Single().Nom);
        }
    }
}
