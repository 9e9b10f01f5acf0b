namespace SybeDor.Core.Enums
{
    /// <summary>
    /// Enum that represents User application types
    /// </summary>
    public enum enumAppType
    {
        /// <summary>
        /// User application
        /// </summary>
        ParentApp = 0,

        /// <summary>
        /// Employee application
        /// </summary>
        EmployeeApp = 1
    }
}
