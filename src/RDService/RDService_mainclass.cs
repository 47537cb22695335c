/*
 * The registered-device service that a web page's script calls over HTTP on this machine. It
 * listens on glob.RDServiceIP at the first free port from glob.start_PORT to glob.end_PORT and
 * answers RDSERVICE, DEVICEINFO and CAPTURE with httpheader; PollDevice keeps whether the
 * fingerprint device is connected. A capture builds the Pid block with UIDAILib and encrypts it
 * with AES_GCM under a session key that the UIDAI certificate of the request's env encrypts.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using FingerprintDeviceStandIn;
using ProtoBuf;
using UIDAILib;
using UIDAILib.Proto;

namespace RDService
{
    /// <summary>
    /// Holds state shared by the accept loop, the pool threads and the timer thread. The timer
    /// thread writes deviceConnected, and Serve and Capture read it. captureLock guards the
    /// check-and-set of glob.Iscapturebusy. Main_start has to run before any other member, because
    /// it loads the glob configuration and starts polling.
    /// </summary>
    class RDService_mainclass
    {
        /// <summary>
        /// Ticks every 1000 ms and refreshes deviceConnected, so the READY/NOTREADY status and the
        /// capture check can trail a plug or unplug by up to about a second.
        /// </summary>
        public static System.Timers.Timer PollDevice;
        static readonly FingerprintDevice device = new FingerprintDevice();
        static bool deviceConnected;
        static readonly object captureLock = new object();

        /// <summary>
        /// Blocks its calling thread for as long as the service runs. It reads settings, starts
        /// polling, binds a port and then accepts connections forever. A ThreadAbortException ends
        /// it without a log line. Any other exception, such as no free port, is logged and the
        /// method returns, which stops the service.
        /// </summary>
        public static void Main_start()
        {
            try
            {
                glob.dpId = ConfigurationManager.AppSettings["dpId"];
                glob.rdsId = ConfigurationManager.AppSettings["rdsId"];
                glob.rdsVer = ConfigurationManager.AppSettings["rdsVer"];
                glob.mi = ConfigurationManager.AppSettings["mi"];
                glob.uidai_auth_cer_P = ConfigurationManager.AppSettings["uidai_auth_cer_P"];
                glob.uidai_auth_cer_PP = ConfigurationManager.AppSettings["uidai_auth_cer_PP"];
                glob.uidai_auth_cer_S = ConfigurationManager.AppSettings["uidai_auth_cer_S"];

                PollDevice = new System.Timers.Timer(1000);
                PollDevice.Elapsed += (s, e) => deviceConnected = device.IsConnected();
                // Polls once before the timer starts, so deviceConnected is correct before the
                // first tick and before the first request is accepted.
                deviceConnected = device.IsConnected();
                PollDevice.Start();

                TcpListener listener = Listen();
                RenbeVexRDService.loger.WriteLog("RDService listening on port " + glob.RD_SERVICE_PORT);
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    // Each connection runs on a pool thread, and Serve disposes it. Requests can
                    // therefore overlap, and only Capture refuses to run alongside itself.
                    ThreadPool.QueueUserWorkItem(state => Serve(client));
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                RenbeVexRDService.loger.WriteLog("Main_start exception " + ex.ToString());
            }
        }

        /// <summary>
        /// Resolves glob.RDServiceIP and takes its first IPv4 address; First throws if there is
        /// none. It then tries ports in ascending order, bounds included. For example, with a range
        /// of 11100 to 11102 and 11100 in use, it binds 11101 and records "11101".
        /// </summary>
        static TcpListener Listen()
        {
            IPAddress ip = Dns.GetHostAddresses(glob.RDServiceIP).First(a => a.AddressFamily == AddressFamily.InterNetwork);
            // The bounds are parsed on every pass, so an empty or non-numeric setting throws
            // FormatException, which Main_start logs.
            for (int port = int.Parse(glob.start_PORT); port <= int.Parse(glob.end_PORT); port++)
            {
                try
                {
                    TcpListener listener = new TcpListener(ip, port);
                    listener.Start();
                    glob.RD_SERVICE_PORT = port.ToString();
                    return listener;
                }
                catch (SocketException)
                {
                }
            }
            // Reached when every port in the range threw SocketException, or when start_PORT is
            // greater than end_PORT.
            throw new Exception("No free port from " + glob.start_PORT + " to " + glob.end_PORT);
        }

        /// <summary>
        /// Dispatches on the request's method word, such as RDSERVICE or CAPTURE, and ignores the
        /// path. An unknown word gets a 405. Any exception is logged and no response is written,
        /// and the using block still closes the connection.
        /// </summary>
        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    string body;
                    string method = ReadRequest(stream, out body);
                    string response;
                    if (method == "RDSERVICE")
                        response = Ok("<RDService status=\"" + (deviceConnected ? "READY" : "NOTREADY") + "\" info=\"RenbeVex RDService " + glob.InternalRDServiceVersion + "\">"
                            + "<Interface id=\"DEVICEINFO\" path=\"/rd/info\" />"
                            + "<Interface id=\"CAPTURE\" path=\"/rd/capture\" />"
                            + "</RDService>");
                    else if (method == "DEVICEINFO")
                        response = Ok(DeviceInfo());
                    else if (method == "CAPTURE")
                        response = Ok(Capture(body));
                    else
                        response = httpheader.Header405(0, "");
                    // Ok counts Content-Length in UTF-8 bytes, which matches this encoding. A body
                    // containing "é" is counted as 2 bytes, not 1.
                    byte[] bytes = Encoding.UTF8.GetBytes(response);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception ex)
            {
                RenbeVexRDService.loger.WriteLog("RDService request exception " + ex.ToString());
            }
        }

        /// <summary>
        /// Passes the body's UTF-8 byte count, not its character count, so the header agrees with
        /// the bytes Serve writes.
        /// </summary>
        static string Ok(string body)
        {
            return httpheader.Header200(Encoding.UTF8.GetByteCount(body), body);
        }

        /// <summary>
        /// Reads the request line and headers, then the body that Content-Length gives. The Origin
        /// header goes into glob.CustOpts_cors, "" when there is none.
        /// </summary>
        static string ReadRequest(NetworkStream stream, out string body)
        {
            MemoryStream received = new MemoryStream();
            byte[] buffer = new byte[8192];
            int headerEnd, contentLength = 0, n;
            // Keeps reading until the blank line that ends the headers appears or the stream ends.
            // Each pass decodes the whole buffer again. If the stream ends first, headerEnd stays
            // -1.
            while ((headerEnd = Encoding.ASCII.GetString(received.ToArray()).IndexOf("\r\n\r\n")) < 0
                && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
                received.Write(buffer, 0, n);
            // With headerEnd at -1, Math.Max yields an empty prefix. lines is then a single "",
            // the method returned is "", and Serve answers 405.
            string[] lines = Encoding.ASCII.GetString(received.ToArray(), 0, Math.Max(headerEnd, 0)).Split(new[] { "\r\n" }, StringSplitOptions.None);
            // Cleared on every request, so a request without an Origin header does not carry over
            // a value from an earlier one.
            glob.CustOpts_cors = "";
            // Skip(1) passes over the request line. Header names are matched case-insensitively,
            // and lines without a colon are ignored.
            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string name = line.Substring(0, colon).Trim().ToLowerInvariant(), value = line.Substring(colon + 1).Trim();
                // A non-numeric Content-Length throws here. Serve then logs the exception and
                // writes no response.
                if (name == "content-length") contentLength = int.Parse(value);
                if (name == "origin") glob.CustOpts_cors = value;
            }
            // Skips the 4 bytes of "\r\n\r\n". For example, a terminator found at index 100 puts
            // the body at 104.
            int bodyStart = headerEnd + 4;
            // Reads until at least contentLength body bytes are buffered. Any bytes beyond that
            // which arrived in the same read are kept, because the body runs to the end of the
            // buffer.
            while (headerEnd >= 0 && received.Length - bodyStart < contentLength && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
                received.Write(buffer, 0, n);
            body = headerEnd < 0 ? "" : Encoding.UTF8.GetString(received.ToArray(), bodyStart, (int)received.Length - bodyStart);
            // The method is the text before the first space. For example, "CAPTURE /rd/capture
            // HTTP/1.1" gives "CAPTURE".
            return lines[0].Split(' ')[0];
        }

        /// <summary>
        /// Built from the configured ids and glob's mc and dc values. It answers DEVICEINFO and is
        /// also embedded in each successful PidData.
        /// </summary>
        static string DeviceInfo()
        {
            return "<DeviceInfo dpId=\"" + glob.dpId + "\" rdsId=\"" + glob.rdsId + "\" rdsVer=\"" + glob.rdsVer + "\" mi=\"" + glob.mi
                + "\" mc=\"" + glob.signed_device_public_key_MC + "\" dc=\"" + glob.UUID + "\" />";
        }

        /// <summary>
        /// Only errInfo is escaped, so an exception message containing a quote or "&lt;" still
        /// leaves a well-formed attribute. For example, a"b becomes a&amp;quot;b.
        /// </summary>
        static string CaptureError(string errCode, string errInfo)
        {
            return "<PidData><Resp errCode=\"" + errCode + "\" errInfo=\"" + SecurityElement.Escape(errInfo) + "\" /></PidData>";
        }

        static string Capture(string pidOptions)
        {
            // The lock makes checking and setting the busy flag one step, so of two simultaneous
            // CAPTUREs only one passes. The other gets 710.
            lock (captureLock)
            {
                if (glob.Iscapturebusy == "true")
                    return CaptureError("710", "Capture is already in progress");
                glob.Iscapturebusy = "true";
            }
            // Every path after the flag is set, including the 720/730 returns and caught
            // exceptions, reaches the finally block that clears it.
            try
            {
                if (!deviceConnected)
                    return CaptureError("720", "Device not ready");
                // Overwrites the shared glob capture fields. Malformed XML throws, and the catch
                // turns that into 730.
                ReadPidOptions(pidOptions);
                List<byte[]> templates = new List<byte[]>();
                // Captures fCount templates one after another, each with the timeout in
                // milliseconds. A single null aborts the whole capture with 730. An fCount of "0"
                // skips the loop and encrypts a Pid with no biometrics.
                for (int i = 0; i < int.Parse(glob.fCount); i++)
                {
                    byte[] template = device.Capture(int.Parse(glob.timeout));
                    if (template == null)
                        return CaptureError("730", "Capture timed out");
                    templates.Add(template);
                }

                AES_GCM aes = new AES_GCM();
                byte[] skey = aes.generateSessionKey();
                // The same ts goes into the Pid and feeds the IV and AAD of both the data and the
                // Hmac encryption, so all of them must use this one value.
                string ts = aes.getCurrentISOTimeInUTF8();
                byte[] pid = glob.format == "1" ? ProtoPid(templates, ts) : XmlPid(templates, ts);
                byte[] data = aes.encrypt(pid, skey, ts);
                // Hmac is the hash of the plaintext Pid, encrypted under the same session key, IV
                // and AAD as the data.
                byte[] hmac = aes.encryptDecryptUsingSessionKey(true, skey, aes.generateIv(ts), aes.generateAad(ts), aes.generateHash(pid));
                // The certificate file is chosen by the request's env and resolved relative to the
                // program's startup folder.
                X509Certificate2 cert = new X509Certificate2(Path.Combine(Application.StartupPath, UidaiCertificate()));
                // Only the certificate holder's private key can recover skey, which is wrapped
                // with RSA PKCS#1 v1.5 padding.
                byte[] encryptedSkey = cert.GetRSAPublicKey().Encrypt(skey, RSAEncryptionPadding.Pkcs1);

                // ci is the certificate's expiry date as yyyyMMdd. Data type is "P" for the
                // protobuf Pid and "X" for the XML one.
                return "<PidData><Resp errCode=\"0\" errInfo=\"Success\" fCount=\"" + glob.fCount + "\" fType=\"" + glob.fType + "\" />"
                    + DeviceInfo()
                    + "<Skey ci=\"" + cert.NotAfter.ToString("yyyyMMdd") + "\">" + Convert.ToBase64String(encryptedSkey) + "</Skey>"
                    + "<Hmac>" + Convert.ToBase64String(hmac) + "</Hmac>"
                    + "<Data type=\"" + (glob.format == "1" ? "P" : "X") + "\">" + Convert.ToBase64String(data) + "</Data></PidData>";
            }
            catch (Exception ex)
            {
                // Any failure, whether options, device, certificate or crypto, becomes 730 with
                // the exception text in errInfo.
                return CaptureError("730", "Capture failed: " + ex.Message);
            }
            finally
            {
                glob.Iscapturebusy = "false";
            }
        }

        /// <summary>
        /// Only "PP" and "S" select their own files. "P", the default, and any unrecognised env
        /// select the production certificate.
        /// </summary>
        static string UidaiCertificate()
        {
            if (glob.AuthenticationEnv == "PP") return glob.uidai_auth_cer_PP;
            if (glob.AuthenticationEnv == "S") return glob.uidai_auth_cer_S;
            return glob.uidai_auth_cer_P;
        }

        /// <summary>
        /// Returns fallback when the element is missing or lacks the attribute. An attribute that
        /// is present but empty returns "", so fCount="" later fails int.Parse and the capture
        /// returns 730.
        /// </summary>
        static string Attr(XmlElement element, string name, string fallback = "")
        {
            return element != null && element.HasAttribute(name) ? element.GetAttribute(name) : fallback;
        }

        /// <summary>
        /// Returns "true" or "false" as strings, because the glob flags are strings compared
        /// against "true".
        /// </summary>
        static string Flag(XmlElement element)
        {
            return element != null ? "true" : "false";
        }

        /// <summary>
        /// Puts the PidOptions of a CAPTURE into glob's CAPTURE_PARAM_Global fields.
        /// </summary>
        static void ReadPidOptions(string pidOptions)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(pidOptions);
            // A missing Opts element gives null, and Attr then applies every fallback. The same
            // happens when the root element is not PidOptions.
            XmlElement opts = (XmlElement)doc.SelectSingleNode("/PidOptions/Opts");
            glob.fCount = Attr(opts, "fCount", "1");
            glob.fType = Attr(opts, "fType", "0");
            glob.iCount = Attr(opts, "iCount");
            glob.iType = Attr(opts, "iType");
            glob.pCount = Attr(opts, "pCount");
            glob.pType = Attr(opts, "pType");
            glob.format = Attr(opts, "format", "0");
            glob.pidVer = Attr(opts, "pidVer", "2.0");
            glob.timeout = Attr(opts, "timeout", "10000");
            glob.otp = Attr(opts, "otp");
            glob.wadh = Attr(opts, "wadh");
            glob.posh = Attr(opts, "posh", "UNKNOWN");
            // env selects the UIDAI certificate in UidaiCertificate.
            glob.AuthenticationEnv = Attr(opts, "env", "P");

            XmlElement demo = (XmlElement)doc.SelectSingleNode("/PidOptions/Demo");
            XmlElement pi = (XmlElement)doc.SelectSingleNode("/PidOptions/Demo/Pi");
            XmlElement pa = (XmlElement)doc.SelectSingleNode("/PidOptions/Demo/Pa");
            XmlElement pfa = (XmlElement)doc.SelectSingleNode("/PidOptions/Demo/Pfa");
            // The Pi, Pa and Pfa paths sit under Demo, so any of their flags being "true" implies
            // demotagavailable is "true".
            glob.demotagavailable = Flag(demo);
            glob.demopitagavailable = Flag(pi);
            glob.pims = Attr(pi, "ms");
            glob.pimv = Attr(pi, "mv");
            glob.piname = Attr(pi, "name");
            glob.pilname = Attr(pi, "lname");
            glob.pilmv = Attr(pi, "lmv");
            glob.pigender = Attr(pi, "gender");
            glob.pidob = Attr(pi, "dob");
            glob.pidobt = Attr(pi, "dobt");
            glob.piage = Attr(pi, "age");
            glob.piphone = Attr(pi, "phone");
            glob.piemail = Attr(pi, "email");
            glob.demopatagavailable = Flag(pa);
            glob.pams = Attr(pa, "ms");
            glob.paco = Attr(pa, "co");
            glob.pahouse = Attr(pa, "house");
            glob.pastreet = Attr(pa, "street");
            glob.palm = Attr(pa, "lm");
            glob.paloc = Attr(pa, "loc");
            glob.pavtc = Attr(pa, "vtc");
            glob.pasubdist = Attr(pa, "subdist");
            glob.padist = Attr(pa, "dist");
            glob.pastate = Attr(pa, "state");
            glob.pacountry = Attr(pa, "country");
            glob.papc = Attr(pa, "pc");
            glob.papo = Attr(pa, "po");
            glob.demopfatagavailable = Flag(pfa);
            glob.pfams = Attr(pfa, "ms");
            glob.pfamv = Attr(pfa, "mv");
            glob.pfaav = Attr(pfa, "av");
            glob.pfalav = Attr(pfa, "lav");
            glob.pfalmv = Attr(pfa, "lmv");
        }

        /// <summary>
        /// The enum member whose XmlEnum or ProtoEnum name, or own name, is code; fallback for "".
        /// </summary>
        static T Code<T>(string code, T fallback)
        {
            // Empty values, including absent attributes read through Attr, take the supplied
            // default.
            if (code == "")
                return fallback;
            // An enum's public static fields are its members. The first one, in declaration order,
            // whose XmlEnum or ProtoEnum name equals code wins.
            foreach (var field in typeof(T).GetFields().Where(f => f.IsStatic))
            {
                XmlEnumAttribute xml = (XmlEnumAttribute)Attribute.GetCustomAttribute(field, typeof(XmlEnumAttribute));
                ProtoEnumAttribute proto = (ProtoEnumAttribute)Attribute.GetCustomAttribute(field, typeof(ProtoEnumAttribute));
                if ((xml != null && xml.Name == code) || (proto != null && proto.Name == code))
                    return (T)field.GetValue(null);
            }
            return clsGeneralUtil.ParseEnum<T>(code);
        }

        static int Number(string text)
        {
            int value;
            // TryParse leaves value at 0 on failure, so "" or "abc" gives 0 and "12" gives 12.
            int.TryParse(text, out value);
            return value;
        }

        /// <summary>
        /// The format 0 Pid block: an XML Pid through XMLUtils.Serialize.
        /// </summary>
        static byte[] XmlPid(List<byte[]> templates, string ts)
        {
            UIDAILib.Pid pid = new UIDAILib.Pid();
            pid.Timestamp = ts;
            pid.Version = glob.pidVer;
            // Each template becomes one FMR Bio that carries the shared posh value and the Base64
            // of its bytes.
            pid.bios = templates.Select(t => new Bio { type = "FMR", posh = glob.posh, value = Convert.ToBase64String(t) }).ToList();
            if (glob.demotagavailable == "true")
            {
                pid.demo = new UIDAILib.Demo();
                if (glob.demopitagavailable == "true")
                    pid.demo.pi = new PersonalInfo
                    {
                        MatchStrategy = Code(glob.pims, MatchingStrategy.Exact), MatchValue = glob.pimv, name = glob.piname, lname = glob.pilname,
                        LastModifiedValue = glob.pilmv, gender = Code(glob.pigender, UIDAILib.Gender.Male), DateOfBirthText = glob.pidob,
                        dobt = Code(glob.pidobt, DobType.Verified), age = glob.piage, phone = glob.piphone, email = glob.piemail
                    };
                if (glob.demopatagavailable == "true")
                    pid.demo.pa = new Address
                    {
                        ms = Code(glob.pams, MatchingStrategy.Exact), co = glob.paco, house = glob.pahouse, street = glob.pastreet, lm = glob.palm,
                        loc = glob.paloc, vtc = glob.pavtc, subdist = glob.pasubdist, dist = glob.padist, state = glob.pastate, pc = glob.papc, po = glob.papo
                    };
                if (glob.demopfatagavailable == "true")
                    pid.demo.pfa = new FuzzyMatchInfo
                    {
                        MatchStrategy = Code(glob.pfams, MatchingStrategy.Exact), MatchValue = glob.pfamv, AverageScore = glob.pfaav,
                        LowerAverage = glob.pfalav, LastMatchValue = glob.pfalmv
                    };
            }
            // An empty otp leaves PinData unset, so no PIN element is written.
            if (glob.otp != "")
                pid.PinData = new PinVerification { Otp = glob.otp };
            // Serializes to a string and then to UTF-8 bytes, which are what Capture encrypts.
            return Encoding.UTF8.GetBytes(new XMLUtils().Serialize(typeof(UIDAILib.Pid), pid));
        }

        /// <summary>
        /// The format 1 Pid block: a UIDAILib.Proto.Pid through protobuf-net.
        /// </summary>
        static byte[] ProtoPid(List<byte[]> templates, string ts)
        {
            UIDAILib.Proto.Pid pid = new UIDAILib.Proto.Pid { ver = glob.pidVer, ts = ts, wadh = glob.wadh, bios = new UIDAILib.Proto.Bios { DeviceInfo = "" } };
            foreach (byte[] template in templates)
                pid.bios.Biometrics.Add(new BioRecord { type = BioType.FMR, HandPosition = Code(glob.posh, UIDAILib.BiometricPosition.UNKNOWN), content = template, BioString = "" });
            if (glob.demotagavailable == "true")
            {
                pid.demo = new UIDAILib.Proto.Demo();
                if (glob.demopitagavailable == "true")
                {
                    pid.demo.PersonalInfo = new PersonalInfoProto
                    {
                        MatchStrategy = Code(glob.pims, ProtoMatchingStrategy.E), MatchValue = Number(glob.pimv), name = glob.piname, lname = glob.pilname,
                        LastModifiedValue = Number(glob.pilmv), gender = Code(glob.pigender, PersonalInfoProto.Gender.Female),
                        DobType = Code(glob.pidobt, PersonalInfoProto.Dobt.Verified), Age = Number(glob.piage), phone = glob.piphone, email = glob.piemail
                    };
                    if (glob.pidob != "")
                    {
                        // Splits on '-'. For example, "1990-05-17" gives year 1990, month 5 and
                        // day 17, while "1990" gives month 0 and day 0. A non-numeric part throws,
                        // and Capture turns that into 730.
                        int[] dob = glob.pidob.Split('-').Select(int.Parse).ToArray();
                        pid.demo.PersonalInfo.DateOfBirthValue = new DateOfBirth { year = dob[0], month = dob.Length > 1 ? dob[1] : 0, day = dob.Length > 2 ? dob[2] : 0 };
                    }
                }
                if (glob.demopatagavailable == "true")
                    pid.demo.PersonalAddress = new ProtoAddress
                    {
                        ms = Code(glob.pams, ProtoMatchingStrategy.E), co = glob.paco, house = glob.pahouse, street = glob.pastreet, lm = glob.palm, loc = glob.paloc,
                        vtc = glob.pavtc, subdist = glob.pasubdist, dist = glob.padist, state = glob.pastate, pc = glob.papc, po = glob.papo, country = glob.pacountry
                    };
                if (glob.demopfatagavailable == "true")
                    pid.demo.FuzzyMatch = new ProtoFingerMatch
                    {
                        ms = Code(glob.pfams, ProtoMatchingStrategy.E), mv = Number(glob.pfamv), av = glob.pfaav, lav = glob.pfalav, lmv = Number(glob.pfalmv)
                    };
            }
            if (glob.otp != "")
                pid.pv = new PinVerificationProto { Otp = glob.otp };
            MemoryStream stream = new MemoryStream();
            // protobuf-net writes the message's wire bytes, which become the encrypted Data of
            // type "P".
            Serializer.Serialize(stream, pid);
            return stream.ToArray();
        }
    }
}
