/*
 * Encrypts and decrypts byte buffers with AES-GCM through BouncyCastle, deriving the IV and
 * additional authenticated data from a timestamp string. encrypt puts the UTF-8 timestamp in front
 * of the ciphertext. decrypt splits off the first 19 bytes as that timestamp and rebuilds the same
 * IV and AAD. It then decrypts both the payload and a separately encrypted SHA-256 hash, and
 * compares that hash with a fresh digest of the plaintext. A caller needs the session key from
 * generateSessionKey and a hash encrypted under the same key and timestamp, as main1 builds.
 */
using System;
using System.Linq;
using java.security;
using java.util;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities;
using javax.crypto;
using org.bouncycastle.jce.provider;

namespace RDService
{
    class AES_GCM
    {
        /// <summary>
        /// 256 bits gives a 32-byte key, and IV_SIZE_BITS and AAD_SIZE_BITS are divided by 8 to get
        /// byte counts of 12 and 16.
        /// </summary>
        public static int AES_KEY_SIZE_BITS = 256;
        public static int IV_SIZE_BITS = 96;
        public static int AAD_SIZE_BITS = 128; //timestamp
        public static int AUTH_TAG_SIZE_BITS = 128;
        private static string JCE_PROVIDER = BouncyCastleProvider.PROVIDER_NAME;

        private String SECURITY_PROVIDER = "BC";

        private int HMAC_SIZE = 32;
        private string algorithm = "SHA-256";


        public byte[] encryptDecryptUsingSessionKey(bool cipherOperation, byte[] skey, byte[] iv, byte[] aad, byte[] data)
        {
//cipherOperation - true for encryption , false for decryption
//skey - Session Key
//iv - Initialization Vector
//aad - Additional Authentication Data which is (timestamp)
//data - For Encryption , data required to be encrypted.For Decryption , data required to be decrypted. Based on the cipherOperation the encryption or decryption will happen.

            AeadParameters aeadParameters = new AeadParameters(new KeyParameter(skey), AUTH_TAG_SIZE_BITS, iv, aad);
            // A fresh cipher is made on each call, so no state carries between calls; Init with
            // true encrypts and with false decrypts.
            GcmBlockCipher gcmBlockCipher = new GcmBlockCipher(new AesEngine());
            gcmBlockCipher.Init(cipherOperation, aeadParameters);
            // GetOutputSize counts the 16-byte tag: encrypting 12 bytes gives 28, and decrypting
            // those 28 gives 12.
            byte[] op = new byte[gcmBlockCipher.GetOutputSize(data.Length)];
            int dataLength = gcmBlockCipher.ProcessBytes(data, 0, data.Length, op, 0);
            // When encrypting, DoFinal appends the tag; when decrypting, it checks the tag and
            // throws if the key, IV, AAD or data differ.
            gcmBlockCipher.DoFinal(op, dataLength);
         
            return op;
        }



        /// <summary>
        ///  Use this function when we want before invoking KYC call   
        /// </summary>
        /// <returns></returns>

        public byte[] generateSessionKey()
        {
            KeyGenerator kgen = KeyGenerator.getInstance("AES");
            kgen.init(AES_KEY_SIZE_BITS);
            return kgen.generateKey().getEncoded();
        }

        public String getCurrentISOTimeInUTF8()
        {
            // Local time with no zone or fraction; the pattern gives 19 characters when the time
            // separator is one character, and decrypt cuts off exactly 19.
            return System.DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss");
        }
        public byte[] generateIv(String ts)
        {
            return getLastBits(ts, IV_SIZE_BITS / 8);
        }

        public byte[] generateAad(String ts)
        {
            return getLastBits(ts, AAD_SIZE_BITS / 8);
        }
        /// <summary>
        /// bits is a byte count: for a 19-byte timestamp a count of 12 copies bytes 7 to 18, and 16
        /// copies bytes 3 to 18. A shorter string gives a negative start, which copyOfRange rejects
        /// with an exception.
        /// </summary>
        public byte[] getLastBits(String ts, int bits)
        {
            byte[] bts = System.Text.Encoding.UTF8.GetBytes(ts);
            return java.util.Arrays.copyOfRange(bts, bts.Length - bits, bts.Length);
        }

        public void main1()
        {
          
                AES_GCM g = new AES_GCM();
                byte[] plainText = System.Text.Encoding.Default.GetBytes("UIDAI World!");
                byte[] skey = g.generateSessionKey();
                String ts = g.getCurrentISOTimeInUTF8();
                System.Console.WriteLine("Plain text Hex  ---> " + this.byteArrayToHexString(plainText));
                byte[] encData = g.encrypt(plainText, skey, ts);
                System.Console.WriteLine("Cipher text Hex ---> " + this.byteArrayToHexString(encData));
                //decrypter
                byte[] decHash = this.generateHash(plainText);
                byte[] iv = this.generateIv(ts);
                byte[] aad = this.generateAad(ts);
                // The plaintext hash is encrypted with the same key, IV and AAD that encrypt
                // derived, because decrypt decrypts it with those.
                byte[] encSrcHash = this.encryptDecryptUsingSessionKey(true, skey, iv, aad, decHash);
                byte[] decData = this.decrypt(encData, skey, encSrcHash);
                System.Console.WriteLine("Plain text Hex  ---> " + this.byteArrayToHexString(decData));
                this.ConvertHex(this.byteArrayToHexString(decData));
           
        }


        public String ConvertHex(String hexString)
        {
            try
            {
                string ascii = string.Empty;

                // Each pair of hex digits becomes one character, so "48" gives 72, which is 'H';
                // an odd length or non-hex pair throws inside the try, prints the message and
                // yields an empty string.
                for (int i = 0; i < hexString.Length; i += 2)
                {
                    String hs = string.Empty;

                    hs = hexString.Substring(i, 2);
                    uint decval = System.Convert.ToUInt32(hs, 16);
                    char character = System.Convert.ToChar(decval);
                    ascii += character.ToString();
                }

                return ascii;
            }
            catch (System.Exception ex) { System.Console.WriteLine(ex.Message); }

            return string.Empty;
        }

        public String byteArrayToHexString(byte[] bytes)
        {
            java.lang.StringBuffer buffer = new java.lang.StringBuffer();
            for (int i = 0; i < bytes.Length; i++)
            {
                // Adding 0x100 forces three hex digits and Substring(1) drops the leading 1, so
                // 0x0a becomes "10a" and then "0a".
                buffer.append(java.lang.Integer.toString((bytes[i] & 0xff) + 0x100, 16).Substring(1));
            }
            return buffer.toString();
        }

        public static byte[] hexStringToByteArray(String data)
        {
            int k = 0;
            byte[] results = new byte[data.Length / 2];
            // Two characters make each byte, the first as the high nibble; an odd-length string
            // overruns results and throws.
            for (int i = 0; i < data.Length;)
            {
                results[k] = (byte)(java.lang.Character.digit(data.ElementAt(i++), 16) << 4);
                results[k] += (byte)(java.lang.Character.digit(data.ElementAt(i++), 16));
                k++;
            }
            return results;
        }

        public byte[] encrypt(byte[] inputData, byte[] sessionKey, String ts)
        {
            byte[] iv = generateIv(ts);

            byte[] aad = generateAad(ts);

            byte[] encThumb = encryptDecryptUsingSessionKey(true, sessionKey, iv, aad, inputData);

            // Code for encoding the Timestamp  
            byte[] encTimestamp = System.Text.Encoding.UTF8.GetBytes(ts);

            // A 12-byte input with a 19-byte timestamp gives 19 + 12 + 16 = 47 bytes.
            byte[] encryptedCiTsbytes = new byte[encThumb.Length + encTimestamp.Length];

            System.Array.Copy(encTimestamp, 0, encryptedCiTsbytes, 0, encTimestamp.Length);
            System.Array.Copy(encThumb, 0, encryptedCiTsbytes, encTimestamp.Length, encThumb.Length);

            return encryptedCiTsbytes;
        }

        public byte[] decrypt(byte[] inputData, byte[] sessionKey, byte[] encSrcHash)
        {
            byte[] encThumbTs = java.util.Arrays.copyOfRange(inputData, 0, 19);
            String ts = System.Text.Encoding.Default.GetString(encThumbTs);

            byte[] encThumb = java.util.Arrays.copyOfRange(inputData, encThumbTs.Length, inputData.Length);

            byte[] iv = generateIv(ts);
            byte[] aad = generateAad(ts);

            // A tag mismatch in either decryption throws before the hash comparison is reached.
            byte[] encData = encryptDecryptUsingSessionKey(false, sessionKey, iv, aad, encThumb);
            byte[] encSrHash = encryptDecryptUsingSessionKey(false, sessionKey, iv, aad, encSrcHash);
                if (!validateHash(encSrHash, encData))
                    throw new System.Security.Cryptography.CryptographicException("Hash of the decrypted data does not match");
            return encData;
        }
        private bool validateHash(byte[] srcHash, byte[] plainTextWithTS)
        {
                byte[] newHash = generateHash(plainTextWithTS);
            String s1 = byteArrayToHexString(srcHash);
            String s2 = byteArrayToHexString(newHash);
                if (s1.Equals(s2))
                    return true;
                else
                return false;
        
        }

        public byte[] generateHash(byte[] message)
        {
            MessageDigest digest = java.security.MessageDigest.getInstance(algorithm);
            digest.reset();
            // Stores the digest length, 32 for SHA-256, in HMAC_SIZE as a side effect.
            HMAC_SIZE = digest.getDigestLength();
            return digest.digest(message);
        }
    }
}
