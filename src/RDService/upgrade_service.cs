/*
 * Fetches a release zip in the background, optionally through a proxy. The proxy's host, port and
 * credential switch come from app settings; its user name and password come from dc.dat, decrypted
 * by Decrypt. BeginDownload creates a per-version folder, saves the file next to it as the version
 * plus ".zip", and returns at once. The completion callback then logs the outcome and the folder
 * it was handed. Helpers also trim the assembly version and compute a file's MD5 as hexadecimal.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Reflection;
using System.Xml.Linq;



namespace RDService
{
    class upgrade_service
    {      
        private static string get_assembli_version()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString().Remove(5,2);
        }
       
        /// <summary>
        /// Adds a trailing backslash when it is missing, then appends the version. For example,
        /// "C:\dl" with "2.0" gives "C:\dl\2.0", which is created when absent and returned without
        /// a trailing separator.
        /// </summary>
        private static string CreateTargetLocation(string downloadToPath, string version)
        {
       
            // create any sub-directory
            // it might exist
            if (!downloadToPath.EndsWith("\\"))
            {
                downloadToPath += "\\";
            }     
            string fullPath = downloadToPath + version;

            DirectoryInfo dir = new DirectoryInfo(fullPath);
            if (!dir.Exists)
            {
                dir.Create();
            }

            return fullPath;

        }

        /// <summary>
        /// Returns before the download finishes, and the result arrives only through the completion
        /// callback. The zip lands beside the folder, for example "C:\dl\2.0.zip". The UserState
        /// array order (version, downloadToPath, executeTarget) is what the callback indexes.
        /// </summary>
        public void BeginDownload(string remoteURL, string downloadToPath, string version, string executeTarget)
        {
            // using filesystem not URL naming
            // so use an URI
            Uri remoteURI = new Uri(remoteURL);
            // create a grabber
            System.Net.WebClient webClient = new System.Net.WebClient();
            // create a local path            
            string fullPath = CreateTargetLocation(downloadToPath, version);

            // This lookup sits outside any try, so a missing isProxyEnabled key throws before the
            // download starts.
            if (ConfigurationManager.AppSettings["isProxyEnabled"].ToString() == "true")
            {
                // If proxy setup fails before the assignment to webClient.Proxy, the failure is
                // logged and the download goes ahead with the client's default proxy.
                try
                {
                    string sProxy = ConfigurationManager.AppSettings["MyProxyHostString"].ToString();
                    string sport = ConfigurationManager.AppSettings["MyProxyPort"].ToString();
                    string sautherization = ConfigurationManager.AppSettings["isCredentialsRequired"].ToString();

                    Int32 Iport = Convert.ToInt32(sport);
                    WebProxy MyProxy = new WebProxy(sProxy, Iport);
                    if (sautherization == "true")
                    {
                        try
                        {
                            // dc.dat holds two Base64 fields separated by "@@!!$$", the user name
                            // first and then the password. If reading or splitting fails, the
                            // proxy is still used, only without credentials.
                            string[] sQurey = System.IO.File.ReadAllText(System.Windows.Forms.Application.StartupPath + "//dc.dat").Split(new string[] { "@@!!$$" }, StringSplitOptions.None);
                            string sUserName = Decrypt(sQurey[0], "PROXY_CREDENTIALS_KEY_PLACEHOLDER");
                            string sPass = Decrypt(sQurey[1], "PROXY_CREDENTIALS_KEY_PLACEHOLDER");
                            MyProxy.Credentials = new System.Net.NetworkCredential(sUserName, sPass);
                        }
                        catch(Exception ex)
                        {
                            RenbeVexRDService.loger.WriteLog("Proxy Exception" + ex.ToString());
                        }
                    }
                    webClient.Proxy = MyProxy;
                    RenbeVexRDService.loger.WriteLog("create_Send_init_webservice" + sProxy);
                }
                catch(Exception ex)
                {
                    RenbeVexRDService.loger.WriteLog("Proxy Exception" + ex.ToString());
                }                
            }

            // callback for completion of download
            webClient.DownloadFileCompleted += new
                System.ComponentModel.AsyncCompletedEventHandler(
                    downloader_DownloadFileCompleted);
            // start async download
            // need a token for name collision
            // could be a GUID for uniqueness
            webClient.DownloadFileAsync(remoteURI, fullPath + ".zip",
                new string[] { version, downloadToPath, executeTarget });
        }

        /// <summary>
        /// Decrypts to ASCII
        /// </summary>
        /// <param name="strEncrypted">Base 64 encoded string</param>
        /// <param name="strKey">The Key</param>
        /// <returns>The unencrypted string</returns>

        public static string Decrypt(string strEncrypted, string strKey)
        {
            // The key is the MD5 of the ASCII key text, which is 16 bytes and so two-key
            // TripleDES, used in ECB mode with the provider's default padding. It does not throw.
            // Any failure returns text starting with "Wrong Input. ".
            try
            {
                System.Security.Cryptography.TripleDESCryptoServiceProvider objDESCrypto = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
                System.Security.Cryptography.MD5CryptoServiceProvider objHashMD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] byteHash, byteBuff;
                string strTempKey = strKey;
                byteHash = objHashMD5.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(strTempKey));
                objHashMD5 = null;
                objDESCrypto.Key = byteHash;
                objDESCrypto.Mode = System.Security.Cryptography.CipherMode.ECB;
                byteBuff = Convert.FromBase64String(strEncrypted);
                string strDecrypted = System.Text.ASCIIEncoding.ASCII.GetString(objDESCrypto.CreateDecryptor().TransformFinalBlock(byteBuff, 0, byteBuff.Length));
                objDESCrypto = null;
                return strDecrypted;
            }
            catch (Exception ex)
            {
                return "Wrong Input. " + ex.Message;
            }
        }


        /// Completion callback for the download
        private static void downloader_DownloadFileCompleted(
            object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // A cancelled download has no Error, so its log line ends empty.
            if (e.Error != null || e.Cancelled)
            {
                RenbeVexRDService.loger.WriteLog("Latest Version of RDService Download Failed : " + e.Error);
                return;
            }
            RenbeVexRDService.loger.WriteLog("Latest Version of RDService Downlod Completed!!");
            // Index 1 is the downloadToPath passed to BeginDownload, and it is logged as the setup
            // path.
            string[] Params = (string[])e.UserState;
            string SetupPath = Params[1];           
            RenbeVexRDService.loger.WriteLog("Latest Version of RDService SetupPath : " + SetupPath);
        }

        /// <summary>
        /// Hashes the file as a stream and returns 32 uppercase hex characters. "X2" keeps leading
        /// zeros, so a byte of 0x0A becomes "0A".
        /// </summary>
        private static string checkMD5(string filename)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in md5.ComputeHash(stream))
                        sb.Append(b.ToString("X2"));
                    return sb.ToString();
                }
            }
        }

    }
}
