/*
 * KeytoolBouncy.Keystore and RDService.upgrade_service, called in the test process as the program
 * calls them; its log goes to Application.StartupPath, the test host's folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using KeytoolBouncy;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Xunit;

namespace RDService.Tests
{
    public class KeystoreTests
    {
        /// <summary>
        /// The GUID makes each path unique, and the suffix acts as its extension. Temp("") gives a
        /// bare unique path that the caller can use as a folder.
        /// </summary>
        static string Temp(string name)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + name);
        }

        static string TodaysLog()
        {
            // Logs go to one file per hour, named yyyyMMddHH, so this reads the file for the
            // current hour. A missing file counts as an empty log.
            string file = Path.Combine(Application.StartupPath, "NitgenClientService_Log", DateTime.Now.ToString("yyyyMMddHH") + ".txt");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        [Fact]
        public void Generatepkcs121WritesACsrAndTheDeviceKeyThatSignerSignsWith()
        {
            string csrPath = Temp(".csr"), storePath = Temp(".p12");
            byte[] data = Encoding.UTF8.GetBytes("device data");
            byte[] signature = null;
            // Mono's CopyWithPrivateKey drops a key when one of its private parts, padded as Mono
            // exports it, starts with a zero byte (about one key in twenty), so Mono gets three tries.
            for (int tries = Type.GetType("Mono.Runtime") == null ? 1 : 3; signature == null && tries > 0; tries--)
            {
                // The store is written under storepass, and the Signer then opens it with that
                // same password.
                Keystore.Generatepkcs121(cn: "RDTest Device", keystorename: storePath, storepass: "devpass", csrpath: csrPath);
                signature = new Signer().createSignature(data, storePath, "devpass");
            }

            string csrText = File.ReadAllText(csrPath);
            Assert.StartsWith("-----BEGIN NEW CERTIFICATE REQUEST-----", csrText);
            // Only the second line of the PEM text is decoded, so the test expects the whole
            // base64 body on that one line.
            Pkcs10CertificationRequest csr = new Pkcs10CertificationRequest(Convert.FromBase64String(csrText.Split('\n')[1].Trim()));
            // Verify checks the request's self-signature against the public key inside the
            // request.
            Assert.True(csr.Verify());
            Assert.Contains("CN=RDTest Device", csr.GetCertificationRequestInfo().Subject.ToString());

            // A signature that checks out under the request's public key proves the stored device
            // key is the key that was certified.
            var verifier = SignerUtilities.GetSigner("SHA256withRSA");
            verifier.Init(false, csr.GetPublicKey());
            verifier.BlockUpdate(data, 0, data.Length);
            Assert.True(verifier.VerifySignature(signature));

            string defaultCsrStore = Temp(".p12");
            // With every other argument left at its default, the test only checks that a store
            // file appears.
            Keystore.Generatepkcs121(keystorename: defaultCsrStore);
            Assert.True(File.Exists(defaultCsrStore));
            // A path under a folder that does not exist must throw. Any exception type passes.
            Assert.ThrowsAny<Exception>(() => Keystore.Generatepkcs121(keystorename: Path.Combine(Temp(""), "no-such-folder", "store.p12")));
        }

        [Fact]
        public void GenerateNewCertGoesIntoTheMachineStores()
        {
            Keystore keystore = new Keystore();
            string alias = "rdtest-" + Guid.NewGuid().ToString("N");
            X509Certificate2 cert = keystore.GenerateNewCert(alias);
            Assert.Equal("CN=" + alias, cert.Subject);
            Assert.True(cert.HasPrivateKey);
            // 1.3.6.1.5.5.7.3.1 is the standard object identifier for TLS server authentication in
            // the enhanced key usage.
            Assert.Contains(cert.Extensions.OfType<X509EnhancedKeyUsageExtension>().Single().EnhancedKeyUsages.Cast<Oid>(), o => o.Value == "1.3.6.1.5.5.7.3.1");
            // The new certificate is not found before AddToWindowsTrustStore has placed it in a
            // store.
            Assert.Null(keystore.FindExistingCertificate(alias));

            keystore.AddToWindowsTrustStore(cert);
            // Each of the two LocalMachine stores must hold exactly one copy. The copy is then
            // removed, so the machine is left as it was.
            foreach (StoreName name in new[] { StoreName.My, StoreName.AuthRoot })
            {
                X509Store store = new X509Store(name, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                Assert.Single(store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false));
                store.Remove(cert);
                store.Close();
            }
        }

        [Fact]
        public void BindSslThenRemoveSslThroughNetsh()
        {
            string stubs = AppDomain.CurrentDomain.BaseDirectory;
            // This walks up from the test folder until one holds stubs/netsh.exe, and that stubs
            // folder is then put first on PATH. The ':' separator is the Unix form.
            while (!File.Exists(Path.Combine(stubs, "stubs", "netsh.exe")))
                stubs = Path.GetDirectoryName(stubs);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            string bindings = Temp(".txt");
            // The bindings are read back from the file named by this variable.
            Environment.SetEnvironmentVariable("NETSH_SSLCERT_FILE", bindings);

            Keystore keystore = new Keystore();
            X509Certificate2 cert = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "uidai_auth_prod.cer"));
            // An appid that is not a GUID fails, and no bindings file is written.
            Assert.False(keystore.BindSSL(cert, "not-a-guid", 44302));
            Assert.False(File.Exists(bindings));
            Guid app = Guid.NewGuid();
            Assert.True(keystore.BindSSL(cert, app.ToString(), 44301));
            // The expected binding line holds a wildcard IP, the certificate thumbprint and the
            // appid in braces.
            Assert.Equal("ipport=0.0.0.0:44301 certhash=" + cert.Thumbprint + " appid={" + app + "}", File.ReadAllText(bindings).Trim());
            // A second binding on a port that is already bound fails.
            Assert.False(keystore.BindSSL(cert, Guid.NewGuid().ToString(), 44301));
            Assert.True(keystore.RemoveSSL(44301));
            // Removing the only binding leaves the file empty, and removing it again fails.
            Assert.Equal("", File.ReadAllText(bindings));
            Assert.False(keystore.RemoveSSL(44301));
        }

        [Fact]
        public void BeginDownloadFetchesTheNewVersion()
        {
            // A random port from 18000 to 18999 lowers the chance of a clash.
            int port = 18000 + new Random().Next(1000);
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // The listener answers a single request, writing these four bytes as the body.
            server.BeginGetContext(result =>
            {
                HttpListenerResponse response = server.EndGetContext(result).Response;
                response.OutputStream.Write(new byte[] { 80, 75, 5, 6 }, 0, 4);
                response.Close();
            }, null);

            string folder = Temp("");
            Directory.CreateDirectory(folder);
            // The download is saved under the folder as the version plus ".zip", here 1.0.9.zip.
            new upgrade_service().BeginDownload("http://127.0.0.1:" + port + "/RDService.zip", folder, "1.0.9", "");
            string zip = Path.Combine(folder, "1.0.9.zip");
            // The test waits for the SetupPath line in the log rather than on the call. It polls
            // 100 times at 100 ms, about ten seconds at most.
            for (int i = 0; i < 100 && !TodaysLog().Contains("SetupPath : " + folder); i++)
                Thread.Sleep(100);
            server.Stop();
            Assert.Contains("Latest Version of RDService Downlod Completed!!", TodaysLog());
            Assert.Equal(new byte[] { 80, 75, 5, 6 }, File.ReadAllBytes(zip));
        }

        [Fact]
        public void DecryptOpensTripleDesUnderTheKeysMd5()
        {
            // The key is the 16-byte MD5 of the key text, used as two-key Triple DES in ECB mode
            // with the default PKCS7 padding.
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider
            {
                Key = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes("proxy-key")), Mode = CipherMode.ECB
            };
            byte[] plain = Encoding.ASCII.GetBytes("proxyuser");
            string encrypted = Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            Assert.Equal("proxyuser", upgrade_service.Decrypt(encrypted, "proxy-key"));
            // Input that is not base64 gives a message beginning "Wrong Input. " instead of an
            // exception.
            Assert.StartsWith("Wrong Input. ", upgrade_service.Decrypt("not base64!", "proxy-key"));
        }

        [Fact]
        public void WriteLogAppendsToTheHoursFileInTheProgramsFolder()
        {
            string line = "log line " + Guid.NewGuid();
            // WriteLog appends to the same hourly file that TodaysLog reads.
            new Keystore().WriteLog(line);
            Assert.Contains(line, TodaysLog());
        }
    }
}
