/*
 * Returns all Aula rows as an ObservableCollection, read through a DatabaseHelperClass this object
 * creates.
 */
using System.Collections.ObjectModel;
using DraviTor.Model;

namespace DraviTor.ViewModel
{
    public class ReadAllAulasList
    {
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();

        public ObservableCollection<Aula> GetAllAulas()
        {
            return Db_Helper.ReadAulas();
        }
    }
}
