/*
 * Checks the calendar and statistics pages through the shared PhoneTest helpers: classes are saved
 * straight to the database, then a page is opened and its named lists and text blocks are read
 * back as row strings.
 */
using System.Linq;
using Xunit;

namespace DraviTor.Tests
{
    public class ConsultaTests : PhoneTest
    {
        [Fact]
        public void CalendariShowsEachClassOnItsDaysAndOpensIt()
        {
            Model.Alumne anna = AddAlumne("Anna");
            // A semicolon-separated day string places one class in both day lists, so Dilluns and
            // Dijous each get one row.
            AddActivitat("Salsa", "Dilluns;Dijous", 1);
            Model.Activitat tango = AddActivitat("Tango", "Dimarts", 1, anna);
            Tap("btnCalendari");
            Assert.Single(Rows("lbDilluns"));
            Assert.Single(Rows("lbDijous"));
            Assert.Single(Rows("lbDimarts"));
            Assert.Empty(Rows("lbDimecres"));

            Open("/Views/Alumne/ReadAlumneList.xaml");
            // Pressing a student row is expected to show the calendar filtered to that student's
            // classes, which drops the unlinked Salsa and keeps Tango.
            Press("listBoxobj", 0);
            Assert.Empty(Rows("lbDilluns"));
            Assert.Single(Rows("lbDimarts"));
            Tap("lbDimarts", 0);
            Assert.Equal("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + tango.Id, Uri);
            Assert.Equal("Tango", Text("txtNom"));
        }

        [Fact]
        public void EstadistiquesRankClassesByStudentsAndLevelsByClasses()
        {
            Tap("btnEstadistiques");
            Assert.Equal("No hi ha cap activitat", Text("txtNivell"));
            Assert.Empty(Rows("lbActivitats"));

            Model.Alumne[] alumnes = Enumerable.Range(1, 6).Select(i => AddAlumne("Alumne " + i)).ToArray();
            foreach (int count in new[] { 0, 2, 1 })
            {
                AddActivitat("Classe " + count, "Dilluns", 1, alumnes.Take(count).ToArray());
            }
            Open("/Views/Estadistiques/ReadEstadistiques.xaml");
            // Rows read "name | student count", highest first; the class with no students is
            // expected not to appear.
            Assert.Equal(new[] { "Classe 2 | 2", "Classe 1 | 1" }, Rows("lbActivitats"));
            // All three classes still have level 1 here, and that level is shown as Iniciació.
            Assert.Equal("Iniciació", Text("txtNivell"));

            foreach (int count in new[] { 5, 4, 6, 3 })
            {
                Model.Activitat activitat = AddActivitat("Classe " + count, "Dilluns", 1, alumnes.Take(count).ToArray());
                // AddActivitat always saves level 1, so the level is changed and the class saved
                // again.
                activitat.NivellId = 2;
                Db.UpdateActivitat(activitat);
            }
            Open("/Views/Estadistiques/ReadEstadistiques.xaml");
            // Six classes now have students, but only the five largest are listed, so Classe 1
            // drops out.
            Assert.Equal(new[] { "Classe 6 | 6", "Classe 5 | 5", "Classe 4 | 4", "Classe 3 | 3", "Classe 2 | 2" }, Rows("lbActivitats"));
            // Level 2 now has four classes against three for level 1, so the busiest level becomes
            // Intermedi.
            Assert.Equal("Intermedi", Text("txtNivell"));
        }
    }
}
