/*
 * Reads all Activitat rows through a DatabaseHelperClass of its own and returns them as an
 * ObservableCollection.
 */
using System.Collections.ObjectModel;
using DraviTor.Model;

namespace DraviTor.ViewModel
{
    public class ReadAllActivitatsList
    {
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();

        public ObservableCollection<Activitat> GetAllActivitats()
        {
            return Db_Helper.ReadActivitats();
        }
    }
}
