/*
 * Checks how a student's payment flag for a class is set, cleared and kept: by pressing rows on
 * either detail page, by the reset buttons of the configuration page, and across changes to a
 * class's student list. UpdateHaPagat acts as a toggle throughout, so each test tracks the flag's
 * current state before flipping it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Xunit;

namespace DraviTor.Tests
{
    public class PagamentTests : PhoneTest
    {
        [Fact]
        public void ToggleMarksPaidAndUnpaidFromBothDetailPages()
        {
            Model.Alumne anna = AddAlumne("Anna");
            Model.Activitat salsa = AddActivitat("Salsa", "Dilluns", 1, anna);
            Open("/Views/Activitat/DetailActivitat.xaml?SelectedActivitatID=" + salsa.Id);
            // Pressing the student row on the class detail toggles that link from unpaid to paid.
            Press("lbAlumnes", 0);
            Assert.True(Db.ReadHaPagat(anna.Id, salsa.Id));

            Open("/Views/Alumne/DetailAlumne.xaml?SelectedAlumneID=" + anna.Id);
            // The student detail shows each class as "name | paid".
            Assert.Equal(new[] { "Salsa | True" }, Rows("listBoxobj"));
            Press("listBoxobj", 0);
            Assert.False(Db.ReadHaPagat(anna.Id, salsa.Id));
        }

        [Fact]
        public void ResetButtonsClearPaymentsOnlyWhenConfirmedAndByPlanOnlyWhenDue()
        {
            Model.Alumne anna = AddAlumne("Anna");
            Model.Activitat mensual = AddActivitat("Salsa", "Dilluns", 1, anna);
            // A plan that is not due this month: the second in an even month, the twelfth in an odd one.
            int month = DateTime.Today.Month;
            Model.Activitat notDue = AddActivitat("Tango", "Dimarts", month % 2 == 0 ? 2 : 5, anna);
            Tap("btnConfiguracio");
            foreach (string button in new[] { "btnReiniciarPagaments", "btnReiniciarPagamentsWell" })
            {
                Db.UpdateHaPagat(anna.Id, mensual.Id);
                Db.UpdateHaPagat(anna.Id, notDue.Id);
                // The first tap is cancelled, so payments must stay untouched; the second tap is
                // expected to be confirmed, as the Cancel answer covers only one box.
                Answer(MessageBoxResult.Cancel);
                Tap(button);
                Assert.True(Db.ReadHaPagat(anna.Id, mensual.Id));

                Tap(button);
                Assert.False(Db.ReadHaPagat(anna.Id, mensual.Id));
                // The plain button clears every payment; the Well button is expected to keep the
                // not-due plan paid, except in month 1, when it clears that one too.
                Assert.Equal(button == "btnReiniciarPagamentsWell" && month != 1, Db.ReadHaPagat(anna.Id, notDue.Id));
                // Since UpdateHaPagat toggles, the not-due flag is cleared here so the next pass
                // flips it to paid rather than to unpaid.
                if (Db.ReadHaPagat(anna.Id, notDue.Id))
                {
                    Db.UpdateHaPagat(anna.Id, notDue.Id);
                }
            }
        }

        [Fact]
        public void PaymentLivesOnTheLinkOfStudentAndClass()
        {
            Model.Alumne anna = AddAlumne("Anna");
            Model.Alumne pere = AddAlumne("Pere");
            Model.Activitat salsa = AddActivitat("Salsa", "Dilluns", 1, anna, pere);
            Model.Activitat tango = AddActivitat("Tango", "Dimarts", 1);
            Db.UpdateHaPagat(anna.Id, salsa.Id);
            Db.UpdateHaPagat(pere.Id, salsa.Id);
            // Dropping the second student and adding them back recreates their link, which is
            // expected to start unpaid, while the first student's untouched link keeps its
            // payment.
            salsa.Alumnes = new List<Model.Alumne> { anna };
            Db.UpdateActivitat(salsa);
            salsa.Alumnes = new List<Model.Alumne> { anna, pere };
            Db.UpdateActivitat(salsa);
            Assert.True(Db.ReadHaPagat(anna.Id, salsa.Id));
            Assert.False(Db.ReadHaPagat(pere.Id, salsa.Id));

            // The student is not in Tango, so toggling must neither mark a payment nor create the
            // link.
            Db.UpdateHaPagat(anna.Id, tango.Id);
            Assert.False(Db.ReadHaPagat(anna.Id, tango.Id));
            Assert.Empty(Db.ReadActivitat(tango.Id).Alumnes);
        }
    }
}
