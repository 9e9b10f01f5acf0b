/*
 * Returns at once when all permissions are granted; otherwise it requests them and waits on a
 * caller-supplied TaskCompletionSource.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace SybeDor.Common.Android.Helper
{
    public static class PermissionHelper
    {
        public static async Task<bool> CheckAndWaitForPermissions(global::Android.App.Activity activity, TaskCompletionSource<bool> taskCompletionSource, string[] permissions)
        {
            if (ArePermissionsGranted(activity, permissions))
                return true;

            activity.RequestPermissions(permissions, 1);

            // This method never completes the source; the caller must set its result, for example
            // from OnRequestPermissionsResult for request code 1, or the await never finishes.
            return await taskCompletionSource.Task;
        }

        private static bool ArePermissionsGranted(Context context, string[] permissions)
        {
            // Below API 23 permissions are granted at install, so no runtime check applies.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                return true;

            return permissions.All(x => context.PackageManager?.CheckPermission(x, context.PackageName) != Permission.Denied);
        }
    }
}
