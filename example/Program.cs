// Stand-in for the phone itself. It starts App as the phone does, opens /MainPage.xaml and prints
// the screen as text; then each line of standard input is one touch of the user's (tap, press,
// type, pick, time, answer, show), and the screen is printed again after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using DraviTor;

namespace ConsolePhone
{
    public static class Program
    {
        /// <summary>
        /// The one frame of the run: Run looks up controls in frame.Content.Elements and Show
        /// prints from it, so both always work on whatever page the last navigation left there,
        /// including navigations that a tapped button starts.
        /// </summary>
        private static readonly PhoneApplicationFrame frame = new PhoneApplicationFrame();

        public static void Main()
        {
            // These handlers print each message box and browser launch as it is raised, so such
            // lines appear before the screen that is printed after the command that caused them.
            MessageBox.Showing += text => Console.WriteLine("MessageBox: " + text);
            WebBrowserTask.Showing += uri => Console.WriteLine("Browser: " + uri);

            App app = new App();
            app.Launch();
            frame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Show();

            string line;
            // ReadLine gives null at the end of input, which ends the loop and the run; until then
            // each accepted line is echoed after a > and followed by a fresh printout.
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped with no echo and no printout.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                // The line is split into at most three parts: the command, the control name and
                // the rest kept whole. For example, "type txtNom Sala 1" gives type, txtNom and
                // "Sala 1", so the text keeps its inner space.
                string error = Run(line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries));
                if (error != null)
                {
                    Console.WriteLine(error);
                }
                Show();
            }
        }

        /// <summary>
        /// Carries out one command; returns what went wrong, or null.
        /// </summary>
        private static string Run(string[] words)
        {
            string command = words[0];
            if (command == "show")
            {
                return null;
            }
            if (command == "answer")
            {
                // Only the word cancel chooses Cancel; a bare "answer" or any other word sets OK.
                MessageBox.NextAnswer = words.Length > 1 && words[1] == "cancel" ? MessageBoxResult.Cancel : MessageBoxResult.OK;
                return null;
            }
            if (!new[] { "tap", "press", "type", "pick", "time" }.Contains(command))
            {
                return "Ordre desconeguda: " + command;
            }
            // With no name given, or a name that no element of the current page carries, the
            // lookup gives null and the message below names the missing control, or leaves it
            // blank when no name was given.
            FrameworkElement element = words.Length > 1 ? frame.Content.Elements.FirstOrDefault(e => e.Name == words[1]) : null;
            if (element == null)
            {
                return "No hi ha cap control " + (words.Length > 1 ? words[1] : "") + " en aquesta pàgina";
            }
            string rest = words.Length > 2 ? words[2] : "";

            if (command == "tap" && element is Button)
            {
                ((Button)element).PerformClick();
                return null;
            }
            // A ListPicker is left out here, so tap never changes its choice; only pick does that,
            // below.
            if (command == "tap" && element is Selector && !(element is ListPicker))
            {
                return Rows((Selector)element, rest, i => ((Selector)element).TapRow(i));
            }
            if (command == "press" && element is ItemsControl && ((ItemsControl)element).ItemTemplate != null)
            {
                ItemsControl list = (ItemsControl)element;
                bool pressed = true;
                // pressed is overwritten for every row, so with several rows only the last one
                // decides the message; if Rows fails first, its own error is returned instead.
                string error = Rows(list, rest, i => pressed = list.ItemTemplate.Press(list.Items[i]));
                return error ?? (pressed ? null : "Les files de " + list.Name + " no tenen cap botó");
            }
            if (command == "type" && element is TextBox)
            {
                ((TextBox)element).Text = rest;
                return null;
            }
            if (command == "pick" && element is ListPicker)
            {
                // Each listed row is set in turn, so "pick lbNivell 0 2" leaves row 2 selected.
                return Rows((ListPicker)element, rest, i => ((ListPicker)element).SelectedIndex = i);
            }
            if (command == "pick" && element is LongListMultiSelector)
            {
                LongListMultiSelector list = (LongListMultiSelector)element;
                // A row that is already selected is skipped, so picking the same row twice adds it
                // once; nothing here ever deselects a row.
                return Rows(list, rest, i => { if (!list.SelectedItems.Contains(list.Items[i])) list.SelectedItems.Add(list.Items[i]); });
            }
            if (command == "time" && element is TimePicker)
            {
                DateTime time;
                // H:mm with the invariant culture accepts 18:30 and 9:05 but not 9:5 or 18:30:00;
                // only the time of day is kept, and it is put on today's date.
                if (!DateTime.TryParseExact(rest, "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                {
                    return "Hora no vàlida: " + rest;
                }
                ((TimePicker)element).Value = DateTime.Today + time.TimeOfDay;
                return null;
            }
            // Reached when the command is known and the control exists but the pair fits none of
            // the cases above, such as type on a button.
            return "L'ordre " + command + " no serveix per a " + element.Name;
        }

        /// <summary>
        /// Touches each row named in rows, 0-based as printed.
        /// </summary>
        private static string Rows(ItemsControl list, string rows, Action<int> touch)
        {
            // Each index is checked just before it is touched. So "0 9" on a three-row list
            // touches row 0 and only then returns the error for 9.
            string[] indexes = rows.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (indexes.Length == 0)
            {
                return "Falta la fila de " + list.Name;
            }
            foreach (string row in indexes)
            {
                int index;
                if (!int.TryParse(row, out index) || index < 0 || index >= list.Items.Count)
                {
                    return "No hi ha cap fila " + row + " a " + list.Name;
                }
                touch(index);
            }
            return null;
        }

        /// <summary>
        /// Prints the page shown and its named controls: texts, times, buttons and list rows, with
        /// a * before the picker rows that are selected.
        /// </summary>
        private static void Show()
        {
            Console.WriteLine("== " + frame.CurrentSource.OriginalString);
            // Each element is printed by the first case it matches; an element of none of these
            // types prints nothing.
            foreach (FrameworkElement element in frame.Content.Elements)
            {
                if (element is TextBox)
                    Console.WriteLine("  " + element.Name + ": " + ((TextBox)element).Text);
                else if (element is TextBlock)
                    Console.WriteLine("  " + element.Name + ": " + ((TextBlock)element).Text);
                else if (element is TimePicker)
                    Console.WriteLine("  " + element.Name + ": " + ((TimePicker)element).ValueString);
                else if (element is Button)
                    Console.WriteLine("  [" + element.Name + "]");
                else if (element is ItemsControl)
                {
                    ItemsControl list = (ItemsControl)element;
                    List<object> items = list.Items;
                    Console.WriteLine("  " + element.Name + ":");
                    for (int i = 0; i < items.Count; i++)
                    {
                        // Only ListPicker and LongListMultiSelector rows can carry the * mark.
                        bool selected = list is ListPicker && ((ListPicker)list).SelectedIndex == i
                            || list is LongListMultiSelector && ((LongListMultiSelector)list).SelectedItems.Contains(items[i]);
                        string text = list.ItemTemplate != null ? list.ItemTemplate.Text(items[i]) : items[i].ToString();
                        // The printed number is the 0-based index that tap, press and pick expect.
                        Console.WriteLine((selected ? "  * " : "    ") + i + ": " + text);
                    }
                }
            }
        }
    }
}
