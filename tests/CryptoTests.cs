/*
 * Signer and RDService's AES_GCM.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Xunit;

namespace RDService.Tests
{
    public class CryptoTests
    {
        /// <summary>
        /// The test keystore is copied beside the test binaries. Its password is "standin", which
        /// these tests pass as the third argument.
        /// </summary>
        static readonly string Store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "uidai_standin.p12");
        static readonly byte[] Message = Encoding.UTF8.GetBytes("<Pid ts=\"2026-12-15T14:05:00\" />");

        [Fact]
        public void SignerSignsWithTheStoresKeyFromAFileAndFromBytes()
        {
            // Verifying with the public key from this certificate shows that both signatures were
            // made with the private key matching it.
            RSA publicKey = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "uidai_auth_prod.cer")).GetRSAPublicKey();
            byte[] fromFile = new Signer().createSignature(Message, Store, "standin");
            byte[] fromBytes = new Signer().createSignature1(Message, File.ReadAllBytes(Store), "standin");
            Assert.True(publicKey.VerifyData(Message, fromFile, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            Assert.True(publicKey.VerifyData(Message, fromBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        [Fact]
        public void SignerGivesNullForAWrongPasswordAndForAnEmptyStore()
        {
            // A wrong store password gives null rather than an exception.
            Assert.Null(new Signer().createSignature(Message, Store, "wrong"));
            MemoryStream empty = new MemoryStream();
            // The empty store is saved under the right password, so the only reason
            // createSignature1 can give null here is that the store holds no key.
            new Pkcs12StoreBuilder().Build().Save(empty, "standin".ToCharArray(), new SecureRandom());
            Assert.Null(new Signer().createSignature1(Message, empty.ToArray(), "standin"));
        }

        [Fact]
        public void AesGcmDecryptsWhatItEncryptedAndRefusesAChangedCipherText()
        {
            AES_GCM aes = new AES_GCM();
            byte[] skey = aes.generateSessionKey();
            // 32 bytes is a 256-bit session key.
            Assert.Equal(32, skey.Length);
            string ts = aes.getCurrentISOTimeInUTF8();
            // The timestamp carries no zone and is parsed as local time, so it must lie within one
            // minute of the local clock.
            DateTime stamped = DateTime.ParseExact(ts, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.True(Math.Abs((stamped - DateTime.Now).TotalMinutes) < 1, ts);

            byte[] cipher = aes.encrypt(Message, skey, ts);
            // The hash given to decrypt is the message's hash, encrypted with the same session key
            // and with the IV and AAD derived from the same timestamp that encrypt used.
            byte[] hash = aes.encryptDecryptUsingSessionKey(true, skey, aes.generateIv(ts), aes.generateAad(ts), aes.generateHash(Message));
            Assert.Equal(Message, aes.decrypt(cipher, skey, hash));
            // Flipping one bit anywhere in the ciphertext makes GCM's authentication check fail,
            // so BouncyCastle throws instead of returning altered text.
            cipher[cipher.Length - 3] ^= 1;
            Assert.Throws<InvalidCipherTextException>(() => aes.decrypt(cipher, skey, hash));
        }

        [Fact]
        public void HexStringsRoundTrip()
        {
            byte[] bytes = { 0x00, 0x0f, 0xa5, 0xff };
            // Output is lowercase, while parsing accepts either case, as the mixed-case input
            // below shows.
            Assert.Equal("000fa5ff", new AES_GCM().byteArrayToHexString(bytes));
            Assert.Equal(bytes, AES_GCM.hexStringToByteArray("000FA5ff"));
        }
    }
}
