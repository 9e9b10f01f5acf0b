/*
 * Applies the stored app language to the current thread's culture. If nothing is stored yet, it
 * picks Norwegian and saves that choice, so the language header that BravitixMobileClientConnection
 * sends is then filled. Only the calling thread's cultures change.
 */
using System.Globalization;
using System.Threading;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Interface;

namespace SybeDor.Core.Helper
{
    public class LanguageHelper
    {
        public static void SetAppLanguage(IStorageService storageService)
        {
            var selectedLanguage = storageService.GetStorageValue(Globals.MobileAppLanguage);
            CultureInfo selectedCulture;
            if (string.IsNullOrEmpty(selectedLanguage))
            {
                selectedCulture = new CultureInfo(Globals.LanguageNorwegian); // if there no language, then Norwegian by default
                storageService.SetStorageValue(Globals.MobileAppLanguage,
                    Globals.LanguageNorwegian);
            }
            else
            {
                selectedCulture = new CultureInfo(selectedLanguage);
            }

            // The UI culture drives resource lookup, while this specific culture drives date and
            // number formats.
            var selectedRegion = CultureInfo.CreateSpecificCulture(selectedCulture.Name);
            Thread.CurrentThread.CurrentUICulture = selectedCulture;
            Thread.CurrentThread.CurrentCulture = selectedRegion;
        }
    }
}
