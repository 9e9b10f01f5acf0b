/*
 * Lists three picker kinds, named Single, Multiple and Hybrid.
 */
namespace SybeDor.EmployeeApp.Droid.Enums
{
    public enum enumPickerType
    {
        Single,
        Multiple,
        Hybrid
        
    }
}
