/*
 * PassCodeCommonHelper's attempt count and error texts, LanguageHelper's stored language, and the
 * English and Norwegian texts from SybeDor.Translations that both follow.
 */
using System.Globalization;
using SybeDor.Core.Enums;
using SybeDor.Core.Helper;
using SybeDor.Core.Service.StorageService;
using SybeDor.Translations;
using Xunit;

namespace SybeDor.Tests.Core
{
    [Collection(DeviceStorage.Collection)]
    public class PassCodeAndLanguageTests
    {
        private readonly StorageService _storage = new StorageService();

        [Fact]
        public void AttemptsAtAppStartAreCountedAndResetAtTheLimit()
        {
            // Clears any count left by an earlier test, since the storage file is shared.
            _storage.RemoveStorageValue(AppData.Globals.UserPassCodeEnterAttempts);
            const enumPassCodeViewStatus atStart = enumPassCodeViewStatus.AfterAppLaunch;
            // With nothing stored, the count is 1, which is the attempt now being made.
            Assert.Equal(1, PassCodeCommonHelper.GetAttemptsCount(_storage, atStart));

            // Set stores the failures so far, and Get returns that number plus one: storing 1
            // reads back 2, and storing 4 reads back 5.
            PassCodeCommonHelper.SetAttemptsCount(_storage, 1, atStart);
            Assert.Equal(2, PassCodeCommonHelper.GetAttemptsCount(_storage, atStart));
            PassCodeCommonHelper.SetAttemptsCount(_storage, 4, atStart);
            Assert.Equal(5, PassCodeCommonHelper.GetAttemptsCount(_storage, atStart));

            // Storing the maximum resets the count, so the next read starts again at 1.
            PassCodeCommonHelper.SetAttemptsCount(_storage, AppData.Globals.MaxPinCodeAttemptsCount, atStart);
            Assert.Equal(1, PassCodeCommonHelper.GetAttemptsCount(_storage, atStart));
        }

        [Fact]
        public void OtherPassCodeViewsAreNotCounted()
        {
            _storage.RemoveStorageValue(AppData.Globals.UserPassCodeEnterAttempts);
            // Views other than the one shown at app launch store nothing at all.
            PassCodeCommonHelper.SetAttemptsCount(_storage, 2, enumPassCodeViewStatus.Change);

            Assert.Null(_storage.GetStorageValue(AppData.Globals.UserPassCodeEnterAttempts));
            // Reading for such a view returns the maximum.
            Assert.Equal(AppData.Globals.MaxPinCodeAttemptsCount,
                PassCodeCommonHelper.GetAttemptsCount(_storage, enumPassCodeViewStatus.ConfirmNew));
        }

        /// <summary>
        /// The remaining attempts are worked out from the count: 3 gives 2 left, 4 gives the
        /// last-try text, and 5 gives the bare message.
        /// </summary>
        [Theory]
        [InlineData(3, "Wrong PIN code. 2 attempts left.")]
        [InlineData(4, "Wrong PIN code. This is your last try.")]
        [InlineData(5, "Wrong PIN code.")]
        public void ErrorTextFollowsTheAttempts(int attempts, string expected)
        {
            using (DeviceStorage.UseCulture("en-US"))
                Assert.Equal(expected, PassCodeCommonHelper.GetPassCodeErrorMessageByAttemptsCount(attempts));
        }

        [Fact]
        public void NorwegianIsTheStoredDefaultAndEnglishFollowsTheChoice()
        {
            using (DeviceStorage.UseCulture("en-US"))
            {
                _storage.RemoveStorageValue(AppData.Globals.MobileAppLanguage);
                // Even with en-US active, a missing stored language is written as nb-NO, and both
                // cultures are switched to it.
                LanguageHelper.SetAppLanguage(_storage);
                Assert.Equal("nb-NO", _storage.GetStorageValue(AppData.Globals.MobileAppLanguage));
                Assert.Equal("nb-NO", CultureInfo.CurrentUICulture.Name);
                Assert.Equal("nb-NO", CultureInfo.CurrentCulture.Name);
                Assert.Equal("Avbryt", AppResources.Common_Cancel);
                // A name with no Norwegian text falls back to English.
                Assert.Equal("Employee", AppResources.Role_Employee);

                // Storing the English choice and calling again switches the cultures and the texts
                // back to English.
                _storage.SetStorageValue(AppData.Globals.MobileAppLanguage, AppData.Globals.LanguageEnglish);
                LanguageHelper.SetAppLanguage(_storage);
                Assert.Equal("en-US", CultureInfo.CurrentUICulture.Name);
                Assert.Equal("Cancel", AppResources.Common_Cancel);
            }
        }

        [Theory]
        [InlineData(typeof(AppResources), "")]
        [InlineData(typeof(AppResources_nb_NO), "nb-NO")]
        public void EveryDesignerNameHasItsOwnText(System.Type designer, string language)
        {
            // The arguments create the set if needed but do not fall back to parent cultures, so
            // only texts defined for that culture itself count; the empty name selects the neutral
            // set.
            var texts = AppResources.ResourceManager.GetResourceSet(new CultureInfo(language), true, false);
            foreach (var property in designer.GetProperties())
            {
                // Only string properties are texts, so ResourceManager and Culture are skipped.
                if (property.PropertyType == typeof(string))
                    Assert.False(string.IsNullOrEmpty(texts.GetString(property.Name)), property.Name);
            }
        }
    }
}
