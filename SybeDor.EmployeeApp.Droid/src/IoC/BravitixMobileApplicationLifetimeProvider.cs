/*
 * Lifetime provider that keeps one T per application in LocalContext. TinyIoC reads and writes the
 * instance through GetObject and SetObject, and ReleaseObject disposes it when it implements
 * IDisposable.
 */
using TinyIoC;
using SybeDor.Core.Data.AppData;

namespace SybeDor.EmployeeApp.Droid.IoC
{
    public class BravitixMobileApplicationLifetimeProvider<T> : TinyIoCContainer.ITinyIoCObjectLifetimeProvider
        where T : class
    {
        public object GetObject()
        {
            return LocalContext.GetInstance<T>();
        }

        public void ReleaseObject()
        {
            var value = LocalContext.GetInstance<T>();
            if (value != null)
            {
                if (value is System.IDisposable)
                {
                    ((System.IDisposable)value).Dispose();
                }
                value = null;
            }
        }

        public void SetObject(object value)
        {
            LocalContext.SetInstance<T>(value);
        }
    }
}
