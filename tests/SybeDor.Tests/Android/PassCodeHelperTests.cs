/*
 * PassCodeHelper: the pass code screen's intent asks for a new PIN unless a six-digit one is stored.
 */
using System.Collections.Generic;
using Android.Content;
using SybeDor.Common.Android.Helper;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Interface;
using SybeDor.Core.Models;
using Xunit;

namespace SybeDor.Tests.Android
{
    public class PassCodeHelperTests
    {
        /// <summary>
        /// An in-memory storage whose missing keys read as null, as unset storage would.
        /// </summary>
        private sealed class Storage : IStorageService
        {
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
            public void SetStorageValue(string key, string value) => Values[key] = value;
            public string GetStorageValue(string key) => Values.GetValueOrDefault(key);
            public void RemoveStorageValue(string key) => Values.Remove(key);
            public List<MunicipalityModel> GetSelectedMunicipalities() => new List<MunicipalityModel>();
        }

        /// <summary>
        /// No stored PIN, or a five-digit one, asks for a new PIN (status 2, first time). A
        /// six-digit PIN asks for the stored one (status 0).
        /// </summary>
        [Theory]
        [InlineData(null, 2, true)]
        [InlineData("12345", 2, true)]
        [InlineData("123456", 0, false)]
        public void AsksForANewPinUnlessASixDigitOneIsStored(string stored, int status, bool firstTime)
        {
            var storage = new Storage();
            if (stored != null) storage.SetStorageValue(Globals.UserPassCode, stored);

            var intent = PassCodeHelper.GetPassCodeActivity(new Intent(), storage);

            // The default of -1 makes a missing status extra fail rather than match.
            Assert.Equal(status, intent.GetIntExtra("passCodeViewStatus", -1));
            Assert.Equal(firstTime, intent.GetBooleanExtra("isFirstTime", false));
            // The pass code screen starts a new task and clears the old one.
            Assert.Equal(ActivityFlags.ClearTask | ActivityFlags.NewTask, intent.Flags);
        }
    }
}
