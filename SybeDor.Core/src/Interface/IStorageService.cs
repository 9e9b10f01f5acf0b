/*
 * Declares string key-value storage with set, get and remove, plus a call returning the selected
 * municipalities as a model list.
 */
using System.Collections.Generic;
using SybeDor.Core.Models;

namespace SybeDor.Core.Interface
{
    public interface IStorageService
    {
        void SetStorageValue(string key, string value);
        string GetStorageValue(string key);
        void RemoveStorageValue(string key);
        List<MunicipalityModel> GetSelectedMunicipalities();
    }
}
