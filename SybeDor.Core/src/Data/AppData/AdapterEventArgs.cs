/*
 * Event data carrying a string key and a string payload.
 */
using System;

namespace SybeDor.Core.Data.AppData
{
    public class AdapterEventArgs : EventArgs
    {
        public string Key { get; set; }
        public string Data { get; set; }
    }
}
