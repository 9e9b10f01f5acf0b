using Android.Content;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Interface;

namespace SybeDor.Common.Android.Helper
{
    public static class PassCodeHelper
    {
        public static Intent GetPassCodeActivity(Intent intent, IStorageService storageService)
        {
            var passCode = storageService.GetStorageValue(Globals.UserPassCode);

            intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);

            if (string.IsNullOrEmpty(passCode) || passCode!.Length < 6)
            {
                intent.PutExtra("passCodeViewStatus", 2);
                intent.PutExtra("isFirstTime", true);
            }
            else
            {
                intent.PutExtra("passCodeViewStatus", 0);
            }

            return intent;
        }
    }
}
