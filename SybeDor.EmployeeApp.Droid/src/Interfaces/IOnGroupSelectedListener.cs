/*
 * Callback that receives the chosen group and the total group count.
 */
using SybeDor.EmployeeApp.Core.Model;

namespace SybeDor.EmployeeApp.Droid.Interfaces
{
    public interface IOnGroupSelectedListener
    {
        void OnGroupSelected(GroupSelectionViewModel selectedGroup, int groupsCount);
    }
}
