/*
 * Walks the classroom pages: adding through the form and directly in Db, then listing, searching,
 * updating, and deleting behind a confirmation. The second test checks that a name must be given
 * and must not be used by another classroom.
 */
using System.Linq;
using System.Windows;
using Xunit;

namespace DraviTor.Tests
{
    public class AulaTests : PhoneTest
    {
        [Fact]
        public void AulaIsAddedShownSearchedUpdatedAndDeleted()
        {
            Tap("btnAules");
            Tap("btnAddAula");
            Type("txtNom", "Sala 1");
            Type("txtPoblacio", "Girona");
            Tap("btnAddAula");
            Db.Insert(new Model.Aula("Estudi"));
            Tap("btnMenu");
            Tap("btnAules");
            // Rows are expected sorted by name whatever the insert order, each with Collapsed
            // after the bar.
            Assert.Equal(new[] { "Estudi | Collapsed", "Sala 1 | Collapsed" }, Rows("listBoxobj"));

            Type("SearchTextBox", "sal");
            // The lowercase search sal is expected to match Sala 1.
            Assert.Equal(new[] { "Sala 1 | Collapsed" }, Rows("listBoxobj"));

            Tap("listBoxobj", 0);
            Assert.Equal("Girona", Text("txtPoblacio"));
            Tap("btnUpdateDeleteAula");
            Type("txtNom", "Sala 2");
            Tap("btnUpdateAula");
            Assert.Equal(new[] { "Estudi | Collapsed", "Sala 2 | Collapsed" }, Rows("listBoxobj"));

            Tap("listBoxobj", 1);
            Tap("btnUpdateDeleteAula");
            // The first delete is answered Cancel and must keep both rows; the second tap is
            // expected to delete Sala 2.
            Answer(MessageBoxResult.Cancel);
            Tap("btnDeleteAula");
            Assert.Equal(2, Db.ReadAulas().Count);
            Tap("btnDeleteAula");
            Assert.Equal(new[] { "Estudi | Collapsed" }, Rows("listBoxobj"));
        }

        [Fact]
        public void AulaNeedsANomNotInUseByAnother()
        {
            Db.Insert(new Model.Aula("Sala 1"));
            Db.Insert(new Model.Aula("Sala 2"));
            Open("/Views/Aula/AddAula.xaml");
            Tap("btnAddAula");
            Type("txtNom", "Sala 1");
            Tap("btnAddAula");

            Open("/Views/Aula/UpdateDeleteAula.xaml?SelectedAulaID=1");
            Type("txtNom", "Sala 2");
            Tap("btnUpdateAula");
            // One message is expected for each of the empty name, the duplicate on add and the
            // rename of Sala 1 to Sala 2, and neither row may change.
            Assert.Equal(new[] { "El nom és obligatori!", "El nom ja està en ús!", "El nom ja està en ús!" }, Messages);
            Assert.Equal(new[] { "Sala 1", "Sala 2" }, Db.ReadAulas().Select(a => a.Nom).OrderBy(n => n));

            // Keeping its own name is accepted, so this update saves the address and returns to
            // the list.
            Type("txtNom", "Sala 1");
            Type("txtDireccio", "Carrer Major 1");
            Tap("btnUpdateAula");
            Assert.Equal("/Views/Aula/ReadAulaList.xaml", Uri);
            Assert.Equal("Carrer Major 1", Db.ReadAula(1).Direccio);
        }
    }
}
