using System;

namespace SybeDor.EmployeeApp.Core.Enums
{
    /// <summary>
    /// Enum for Absence documentation. the numbering starts at 0 due to the list
    /// than displays it using the index, despite the name, will return the enum
    /// value to the UI.
    /// </summary>
    public enum enumAbsenceDocumentation
    {
        None = 0, Documented = 1, Undocumented = 2, LocallyDocumented = 3
    }
}
