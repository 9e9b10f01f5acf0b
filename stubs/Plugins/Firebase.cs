/*
 * Stand-in for Xamarin.Firebase.Iid: the device's instance token, made once and kept in the
 * device's data folder, so it stays the same from one start to the next.
 */
using System;
using System.IO;

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        private static readonly object Lock = new object();

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token
        {
            get
            {
                var path = Path.Combine(Xamarin.Essentials.SecureStorage.DataDirectory, "firebase-token");
                lock (Lock)
                {
                    if (File.Exists(path))
                        return File.ReadAllText(path);
                    var token = Guid.NewGuid().ToString("N") + ":" + Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                    File.WriteAllText(path, token);
                    return token;
                }
            }
        }
    }
}
