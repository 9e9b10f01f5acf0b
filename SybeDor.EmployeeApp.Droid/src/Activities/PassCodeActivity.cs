/*
 * The PIN pad. passCodeViewStatus (enumPassCodeViewStatus) tells what it asks for: the PIN at app
 * start, counting wrong attempts in storage (PassCodeCommonHelper) and logging out, PIN removed,
 * when they run out; the current PIN before a change; a new PIN, then its confirmation, which on a
 * mismatch starts the new PIN again. At start, with the fingerprint switched on in the settings,
 * the sensor can stand in for the PIN (FingerPrintHelper). A PIN entered at start, or set for the
 * first time, opens the school list, or the force-update screen when the server has a newer app.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.Core.Hardware.Fingerprint;
using Javax.Crypto;
using SybeDor.Common.Android.Common;
using SybeDor.Common.Android.Enums;
using SybeDor.Common.Android.Helper;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Enums;
using SybeDor.Core.Helper;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Helper;
using SybeDor.Translations;
using Xamarin.Essentials;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    /// <summary>
    /// The twelve grid cells map by position to PadButtons, and each tap edits _enteredPassCode.
    /// When it reaches Globals.PinCodeDigitsCount, CheckPassCode compares it according to _status
    /// and moves on through SetStatus. Change goes to AddNew, AddNew to ConfirmNew, and a mismatch
    /// at ConfirmNew goes back to AddNew. _newPassCode carries the first entry from AddNew to
    /// ConfirmNew. The fingerprint scan lives between OnResume, which starts it, and OnPause, which
    /// cancels it.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PassCodeActivity : BravitixEmployeeBaseActivity
    {
        /// <summary>
        /// The order follows the grid, three per row, with Cancel, Zero and Delete as the last row.
        /// The code relies on each digit button having its digit as its value, up to Nine, and on
        /// Cancel and Delete being above Nine.
        /// </summary>
        static readonly enumPassCodeButtons[] PadButtons =
        {
            enumPassCodeButtons.One, enumPassCodeButtons.Two, enumPassCodeButtons.Three,
            enumPassCodeButtons.Four, enumPassCodeButtons.Five, enumPassCodeButtons.Six,
            enumPassCodeButtons.Seven, enumPassCodeButtons.Eight, enumPassCodeButtons.Nine,
            enumPassCodeButtons.Cancel, enumPassCodeButtons.Zero, enumPassCodeButtons.Delete
        };

        TextView _titleTextView;
        TextView _digitsTextView;
        TextView _errorTextView;
        enumPassCodeViewStatus _status;
        bool _isFirstTime;
        /// <summary>
        /// Cleared before every check, so each attempt starts from no digits.
        /// </summary>
        string _enteredPassCode = string.Empty;
        string _newPassCode;
        CancellationSignal _fingerprintCancellation;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_pass_code);
            // Without the extra, the pad asks for the PIN at start.
            _status = (enumPassCodeViewStatus)Intent.GetIntExtra(IntentName.PassCodeStatus, (int)enumPassCodeViewStatus.AfterAppLaunch);
            _isFirstTime = Intent.GetBooleanExtra(IntentName.IsFirstTime, false);

            _titleTextView = FindViewById<TextView>(Resource.Id.passcode_textview_title);
            _digitsTextView = FindViewById<TextView>(Resource.Id.passcode_textview_digits);
            _errorTextView = FindViewById<TextView>(Resource.Id.passcode_textview_error);

            // Cancel is hidden where the PIN cannot be skipped: at start and when setting the first PIN.
            var padItems = PadButtons.Select(b => b <= enumPassCodeButtons.Nine ? ((int)b).ToString()
                : b == enumPassCodeButtons.Cancel ? AppResources.Common_Cancel : AppResources.Common_Delete).ToList();
            var pad = FindViewById<GridView>(Resource.Id.passcode_gridview);
            // The Cancel cell's index in PadButtons (9) tells the adapter which cell is Cancel.
            pad.Adapter = new PassCodeAdapter(this, padItems, Tuple.Create(_status, Array.IndexOf(PadButtons, enumPassCodeButtons.Cancel)), _isFirstTime);
            pad.ItemClick += PadOnItemClick;

            SetStatus(_status);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Scans only at start, and only when the stored setting equals Globals.True.
            if (_status == enumPassCodeViewStatus.AfterAppLaunch && StorageService.GetStorageValue(Globals.TouchIdEnabled) == Globals.True)
                StartFingerprintScan();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Stops the sensor while the screen is in the background; OnResume makes a new signal.
            _fingerprintCancellation?.Cancel();
        }

        void StartFingerprintScan()
        {
            // A new AES key is generated on every scan and is not kept; the cipher only gives
            // Authenticate a CryptoObject.
            var cipher = Cipher.GetInstance("AES/CBC/PKCS7Padding");
            cipher.Init(CipherMode.EncryptMode, KeyGenerator.GetInstance("AES").GenerateKey());
            _fingerprintCancellation = new CancellationSignal();
            FingerprintManagerCompat.From(this).Authenticate(new FingerprintManagerCompat.CryptoObject(cipher), 0, _fingerprintCancellation, new FingerPrintHelper(this), null);
        }

        void SetStatus(enumPassCodeViewStatus status)
        {
            _status = status;
            switch (status)
            {
                case enumPassCodeViewStatus.AfterAppLaunch:
                    _titleTextView.Text = StorageService.GetStorageValue(Globals.TouchIdEnabled) == Globals.True
                        ? AppResources.TouchId_PincodeOrTouchId : AppResources.TouchId_EnterPasCode;
                    break;
                case enumPassCodeViewStatus.Change:
                    _titleTextView.Text = AppResources.Pincode_TypeCurrent;
                    break;
                case enumPassCodeViewStatus.AddNew:
                    _titleTextView.Text = AppResources.Pincode_AddNew;
                    break;
                // Default covers ConfirmNew.
                default:
                    _titleTextView.Text = AppResources.Pincode_ConfirmNew;
                    break;
            }
        }

        async void PadOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var button = PadButtons[e.Position];
            if (button == enumPassCodeButtons.Cancel)
            {
                Finish();
                return;
            }

            // Delete on an empty entry leaves it empty, because of Math.Max; "123" becomes "12". A
            // digit appends its numeric value.
            _enteredPassCode = button == enumPassCodeButtons.Delete
                ? _enteredPassCode.Substring(0, Math.Max(0, _enteredPassCode.Length - 1))
                : _enteredPassCode + (int)button;
            ShowDigits();

            // Checks at exactly the digit count, and the entry is cleared before any further
            // digits can build up.
            if (_enteredPassCode.Length == Globals.PinCodeDigitsCount)
                await CheckPassCode();
        }

        void ShowDigits() =>
            _digitsTextView.Text = new string('●', _enteredPassCode.Length) + new string('○', Globals.PinCodeDigitsCount - _enteredPassCode.Length);

        async Task CheckPassCode()
        {
            var passCode = _enteredPassCode;
            var storedPassCode = StorageService.GetStorageValue(Globals.UserPassCode);
            // Copied and cleared before any await, so a tap during the check starts a new entry.
            _enteredPassCode = string.Empty;
            _errorTextView.Text = string.Empty;

            switch (_status)
            {
                case enumPassCodeViewStatus.AfterAppLaunch:
                case enumPassCodeViewStatus.Change:
                    // Change checks against the same stored PIN as start, but goes on to AddNew
                    // instead of leaving.
                    if (passCode != storedPassCode)
                    {
                        await WrongPassCode();
                    }
                    else if (_status == enumPassCodeViewStatus.AfterAppLaunch)
                    {
                        // A correct PIN at start resets the stored counter to 0.
                        PassCodeCommonHelper.SetAttemptsCount(StorageService, 0, _status);
                        ChangeActivityAfterPassCodeSuccess();
                    }
                    else
                    {
                        SetStatus(enumPassCodeViewStatus.AddNew);
                    }
                    break;
                case enumPassCodeViewStatus.AddNew:
                    // A new PIN equal to the current one is refused, and the status stays AddNew.
                    if (passCode == storedPassCode)
                    {
                        _errorTextView.Text = AppResources.Pincode_OldPasswordEntered;
                        break;
                    }
                    _newPassCode = passCode;
                    SetStatus(enumPassCodeViewStatus.ConfirmNew);
                    break;
                default:
                    // At ConfirmNew, a mismatch returns to AddNew; the next entry there replaces
                    // _newPassCode.
                    if (passCode != _newPassCode)
                    {
                        _errorTextView.Text = AppResources.Pincode_NotSame;
                        SetStatus(enumPassCodeViewStatus.AddNew);
                        break;
                    }
                    StorageService.SetStorageValue(Globals.UserPassCode, passCode);
                    // The first PIN opens the app the same way as a correct PIN at start. A
                    // changed PIN shows an alert whose button finishes this screen.
                    if (_isFirstTime)
                        ChangeActivityAfterPassCodeSuccess();
                    else
                        AlertHelper.CreateDefaultAlertController(this, string.Empty, AppResources.Pincode_ChangedSuccessfully, Finish);
                    break;
            }
            // Redraws the dots, all empty now that the entry is cleared.
            ShowDigits();
        }

        async Task WrongPassCode()
        {
            var attemptsCount = PassCodeCommonHelper.GetAttemptsCount(StorageService, _status);
            // Writes back the same count it read. That count is then compared with
            // Globals.MaxPinCodeAttemptsCount and picks the error text.
            PassCodeCommonHelper.SetAttemptsCount(StorageService, attemptsCount, _status);

            // Only the PIN at start counts attempts; the other views always get the maximum.
            if (_status == enumPassCodeViewStatus.AfterAppLaunch && attemptsCount >= Globals.MaxPinCodeAttemptsCount)
            {
                await LogOut(true);
                // Returns so that no error text is set after the logout.
                return;
            }
            _errorTextView.Text = PassCodeCommonHelper.GetPassCodeErrorMessageByAttemptsCount(attemptsCount);
        }

        /// <summary>
        /// Only resets the attempt counter and clears the error; it opens no screen itself.
        /// </summary>
        public void FingerPrintSuccess()
        {
            PassCodeCommonHelper.SetAttemptsCount(StorageService, 0, _status);
            _errorTextView.Text = string.Empty;
        }

        public void FingerPrintError() => _errorTextView.Text = AppResources.TouchId_NotRecognized;

        public async void ChangeActivityAfterPassCodeSuccess()
        {
            var version = await ExecuteWithExceptionHandlingAsync(() => MobileUserService.GetMobileAppVersion(enumMobileAppVersion.EmployeeAndroid));
            // A failed version call leaves the user on the PIN screen.
            if (version == null)
                return;

            // Only major and minor are compared. Server 2.5 against app 2.4 gives the force-update
            // screen; 2.4 against app 2.4.9 gives the school list.
            StartActivity(new Version(version.Item1, version.Item2) > new Version(AppInfo.Version.Major, AppInfo.Version.Minor)
                ? InformationViewHelper.GetInformationViewIntentByType(this, enumInformationViewActivityType.ForceUpdate)
                : new Intent(this, typeof(SchoolsActivity)));
            // Finished, so back does not return to the PIN pad.
            Finish();
        }
    }
}
