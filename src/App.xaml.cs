using System.IO;
using System.Windows;
using Microsoft.Phone.Shell;
using Windows.Storage;
using DraviTor.ViewModel;

namespace DraviTor
{
    public partial class App : Application
    {
        // Fitxer de la base de dades, a la carpeta local de l'aplicació
        public static string DB_PATH = Path.Combine(ApplicationData.Current.LocalFolder.Path, "DraviTor.sqlite");

        public App()
        {
            InitializeComponent();
        }

        // Crea la base de dades quan s'obre l'aplicació
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            DatabaseHelperClass Db_Helper = new DatabaseHelperClass();
            Db_Helper.OnCreate(DB_PATH);
        }
    }
}
