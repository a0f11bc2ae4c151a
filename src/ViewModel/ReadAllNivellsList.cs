/*
 * Returns all Nivell rows as an ObservableCollection, read through a DatabaseHelperClass this
 * object creates.
 */
using System.Collections.ObjectModel;
using DraviTor.Model;

namespace DraviTor.ViewModel
{
    public class ReadAllNivellsList
    {
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();

        public ObservableCollection<Nivell> GetAllNivells()
        {
            return Db_Helper.ReadNivells();
        }
    }
}
