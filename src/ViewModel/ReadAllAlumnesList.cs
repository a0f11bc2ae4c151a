/*
 * Returns all Alumne rows as an ObservableCollection, read through a DatabaseHelperClass this
 * object creates.
 */
using System.Collections.ObjectModel;
using DraviTor.Model;

namespace DraviTor.ViewModel
{
    public class ReadAllAlumnesList
    {
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();

        public ObservableCollection<Alumne> GetAllAlumnes()
        {
            return Db_Helper.ReadAlumnes();
        }
    }
}
