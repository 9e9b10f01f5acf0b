/*
 * Keeps string values in the device's Xamarin.Essentials secure storage behind synchronous
 * methods. The async SecureStorage calls run on a thread-pool task that is waited on, so callers
 * block until the platform store answers. The selected-municipalities list is stored as JSON under
 * a single key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SybeDor.Core.Data;
using SybeDor.Core.Interface;
using SybeDor.Core.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace SybeDor.Core.Service.StorageService
{
    public class StorageService : IStorageService
    {
        public void SetStorageValue(string key, string value) => Task.Run(async () => await SecureStorage.SetAsync(key, value)).Wait();
        
        public string GetStorageValue(string key)
        {
            try
            {
                var task = Task.Run(async () => await SecureStorage.GetAsync(key));
                task.Wait();
                return task.Result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// SecureStorage.Remove is synchronous, so it is called directly without a task.
        /// </summary>
        public void RemoveStorageValue(string key) => SecureStorage.Remove(key);


        public List<MunicipalityModel> GetSelectedMunicipalities()
        {
            var fromStorage = GetStorageValue(AppData.Globals.BravitixAppSelectedMunicipalitiesList);
            if (fromStorage != null)
            {
                // Empty lists come back for a missing key and for a body that parses to null, but
                // text that is not valid JSON throws.
                return JsonConvert.DeserializeObject<List<MunicipalityModel>>(fromStorage) ?? new List<MunicipalityModel>();
            }
            return new List<MunicipalityModel>();



        }

    }
}
