/*
 * Reads all Professor rows through a DatabaseHelperClass of its own and returns them as an
 * ObservableCollection.
 */
using System.Collections.ObjectModel;
using DraviTor.Model;

namespace DraviTor.ViewModel
{
    public class ReadAllProfessorsList
    {
        DatabaseHelperClass Db_Helper = new DatabaseHelperClass();

        public ObservableCollection<Professor> GetAllProfessors()
        {
            return Db_Helper.ReadProfessors();
        }
    }
}
