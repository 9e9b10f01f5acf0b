/*
 * Pass code keypad buttons; each digit's value equals the digit, with Cancel at 10 and Delete at
 * 11.
 */
namespace SybeDor.Common.Android.Enums
{
    public enum enumPassCodeButtons
    {
        Zero = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Cancel = 10,
        Delete = 11
    }
}
