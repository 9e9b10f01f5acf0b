namespace SybeDor.Core.Data.Dto
{
    /// <summary>
    /// Alternative channel for parent when he doesn't have BRAVITIX app. Alternative channels are email and SMS.
    /// </summary>
    public enum enumAlternativeForReceiversWithoutApp
    {
        /// <summary>
        /// Direct message in the school web site
        /// </summary>
        WebOnly = 0,
        /// <summary>
        /// Send an email
        /// </summary>
        Email = 1,
        /// <summary>
        /// Send a SMS
        /// </summary>
        Sms = 2
    }
}
