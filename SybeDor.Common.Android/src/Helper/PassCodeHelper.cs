/*
 * Prepares an intent for the pass code screen, choosing between creating a new code and entering
 * the stored one.
 */
using Android.Content;
using SybeDor.Common.Android.Common;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Enums;
using SybeDor.Core.Interface;

namespace SybeDor.Common.Android.Helper
{
    public static class PassCodeHelper
    {
        public static Intent GetPassCodeActivity(Intent intent, IStorageService storageService)
        {
            var passCode = storageService.GetStorageValue(Globals.UserPassCode);

            // ClearTask with NewTask makes the started activity the root of a fresh task.
            intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);

            // A code shorter than PinCodeDigitsCount counts as missing; if that count were 4, a
            // stored 3-character value leads to AddNew.
            if (string.IsNullOrEmpty(passCode) || passCode!.Length < Globals.PinCodeDigitsCount)
            {
                intent.PutExtra(IntentName.PassCodeStatus, (int)enumPassCodeViewStatus.AddNew);
                intent.PutExtra(IntentName.IsFirstTime, true);
            }
            else
            {
                intent.PutExtra(IntentName.PassCodeStatus, (int)enumPassCodeViewStatus.AfterAppLaunch);
            }

            return intent;
        }
    }
}
