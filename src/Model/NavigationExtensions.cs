/*
 * Passes objects between pages through static fields: Navigate stores the data and then navigates
 * to the relative page URI, and the target page reads it back with the getters. Each getter
 * returns its slot and clears it, so a second read returns null. The slots are shared by every
 * NavigationService, so a later Navigate overwrites data that no page has read yet.
 */
using System;
using System.Windows.Navigation;

namespace DraviTor.Model
{
    public static class NavigationExtensions
    {
        private static object _navigationData = null;
        private static object _navigationData2 = null;

        public static void Navigate(this NavigationService service, string page, object data)
        {
            _navigationData = data;
            try
            {
                service.Navigate(new Uri(page, UriKind.Relative));
            }
            catch (Exception)
            {
                // Rethrows the original exception; the slots keep the values just stored.
                throw;
            }
        }

        /// <summary>
        /// Sets both slots; the single-data overload leaves any unread second value in place.
        /// </summary>
        public static void Navigate(this NavigationService service, string page, object data, object data2)
        {
            _navigationData = data;
            _navigationData2 = data2;
            try
            {
                service.Navigate(new Uri(page, UriKind.Relative));
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static object GetLastNavigationData(this NavigationService service)
        {
            var data = _navigationData;
            _navigationData = null;

            return data;
        }

        /// <summary>
        /// Returns only the second slot; the first is read separately through
        /// GetLastNavigationData.
        /// </summary>
        public static object GetLastTwoNavigationData(this NavigationService service)
        {
            var data = _navigationData2;
            _navigationData2 = null;

            return data;
        }

    }

}
