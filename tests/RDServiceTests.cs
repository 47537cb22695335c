/*
 * RDService_mainclass through the started service's listener: RDSERVICE, DEVICEINFO and CAPTURE
 * as a web page's script sends them, with the device stand-in's template file beside the program.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using ProtoBuf;
using UIDAILib;
using Xunit;

namespace RDService.Tests
{
    /// <summary>
    /// An xUnit class fixture: one instance is built for the RDServiceTests class and shared by all
    /// its tests, so the service is started once here and stopped by the inherited Dispose after
    /// the last test. Device state set by one test carries into the next, so every test that
    /// depends on it sets the device first.
    /// </summary>
    public class StartedService : ServiceHost
    {
        public StartedService()
        {
            // Start returns only after the log shows the listening line, so the port already
            // answers when the first test receives the fixture.
            Start();
        }

        /// <summary>Puts the device's template file in place (null takes it away) and waits for PollDevice.</summary>
        public void Device(byte[] template)
        {
            // The file sits in the service's own folder, and the tests show that it drives the
            // service. With no file, discovery reports NOTREADY and a capture answers 720 with no
            // Data. With an empty file, a capture waits until its timeout. With the template
            // bytes, a capture gives a PID block.
            string file = Path.Combine(Dir, "finger_template.fmr");
            if (template == null)
                File.Delete(file);
            else
                File.WriteAllBytes(file, template);
            // This is a fixed delay, not a signal. If the service took longer than 1.5 s to notice
            // the change, the next request would still see the old device state.
            Thread.Sleep(1500);
        }
    }

    /// <summary>
    /// Joining the "service" collection keeps these tests from running alongside ServiceTests,
    /// whose hosts start services of their own on the same fixed port.
    /// </summary>
    [Collection("service")]
    public class RDServiceTests : IClassFixture<StartedService>
    {
        /// <summary>
        /// Appended inside PidOptions by the capture theory, which then checks the decrypted
        /// fields. The lname attribute's non-Latin text shows that UTF-8 survives the whole trip,
        /// gender F becomes Gender.Female, and ms P becomes a partial match strategy with mv 80.
        /// </summary>
        const string DemoXml = "<Demo lang=\"06\"><Pi ms=\"E\" name=\"Asha Rao\" lname=\"आशा राव\" gender=\"F\" dob=\"1980-05-17\" dobt=\"V\" />"
            + "<Pa co=\"S/O Ravi\" vtc=\"Pune\" pc=\"411001\" /><Pfa ms=\"P\" mv=\"80\" av=\"Asha Rao Pune\" /></Demo>";
        /// <summary>
        /// This builds 300 bytes in which byte i is i*7 cut to eight bits, e.g. i = 40 gives 280,
        /// stored as 24. The pattern is easy to compare, byte for byte in protobuf and as Base64 in
        /// XML.
        /// </summary>
        static readonly byte[] Template = Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray();
        readonly StartedService service;

        public RDServiceTests(StartedService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Builds the PidOptions body a page would post. The format argument selects XML ("0") or
        /// protobuf ("1") per the capture assertions, timeout is passed through as text, and demo
        /// is inserted verbatim after Opts. The capture tests expect the otp and posh given here
        /// back inside the block.
        /// </summary>
        static string Options(string format, string timeout = "5000", string demo = "")
        {
            return "<PidOptions ver=\"1.0\"><Opts fCount=\"2\" fType=\"0\" format=\"" + format + "\" pidVer=\"2.0\" timeout=\"" + timeout
                + "\" otp=\"123456\" posh=\"LEFT_INDEX\" env=\"P\" />" + demo + "</PidOptions>";
        }

        /// <summary>
        /// The service ends each header line with a bare "\n", so the first "\n\n" marks where the
        /// XML body starts. If it is absent, IndexOf gives -1, parsing starts at the second
        /// character of the status line, and LoadXml throws.
        /// </summary>
        static XmlDocument Body(string response)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(response.Substring(response.IndexOf("\n\n") + 2));
            return doc;
        }

        static string Text(XmlDocument doc, string xpath)
        {
            // For an attribute path such as "@status", the node's Value holds the text. For an
            // element, Value is null, so InnerText is used instead. A missing node yields null.
            return doc.SelectSingleNode(xpath)?.Value ?? doc.SelectSingleNode(xpath)?.InnerText;
        }

        /// <summary>Decrypts the Skey with the stand-in certificate's key and Data with it, and checks the Hmac.</summary>
        static byte[] OpenPid(XmlDocument pidData)
        {
            // The private key comes from the PKCS#12 file beside the test assembly, opened with
            // its password. It decrypts the session key with PKCS#1 v1.5 padding.
            RSA key = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "uidai_standin.p12"), "standin").GetRSAPrivateKey();
            byte[] skey = key.Decrypt(Convert.FromBase64String(Text(pidData, "/PidData/Skey")), RSAEncryptionPadding.Pkcs1);
            byte[] data = Convert.FromBase64String(Text(pidData, "/PidData/Data"));
            byte[] hmac = Convert.FromBase64String(Text(pidData, "/PidData/Hmac"));
            AES_GCM aes = new AES_GCM();
            byte[] pid = aes.decrypt(data, skey, hmac);
            // The first 19 bytes of Data are read as a timestamp string, from which both the IV
            // and the AAD are derived.
            string ts = Encoding.UTF8.GetString(data, 0, 19);
            // The Hmac is run through encryptDecryptUsingSessionKey with false, the session key,
            // and that IV and AAD. The result must equal generateHash of the opened block,
            // otherwise the test fails here.
            Assert.Equal(aes.generateHash(pid), aes.encryptDecryptUsingSessionKey(false, skey, aes.generateIv(ts), aes.generateAad(ts), hmac));
            return pid;
        }

        [Fact]
        public void DiscoveryIsReadyOnlyWhileTheDeviceIsConnected()
        {
            // Clearing the device first means the NOTREADY check does not depend on what an
            // earlier test left behind.
            service.Device(null);
            Assert.Equal("NOTREADY", Text(Body(ServiceHost.Request("RDSERVICE")), "/RDService/@status"));
            service.Device(Template);
            XmlDocument ready = Body(ServiceHost.Request("RDSERVICE"));
            Assert.Equal("READY", Text(ready, "/RDService/@status"));
            Assert.Equal("/rd/capture", Text(ready, "/RDService/Interface[@id='CAPTURE']/@path"));
        }

        [Fact]
        public void DeviceInfoCarriesTheSettings()
        {
            // DEVICEINFO needs no device state. ConfigurationManager reads the test process's own
            // configuration, so its entries must match the service's. A key missing from both
            // sides passes, because both sides give null.
            XmlDocument info = Body(ServiceHost.Request("DEVICEINFO"));
            foreach (string name in new[] { "dpId", "rdsId", "rdsVer", "mi" })
                Assert.Equal(ConfigurationManager.AppSettings[name], Text(info, "/DeviceInfo/@" + name));
        }

        [Theory]
        [InlineData("0", false)]
        [InlineData("0", true)]
        [InlineData("1", false)]
        [InlineData("1", true)]
        public void CaptureGivesAnEncryptedPidBlock(string format, bool withDemo)
        {
            service.Device(Template);
            XmlDocument pidData = Body(ServiceHost.Request("CAPTURE", Options(format, demo: withDemo ? DemoXml : "")));
            Assert.Equal("0", Text(pidData, "/PidData/Resp/@errCode"));
            // The type attribute is "P" for a protobuf block and "X" for an XML block.
            Assert.Equal(format == "1" ? "P" : "X", Text(pidData, "/PidData/Data/@type"));
            byte[] block = OpenPid(pidData);
            if (format == "0")
            {
                // A format "0" block is UTF-8 XML, and the library's XMLUtils reads it back into
                // Pid.
                Pid pid = (Pid)new XMLUtils().Deserialize(typeof(Pid), Encoding.UTF8.GetString(block));
                Assert.Equal(2, pid.bios.Count);
                // In XML the biometric value is the template in Base64, whereas the protobuf
                // branch compares raw bytes.
                Assert.Equal(Convert.ToBase64String(Template), pid.bios[1].value);
                Assert.Equal("LEFT_INDEX", pid.bios[1].posh);
                Assert.Equal("123456", pid.PinData.Otp);
                // Without demo input the block has no demo, so ?. yields null.
                Assert.Equal(withDemo ? "Asha Rao" : null, pid.demo?.pi.name);
                if (withDemo)
                {
                    Assert.Equal(Gender.Female, pid.demo.pi.gender);
                    Assert.Equal("आशा राव", pid.demo.pi.lname);
                    Assert.Equal("Pune", pid.demo.pa.vtc);
                    Assert.Equal(MatchingStrategy.Partial, pid.demo.pfa.MatchStrategy);
                }
            }
            else
            {
                // A format "1" block is a protobuf-net Pid, whose members differ from the XML
                // class, e.g. pv in place of PinData.
                UIDAILib.Proto.Pid pid = Serializer.Deserialize<UIDAILib.Proto.Pid>(new MemoryStream(block));
                Assert.Equal(2, pid.bios.Biometrics.Count);
                Assert.Equal(Template, pid.bios.Biometrics[1].content);
                Assert.Equal(UIDAILib.BiometricPosition.LEFT_INDEX, pid.bios.Biometrics[1].HandPosition);
                Assert.Equal("123456", pid.pv.Otp);
                Assert.Equal(withDemo ? "Asha Rao" : null, pid.demo?.PersonalInfo.name);
                if (withDemo)
                {
                    Assert.Equal(UIDAILib.Proto.PersonalInfoProto.Gender.Female, pid.demo.PersonalInfo.gender);
                    // The dob attribute's year part arrives here as a number.
                    Assert.Equal(1980, pid.demo.PersonalInfo.DateOfBirthValue.year);
                    Assert.Equal("Pune", pid.demo.PersonalAddress.vtc);
                    Assert.Equal(80, pid.demo.FuzzyMatch.mv);
                    Assert.Equal(UIDAILib.Proto.ProtoMatchingStrategy.P, pid.demo.FuzzyMatch.ms);
                }
            }
        }

        [Fact]
        public async Task CaptureThatCannotBeMadeAnswersOnlyAnErrorResp()
        {
            service.Device(null);
            // No template file: the answer carries errCode 720 and no Data element.
            XmlDocument noDevice = Body(ServiceHost.Request("CAPTURE", Options("0")));
            Assert.Equal("720", Text(noDevice, "/PidData/Resp/@errCode"));
            Assert.Null(noDevice.SelectSingleNode("/PidData/Data"));

            service.Device(Template);
            // An empty body, with no PidOptions at all, answers 730.
            Assert.Equal("730", Text(Body(ServiceHost.Request("CAPTURE", "")), "/PidData/Resp/@errCode"));

            // An empty template file: the device is connected, but no finger comes within the timeout.
            service.Device(new byte[0]);
            // The first capture, with a 3000 ms timeout, runs in the background against the empty
            // template file, so it stays pending.
            Task<string> waiting = Task.Run(() => ServiceHost.Request("CAPTURE", Options("0", "3000")));
            // After one second the first capture is still waiting, so the next request arrives
            // while the device is in use.
            Thread.Sleep(1000);
            XmlDocument busy = Body(ServiceHost.Request("CAPTURE", Options("0")));
            // A capture sent while another is pending is refused with 710 and no Data.
            Assert.Equal("710", Text(busy, "/PidData/Resp/@errCode"));
            Assert.Null(busy.SelectSingleNode("/PidData/Data"));
            // The pending capture then ends at its timeout with 730.
            Assert.Equal("730", Text(Body(await waiting), "/PidData/Resp/@errCode"));
        }

        [Fact]
        public void UnknownMethodIs405()
        {
            // GET is not among the service's methods, so the status line itself reports 405.
            Assert.StartsWith("HTTP/1.1 405", ServiceHost.Request("GET"));
        }

        [Fact]
        public void CorsHeaderFollowsTheOrigin()
        {
            Assert.Contains("ACCESS-CONTROL-ALLOW-ORIGIN:https://bank.example\n", ServiceHost.Request("DEVICEINFO", origin: "https://bank.example"));
            Assert.Contains("ACCESS-CONTROL-ALLOW-ORIGIN:http://localhost\n", ServiceHost.Request("DEVICEINFO"));
        }
    }
}
