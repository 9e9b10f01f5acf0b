/*
 * Counts pass code attempts and builds their error text, with the limit set by
 * Globals.MaxPinCodeAttemptsCount. The count is kept in storage only for the pass code entry shown
 * at app start. Every other pass code view gets the maximum as its count, and that maps to the
 * plain wrong-code message.
 */
using System;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Enums;
using SybeDor.Core.Interface;
using SybeDor.Translations;

namespace SybeDor.Core.Helper
{
    public static class PassCodeCommonHelper
    {
        public static int GetAttemptsCount(IStorageService storageService, enumPassCodeViewStatus passCodeViewStatus)
        {
            if (passCodeViewStatus != enumPassCodeViewStatus.AfterAppLaunch)
                return Globals.MaxPinCodeAttemptsCount;

            var userAttemptsForPassCode =
                storageService.GetStorageValue(Globals.UserPassCodeEnterAttempts);
            // The returned count includes the attempt being made: nothing stored gives 1, and a
            // stored 3 gives 4.
            return !string.IsNullOrEmpty(userAttemptsForPassCode) ? int.Parse(userAttemptsForPassCode) + 1 : 1;
        }

        public static void SetAttemptsCount(IStorageService storageService, int attemptsCount,
            enumPassCodeViewStatus passCodeViewStatus)
        {
            if (passCodeViewStatus != enumPassCodeViewStatus.AfterAppLaunch)
                return;

            // Reaching the limit stores an empty string, which resets the next GetAttemptsCount to
            // 1.
            storageService.SetStorageValue(Globals.UserPassCodeEnterAttempts,
                attemptsCount < Globals.MaxPinCodeAttemptsCount ? attemptsCount.ToString() : string.Empty);
        }

        public static string GetPassCodeErrorMessageByAttemptsCount(int attemptsCount)
        {
            var triesLeft = Globals.MaxPinCodeAttemptsCount - attemptsCount;
            // With the limit 5, an attempt count of 4 leaves 1 try and gets the last-try text. A
            // count of 2 gets the wrong-code text plus "3 attempts left".
            if (attemptsCount != Globals.MaxPinCodeAttemptsCount)
                return triesLeft == 1
                    ? AppResources.Pincode_LastTry
                    : $"{AppResources.Pincode_Wrong} {String.Format(AppResources.Pincode_AttemptsLeft, triesLeft)}";

            return AppResources.Pincode_Wrong;
        }
    }
}
