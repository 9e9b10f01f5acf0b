/*
 * Stand-in for Mono.Android's Java bridge: Java.Lang (Object, ICharSequence, String), Java.IO.File,
 * Javax.Crypto and Android.Runtime. Values of the project wrap plain .NET values; nothing crosses
 * to a Java VM.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Java.Lang
{
    public class Object : IDisposable
    {
        private readonly object _value;

        public Object() { }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { Handle = handle; }

        private Object(object value) { _value = value; }

        public IntPtr Handle { get; }

        /// <summary>
        /// Only stops finalization; Mono.Android's Dispose also releases the reference to the Java
        /// peer.
        /// </summary>
        public void Dispose() => GC.SuppressFinalize(this);

        public override string ToString() => _value?.ToString() ?? base.ToString();

        public override bool Equals(object obj) => _value != null && obj is Object other ? Equals(_value, other._value) : base.Equals(obj);

        public override int GetHashCode() => _value?.GetHashCode() ?? base.GetHashCode();

        public static implicit operator Object(int value) => new Object(value);
        public static implicit operator Object(long value) => new Object(value);
        public static implicit operator Object(bool value) => new Object(value);
        public static implicit operator Object(string value) => value == null ? null : new Object(value);
        public static explicit operator int(Object value) => Convert.ToInt32(value._value);
        public static explicit operator long(Object value) => Convert.ToInt64(value._value);
        public static explicit operator bool(Object value) => (bool)value._value;
        public static explicit operator string(Object value) => value?._value?.ToString();
    }

    public interface ICharSequence : IEnumerable<char>
    {
        string ToString();
    }

    public class String : Object, ICharSequence
    {
        private readonly string _text;

        public String(string text) { _text = text ?? string.Empty; }

        public override string ToString() => _text;
        public IEnumerator<char> GetEnumerator() => _text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }

        public string Path { get; }

        /// <summary>Files of the device's data folder are readable as they are.</summary>
        public bool SetReadable(bool readable) => System.IO.File.Exists(Path);

        public override string ToString() => Path;
    }
}

namespace Java.Security
{
    public interface IKey
    {
        string Algorithm { get; }
        byte[] GetEncoded();
    }
}

namespace Javax.Crypto
{
    public class BadPaddingException : Java.Lang.Exception { }

    public class IllegalBlockSizeException : Java.Lang.Exception { }

    public enum CipherMode { EncryptMode = 1 }

    public interface ISecretKey : Java.Security.IKey { }

    /// <summary>Makes AES keys, as the device's key store does for the fingerprint.</summary>
    public class KeyGenerator : Java.Lang.Object
    {
        private KeyGenerator(string algorithm) { Algorithm = algorithm; }

        public string Algorithm { get; }

        public static KeyGenerator GetInstance(string algorithm) =>
            string.Equals(algorithm, "AES", StringComparison.OrdinalIgnoreCase) ? new KeyGenerator("AES")
                : throw new Java.Lang.Exception($"{algorithm} KeyGenerator not available");

        public ISecretKey GenerateKey() => new SecretKey(Algorithm, System.Security.Cryptography.RandomNumberGenerator.GetBytes(32));

        private sealed class SecretKey : Java.Lang.Object, ISecretKey
        {
            private readonly byte[] _key;

            public SecretKey(string algorithm, byte[] key)
            {
                Algorithm = algorithm;
                _key = key;
            }

            public string Algorithm { get; }
            public byte[] GetEncoded() => (byte[])_key.Clone();
        }
    }

    /// <summary>AES (CBC, PKCS7 padding) encryption with the key it is given and a fresh IV each time.</summary>
    public class Cipher : Java.Lang.Object
    {
        private System.Security.Cryptography.Aes _aes;

        private Cipher() { }

        /// <summary>
        /// Any transformation that starts with AES is accepted and its mode and padding are
        /// ignored; Java's Cipher honours them, as in AES/GCM/NoPadding.
        /// </summary>
        public static Cipher GetInstance(string transformation) =>
            transformation.StartsWith("AES", StringComparison.OrdinalIgnoreCase) ? new Cipher()
                : throw new Java.Lang.Exception($"Cannot find any provider supporting {transformation}");

        /// <summary>
        /// The mode is not read, so the cipher always encrypts; Java's Cipher decrypts when
        /// initialized in DECRYPT_MODE.
        /// </summary>
        public void Init(CipherMode opmode, Java.Security.IKey key)
        {
            _aes = System.Security.Cryptography.Aes.Create();
            _aes.Key = key.GetEncoded();
        }

        public byte[] DoFinal(byte[] input)
        {
            // An uninitialized cipher throws a plain Java.Lang.Exception here, where Java's Cipher
            // throws IllegalStateException.
            if (_aes == null)
                throw new Java.Lang.Exception("Cipher not initialized");
            // A new IV is drawn on every DoFinal and is not handed back; Java's Cipher fixes the
            // IV at Init and exposes it through GetIV.
            _aes.GenerateIV();
            return _aes.EncryptCbc(input, _aes.IV);
        }
    }
}
