/*
 * Loads the municipality lists for the parent app and the employee app, each returned as a
 * string-to-string dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SybeDor.Core.Interface
{
    public interface IMunicipalityService
    {
        Task<Dictionary<string, string>> GetMunicipalitiesForParentApp();
        Task<Dictionary<string, string>> GetMunicipalitiesForEmployeeApp();
    }
}
