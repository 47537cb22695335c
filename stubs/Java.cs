/*
 * Stand-in for IKVM's Java class library, which no registry here serves. It holds only the Java
 * members that AES_GCM.cs and Signer.cs call, and does their work with .NET and Portable.BouncyCastle:
 * PKCS#12 loading, SHA256withRSA, SHA-256 and AES key generation. Failures surface as the Java
 * exceptions that the Java API throws, so a caller's catch of java.lang.Exception keeps its meaning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

namespace java.lang
{
    public class Object
    {
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message) { }

        public void printStackTrace()
        {
            Console.Error.WriteLine(ToString());
        }
    }

    public class Exception : Throwable
    {
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }

    public class Error : Throwable
    {
        public Error(System.Exception cause) : base(cause.ToString()) { }
    }

    public class StringBuffer : Object
    {
        private readonly StringBuilder text = new StringBuilder();

        public StringBuffer append(string s)
        {
            text.Append(s);
            return this;
        }

        public string toString()
        {
            return text.ToString();
        }
    }

    public static class Integer
    {
        /// <summary>
        /// Unlike Java, which falls back to radix 10 when the radix lies outside 2 to 36, this stub
        /// takes the radix as given, with no range check.
        /// </summary>
        public static string toString(int i, int radix)
        {
            if (i == 0) return "0";
            string digits = "";
            long n = Math.Abs((long)i);
            for (; n > 0; n /= radix) digits = Character.forDigit((int)(n % radix)) + digits;
            return (i < 0 ? "-" : "") + digits;
        }
    }

    public static class Character
    {
        internal static char forDigit(int d)
        {
            return (char)(d < 10 ? '0' + d : 'a' + d - 10);
        }

        public static int digit(char ch, int radix)
        {
            int d = char.IsDigit(ch) ? ch - '0' : char.IsLetter(ch) ? char.ToLowerInvariant(ch) - 'a' + 10 : -1;
            return d >= 0 && d < radix ? d : -1;
        }
    }
}

namespace java.util
{
    public class NoSuchElementException : java.lang.RuntimeException
    {
        public NoSuchElementException(string message) : base(message) { }
    }

    public interface Enumeration
    {
        object nextElement();
    }

    internal class ListEnumeration : Enumeration
    {
        private readonly Queue<object> items;

        internal ListEnumeration(IEnumerable<object> items)
        {
            this.items = new Queue<object>(items);
        }

        public object nextElement()
        {
            if (items.Count == 0) throw new NoSuchElementException("no more elements");
            return items.Dequeue();
        }
    }

    public static class Arrays
    {
        public static byte[] copyOfRange(byte[] original, int from, int to)
        {
            // Java throws IllegalArgumentException when from is greater than to. Here the negative
            // length fails as a .NET exception that is not a java.lang.Throwable.
            byte[] copy = new byte[to - from];
            Array.Copy(original, from, copy, 0, Math.Min(original.Length, to) - from);
            return copy;
        }
    }
}

namespace java.io
{
    public class IOException : java.lang.Exception
    {
        public IOException(string message) : base(message) { }
    }

    public class InputStream : java.lang.Object
    {
        internal byte[] bytes;

        /// <summary>The bytes were read whole when the stream was made; closing lets them go.</summary>
        public void close()
        {
            bytes = null;
        }
    }

    public class ByteArrayInputStream : InputStream
    {
        public ByteArrayInputStream(byte[] buf)
        {
            bytes = buf;
        }
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(string name)
        {
            try
            {
                bytes = System.IO.File.ReadAllBytes(name);
            }
            catch (System.Exception e)
            {
                throw new IOException(e.Message);
            }
        }
    }
}

namespace java.security
{
    public class GeneralSecurityException : java.lang.Exception
    {
        public GeneralSecurityException(string message) : base(message) { }
    }

    public interface Key
    {
        byte[] getEncoded();
    }

    public interface PrivateKey : Key
    {
    }

    internal class BouncyPrivateKey : PrivateKey
    {
        internal readonly AsymmetricKeyParameter key;

        internal BouncyPrivateKey(AsymmetricKeyParameter key)
        {
            this.key = key;
        }

        public byte[] getEncoded()
        {
            return PrivateKeyInfoFactory.CreatePrivateKeyInfo(key).GetDerEncoded();
        }
    }

    public class KeyStore : java.lang.Object
    {
        private Pkcs12Store store;

        public static KeyStore getInstance(string type)
        {
            if (!type.Equals("PKCS12", StringComparison.OrdinalIgnoreCase))
                throw new GeneralSecurityException(type + " not found");
            return new KeyStore();
        }

        public void load(java.io.InputStream stream, char[] password)
        {
            try
            {
                store = new Pkcs12StoreBuilder().Build();
                // Java's load treats a null stream as a request for a new empty keystore. In this
                // stub a null stream fails inside the try and comes out as an IOException.
                store.Load(new System.IO.MemoryStream(stream.bytes), password);
            }
            catch (System.Exception e)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        public java.util.Enumeration aliases()
        {
            return new java.util.ListEnumeration(store.Aliases.Cast<object>());
        }

        public Key getKey(string alias, char[] password)
        {
            // The password argument is ignored: the key is taken with the store password given to
            // load. Java's getKey uses this password to recover the key and throws
            // UnrecoverableKeyException when it is wrong.
            AsymmetricKeyEntry entry = store.GetKey(alias);
            return entry == null ? null : new BouncyPrivateKey(entry.Key);
        }
    }

    public class Signature : java.lang.Object
    {
        private readonly ISigner signer;

        private Signature(ISigner signer)
        {
            this.signer = signer;
        }

        public static Signature getInstance(string algorithm)
        {
            try
            {
                return new Signature(SignerUtilities.GetSigner(algorithm));
            }
            catch (SecurityUtilityException e)
            {
                throw new GeneralSecurityException(e.Message);
            }
        }

        public void initSign(PrivateKey key)
        {
            BouncyPrivateKey bouncy = key as BouncyPrivateKey;
            if (bouncy == null) throw new GeneralSecurityException("InvalidKeyException: no private key");
            signer.Init(true, bouncy.key);
        }

        public void update(byte[] data, int off, int len)
        {
            signer.BlockUpdate(data, off, len);
        }

        public byte[] sign()
        {
            return signer.GenerateSignature();
        }
    }

    public class MessageDigest : java.lang.Object
    {
        private readonly IDigest engine;

        private MessageDigest(IDigest digest)
        {
            this.engine = digest;
        }

        public static MessageDigest getInstance(string algorithm)
        {
            try
            {
                return new MessageDigest(DigestUtilities.GetDigest(algorithm));
            }
            catch (SecurityUtilityException e)
            {
                throw new GeneralSecurityException(e.Message);
            }
        }

        public void reset()
        {
            engine.Reset();
        }

        public int getDigestLength()
        {
            return engine.GetDigestSize();
        }

        public byte[] digest(byte[] input)
        {
            return DigestUtilities.DoFinal(engine, input);
        }
    }
}

namespace javax.crypto
{
    public interface SecretKey : java.security.Key
    {
    }

    internal class RawSecretKey : SecretKey
    {
        private readonly byte[] encoded;

        internal RawSecretKey(byte[] encoded)
        {
            this.encoded = encoded;
        }

        public byte[] getEncoded()
        {
            return (byte[])encoded.Clone();
        }
    }

    public class KeyGenerator : java.lang.Object
    {
        private int keySizeBits = 128;

        public static KeyGenerator getInstance(string algorithm)
        {
            // The algorithm name is ignored, so any name gives a generator of random bytes, where
            // Java throws NoSuchAlgorithmException for an unknown algorithm.
            return new KeyGenerator();
        }

        public void init(int keysize)
        {
            // Java's AES generator rejects sizes other than 128, 192 and 256 bits, but this stub
            // keeps any size. For example, init(100) gives a 12-byte key, since 100 / 8 is 12.
            keySizeBits = keysize;
        }

        public SecretKey generateKey()
        {
            byte[] key = new byte[keySizeBits / 8];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                rng.GetBytes(key);
            return new RawSecretKey(key);
        }
    }
}

namespace org.bouncycastle.jce.provider
{
    public static class BouncyCastleProvider
    {
        public static readonly string PROVIDER_NAME = "BC";
    }
}

namespace ikvm.runtime
{
    public static class Util
    {
        /// <summary>
        /// A Java exception is itself; any other .NET exception has no Java counterpart here and
        /// maps to a java.lang.Error, so callers rethrow it.
        /// </summary>
        public static java.lang.Throwable mapException(System.Exception e)
        {
            return e as java.lang.Throwable ?? new java.lang.Error(e);
        }
    }
}
