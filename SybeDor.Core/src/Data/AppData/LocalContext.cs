/*
 * Keeps one object per type for the whole process. GetInstance returns the first stored object
 * assignable to T, and SetInstance ignores a type that is already present.
 */
using System.Collections.Generic;
using System.Linq;

namespace SybeDor.Core.Data.AppData
{
    public static class LocalContext
    {
        private static List<object> _storage = new List<object>();

        public static T GetInstance<T>() where T : class => _storage.FirstOrDefault(x => x is T) as T;

        public static void SetInstance<T>(object instance) where T : class
        {
            if (GetInstance<T>() == null) _storage.Add((T)instance);
        }
    }
}
