/*
 * Reads all FormaPagament rows through a DatabaseHelperClass of its own and returns them as an
 * ObservableCollection.
 */
using System.Collections.ObjectModel;
using DraviTor.Model;

namespace DraviTor.ViewModel
{
    public class ReadAllFormaPagamentsList
    {
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();

        public ObservableCollection<FormaPagament> GetAllFormaPagaments()
        {
            return Db_Helper.ReadFormaPagaments();
        }
    }
}
