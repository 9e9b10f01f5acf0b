/*
 * Receives fingerprint scan results for PassCodeActivity and turns them into calls on that
 * activity or into alert dialogs. A recognised finger leads to FingerPrintSuccess followed by
 * ChangeActivityAfterPassCodeSuccess, and an unrecognised one leads to FingerPrintError. Errors
 * and help messages show an alert, except those whose code equals ErrorCanceled, which are dropped
 * silently.
 */
using AndroidX.Core.Hardware.Fingerprint;

using SybeDor.Common.Android.Helper;
using SybeDor.EmployeeApp.Droid.Activities;

namespace SybeDor.EmployeeApp.Droid.Helper
{
    internal class FingerPrintHelper : FingerprintManagerCompat.AuthenticationCallback
    {
        private const int ErrorCanceled = 5;

        private readonly PassCodeActivity _activity;

        private static readonly byte[] SecretBytes = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };

        public FingerPrintHelper(PassCodeActivity passCodeActivity)
        {
            _activity = passCodeActivity;
        }

        public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
        {
            // When the scan was tied to a cipher, running DoFinal proves that the key unlocked by
            // the fingerprint is usable. A padding or block size failure shows an alert and is
            // then treated as a failed scan.
            if (result.CryptoObject.Cipher != null)
            {
                try
                {
                    result.CryptoObject.Cipher.DoFinal(SecretBytes);
                    ReportSuccess();
                }
                catch (Javax.Crypto.BadPaddingException)
                {
                    AlertHelper.CreateDefaultAlertController(_activity, string.Empty, "<b>Crypt error (bad padding)</b>".FromHtml());
                    ReportAuthenticationFailed();
                }
                catch (Javax.Crypto.IllegalBlockSizeException)
                {
                    AlertHelper.CreateDefaultAlertController(_activity, string.Empty, "<b>Crypt error (illegal block size)</b>".FromHtml());
                    ReportAuthenticationFailed();
                }
            }
            else
            {
                // Without a cipher, the recognised finger alone counts as success.
                ReportSuccess();
            }
        }

        private void ReportSuccess()
        {
            _activity.FingerPrintSuccess();
            _activity.ChangeActivityAfterPassCodeSuccess();
        }

        private void ReportScanFailure(int errMsgId, string errorMessage)
        {
            if (errMsgId == ErrorCanceled)
            {
                return;
            }
            AlertHelper.CreateDefaultAlertController(_activity, string.Empty, $"<b>{errorMessage}</b>".FromHtml());
        }

        private void ReportAuthenticationFailed()
        {
            _activity.FingerPrintError();
        }

        public override void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
        {
            if (errMsgId == ErrorCanceled)
            {
                return;
            }
            AlertHelper.CreateDefaultAlertController(_activity, string.Empty, $"<b>{errString}</b>".FromHtml());
        }

        /// <summary>
        /// Invoked when fingerprint is not recognized, doesn't fire once tries exceeded, locked out error happens on onAuthenticationError then
        /// </summary>
        public override void OnAuthenticationFailed()
        {
            ReportAuthenticationFailed();
        }

        public override void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString)
        {
            // Help codes go through the same ErrorCanceled check, so a help message with that
            // number shows no alert.
            ReportScanFailure(helpMsgId, helpString.ToString());
        }
    }
}
