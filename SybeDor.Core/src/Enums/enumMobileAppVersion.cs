/*
 * Numbers the app variants: parent or employee, on iOS or Android.
 */
namespace SybeDor.Core.Enums
{
    public enum enumMobileAppVersion
    {
        ParentiOS = 0,
        ParentAndroid = 1,
        EmployeeiOS = 2,
        EmployeeAndroid = 3
    }
}
