namespace SybeDor.Core.Enums
{
    /// <summary>
    /// Enum, that helps to determine User status with View, that actually handels UI and logic of select and confirmation new Pass Code value.
    /// </summary>
    public enum enumPassCodeViewStatus
    {
        /// <summary>
        /// Analize current User state and decide what format of UI and logic to show.
        /// </summary>
        AfterAppLaunch = 0,

        /// <summary>
        /// Default format for Pass Checking (One time check) and Setting PassCode value - Display Enter PassCode value and check it.
        /// </summary>
        Change = 1,

        /// <summary>
        /// For setting new PassCode - Select PassCode
        /// </summary>
        AddNew = 2,

        /// <summary>
        /// For setting new PassCode - Confirm PassCode by selecting it once more.
        /// </summary>
        ConfirmNew = 3
    }
}
