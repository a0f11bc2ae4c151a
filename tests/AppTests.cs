/*
 * Checks the state right after launch and the wiring of the main menu. It covers the seeded
 * tables, each menu button's page and the way back, the share page's browser link, and whether a
 * table emptied by DeleteAllAula accepts rows again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Phone.Tasks;
using DraviTor;
using Xunit;

namespace DraviTor.Tests
{
    public class AppTests : PhoneTest
    {
        [Fact]
        public void LaunchCreatesTheDatabaseAndTheMenuOpensEachSection()
        {
            Assert.True(File.Exists(App.DB_PATH));
            // The five seeded payment plans, taken in id order, cover 1, 2, 3, 6 and 12 months,
            // and the levels are seeded with ids 1 to 3.
            Assert.Equal(new long?[] { 1, 2, 3, 6, 12 }, Db.ReadFormaPagaments().OrderBy(f => f.Id).Select(f => f.NumMesos));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Db.ReadFormaPagaments().Select(f => f.Id).OrderBy(i => i));
            Assert.Equal(new[] { 1, 2, 3 }, Db.ReadNivells().Select(n => n.Id).OrderBy(i => i));
            Assert.Empty(Db.ReadActivitats());
            Assert.Empty(Db.ReadAlumnes());
            Assert.Empty(Db.ReadProfessors());

            Dictionary<string, string> sections = new Dictionary<string, string>
            {
                { "btnAules", "/Views/Aula/ReadAulaList.xaml" },
                { "btnProfessors", "/Views/Professor/ReadProfessorList.xaml" },
                { "btnAlumnes", "/Views/Alumne/ReadAlumneList.xaml" },
                { "btnActivitats", "/Views/Activitat/ReadActivitatList.xaml" },
                { "btnCalendari", "/Views/Calendari/ReadCalendari.xaml" },
                { "btnEstadistiques", "/Views/Estadistiques/ReadEstadistiques.xaml" },
                { "btnConfiguracio", "/Views/Configuration.xaml" },
                { "btnCompartir", "/Views/Share.xaml" },
            };
            // Each button must open its page and btnMenu must bring back /MainPage.xaml before the
            // next button is tried, so every section page needs a btnMenu.
            foreach (KeyValuePair<string, string> section in sections)
            {
                Tap(section.Key);
                Assert.Equal(section.Value, Uri);
                Tap("btnMenu");
                Assert.Equal("/MainPage.xaml", Uri);
            }
        }

        [Fact]
        public void ShareButtonOpensItsPageInTheBrowser()
        {
            Uri opened = null;
            Action<Uri> show = uri => opened = uri;
            // The handler is removed right after the two taps so that it does not outlive this
            // test on the static event.
            WebBrowserTask.Showing += show;
            Tap("btnCompartir");
            Tap("btnInstagram");
            WebBrowserTask.Showing -= show;

            Assert.Equal("https://www.instagram.com/exampledanceschool/", opened.ToString());
        }

        [Fact]
        public void DeleteAllEmptiesTheTableAndTheTableStillWorks()
        {
            Db.Insert(new Model.Aula("Sala 1"));
            Db.DeleteAllAula();
            Assert.Empty(Db.ReadAulas());

            // Inserting again shows the table still exists and works after DeleteAllAula.
            Db.Insert(new Model.Aula("Sala 1"));
            Assert.Equal("Sala 1", Db.ReadAulas().Single().Nom);
        }
    }
}
