/*
 * UIDAILib: XMLUtils on the message classes, the Proto classes through protobuf-net, and
 * clsGeneralUtil.ParseEnum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ProtoBuf;
using UIDAILib;
using UIDAILib.Proto;
using Xunit;

namespace RDService.Tests
{
    /// <summary>
    /// These tests use only the library, with no running service, so they stay outside the
    /// "service" collection.
    /// </summary>
    public class UIDAILibTests
    {
        /// <summary>
        /// xUnit builds a new test class instance for each test, so each test gets its own
        /// XMLUtils.
        /// </summary>
        readonly XMLUtils utils = new XMLUtils();

        [Fact]
        public void MessagesRoundTripThroughXmlUtils()
        {
            // OtpUsed and meta.lot are left unset on purpose, so their read-back values show what
            // the library supplies for absent fields.
            Auth auth = new Auth
            {
                uid = "999941057058", txn = "T-1", meta = new Meta { udc = "RV01" },
                uses = new Uses { BiometricUsed = YesNoType.Yes, BiometricType = "FMR" },
                skey = new Skey { CertificateId = "20361212", value = "c2tleQ==" },
                data = new Data { type = UIDAILib.DataType.Proto, value = "ZGF0YQ==" }, hmac = new Hmac { value = "aG1hYw==" }
            };
            string xml = utils.Serialize(typeof(Auth), auth);
            // DataType.Proto is written as the attribute value "P".
            Assert.Contains("<Data type=\"P\">ZGF0YQ==</Data>", xml);
            Auth authBack = (Auth)utils.Deserialize(typeof(Auth), xml);
            Assert.Equal(YesNoType.Yes, authBack.uses.BiometricUsed);
            // The unset fields read back as No and Grouped.
            Assert.Equal(YesNoType.No, authBack.uses.OtpUsed);
            Assert.Equal(LotType.Grouped, authBack.meta.lot);
            Assert.Equal("20361212", authBack.skey.CertificateId);
            Assert.Equal(UIDAILib.DataType.Proto, authBack.data.type);
            Assert.Equal("aG1hYw==", authBack.hmac.value);

            // XmlDocSerialize gives an XmlDocument, which this Deserialize overload takes
            // directly.
            AuthRes resBack = (AuthRes)utils.Deserialize(typeof(AuthRes), utils.XmlDocSerialize(typeof(AuthRes), new AuthRes { ret = YesNoType.No, err = "300" }));
            Assert.Equal(YesNoType.No, resBack.ret);
            Assert.Equal("300", resBack.err);

            KycRes kyc = new KycRes
            {
                ret = "Y", uidData = new UidData
                {
                    uid = "999941057058", Photo = "cGhvdG8=", Address = new AddressData { VillageTownCity = "Pune" },
                    PersonalDetails = new IdentityAttributes { name = "Asha Rao", gender = Gender.Female }, lData = new LData { name = "आशा राव", lang = "06" }
                }
            };
            XmlDocument kycDoc = utils.XmlDocSerialize(typeof(KycRes), kyc);
            string kycText = utils.XmlDocToString(kycDoc);
            // XmlDocToString declares utf-8. The lData name in Devanagari must survive both the
            // string path and the XmlDocument path.
            Assert.Contains("encoding=\"utf-8\"", kycText);
            KycRes kycBack = (KycRes)utils.Deserialize(typeof(KycRes), kycText);
            Assert.Equal("Pune", kycBack.uidData.Address.VillageTownCity);
            Assert.Equal(Gender.Female, kycBack.uidData.PersonalDetails.gender);
            Assert.Equal("06", kycBack.uidData.lData.lang);
            Assert.Equal("आशा राव", kycBack.uidData.lData.name);
            Assert.Equal("आशा राव", ((KycRes)utils.Deserialize(typeof(KycRes), kycDoc)).uidData.lData.name);
            Assert.Equal("cGhvdG8=", kycBack.uidData.Photo);

            UIDAILib.Pid pid = new UIDAILib.Pid
            {
                Timestamp = "2026-12-15T14:05:00", bios = new List<Bio> { new Bio { type = "FMR", posh = "LEFT_INDEX", value = "dGVtcGxhdGU=" } },
                demo = new UIDAILib.Demo { pi = new PersonalInfo { name = "Asha Rao", dobt = DobType.Declared }, pa = new Address { vtc = "Pune" } },
                PinData = new PinVerification { Otp = "123456" }
            };
            UIDAILib.Pid pidBack = (UIDAILib.Pid)utils.Deserialize(typeof(UIDAILib.Pid), utils.Serialize(typeof(UIDAILib.Pid), pid));
            // Version is never set, yet it reads back as "1.0", a default the Pid class supplies.
            Assert.Equal("1.0", pidBack.Version);
            Assert.Equal("dGVtcGxhdGU=", pidBack.bios[0].value);
            Assert.Equal(DobType.Declared, pidBack.demo.pi.dobt);
            Assert.Equal("Pune", pidBack.demo.pa.vtc);
            Assert.Equal("123456", pidBack.PinData.Otp);

            // ret is a plain string, so lower-case "y" comes back unchanged rather than being
            // mapped.
            Resp resp = (Resp)utils.Deserialize(typeof(Resp), utils.Serialize(typeof(Resp), new Resp { ret = "y", status = "0" }));
            Assert.Equal("y", resp.ret);
            UIDAILib.Bios bios = new UIDAILib.Bios { bio = new List<Bio> { new Bio { type = "FMR", value = "YQ==" }, new Bio { type = "FMR", value = "Yg==" } } };
            // Each list entry becomes its own Bio element under Bios, with its type as an
            // attribute.
            Assert.Equal(2, utils.XmlDocSerialize(typeof(UIDAILib.Bios), bios).SelectNodes("/Bios/Bio[@type='FMR']").Count);
        }

        [Fact]
        public void XmlUtilsRaisesBadInput()
        {
            // Assert.Throws requires the exact type, so both truncated XML and a document with the
            // wrong root must surface as plain Exception; a subclass would fail these checks.
            Assert.Throws<Exception>(() => utils.Deserialize(typeof(Auth), "<Auth uid="));
            Assert.Throws<Exception>(() => utils.Deserialize(typeof(Auth), utils.XmlDocSerialize(typeof(AuthRes), new AuthRes())));
        }

        static T RoundTrip<T>(T message)
        {
            // Serializes into memory and reads back through protobuf-net.
            MemoryStream stream = new MemoryStream();
            Serializer.Serialize(stream, message);
            // Rewinding is required; otherwise the read starts at the end and yields a message
            // with no fields set.
            stream.Position = 0;
            return Serializer.Deserialize<T>(stream);
        }

        [Fact]
        public void ProtoMessagesRoundTrip()
        {
            UIDAILib.Proto.Pid pid = new UIDAILib.Proto.Pid
            {
                ver = "2.0", ts = "2026-12-15T14:05:00", wadh = "", bios = new UIDAILib.Proto.Bios { DeviceInfo = "dih" },
                demo = new UIDAILib.Proto.Demo
                {
                    PersonalInfo = new PersonalInfoProto
                    {
                        name = "Asha Rao", gender = PersonalInfoProto.Gender.Male, DobType = PersonalInfoProto.Dobt.Declared,
                        Age = 46, DateOfBirthValue = new DateOfBirth { year = 1980, month = 5 }, MatchStrategy = ProtoMatchingStrategy.P
                    },
                    PersonalAddress = new ProtoAddress { vtc = "Pune", country = "India", ms = ProtoMatchingStrategy.P },
                    FuzzyMatch = new ProtoFingerMatch { av = "Asha Rao Pune", mv = 70 }
                },
                pv = new PinVerificationProto { Otp = "123456" }
            };
            // Biometrics already exists on a new Bios, so entries are added to it rather than
            // assigned.
            pid.bios.Biometrics.Add(new BioRecord { type = BioType.FIR, HandPosition = UIDAILib.BiometricPosition.RIGHT_THUMB, content = new byte[] { 1, 2, 3 }, BioString = "bs" });
            UIDAILib.Proto.Pid back = RoundTrip(pid);
            Assert.Equal("dih", back.bios.DeviceInfo);
            Assert.Equal(UIDAILib.BiometricPosition.RIGHT_THUMB, back.bios.Biometrics[0].HandPosition);
            Assert.Equal(BioType.FIR, back.bios.Biometrics[0].type);
            Assert.Equal(new byte[] { 1, 2, 3 }, back.bios.Biometrics[0].content);
            Assert.Equal(PersonalInfoProto.Gender.Male, back.demo.PersonalInfo.gender);
            Assert.Equal(PersonalInfoProto.Dobt.Declared, back.demo.PersonalInfo.DobType);
            Assert.Equal(46, back.demo.PersonalInfo.Age);
            Assert.Equal(5, back.demo.PersonalInfo.DateOfBirthValue.month);
            // day is never set and comes back as 0.
            Assert.Equal(0, back.demo.PersonalInfo.DateOfBirthValue.day);
            // Language is never set, yet reads back as Assamese, the value an unset Language gets
            // in these classes.
            Assert.Equal(LangCode.Assamese, back.demo.Language);
            Assert.Equal(ProtoMatchingStrategy.P, back.demo.PersonalInfo.MatchStrategy);
            Assert.Equal(ProtoMatchingStrategy.P, back.demo.PersonalAddress.ms);
            Assert.Equal("India", back.demo.PersonalAddress.country);
            Assert.Equal(70, back.demo.FuzzyMatch.mv);
            Assert.Equal("123456", back.pv.Otp);

            // BfdBios likewise starts with its bio list ready for Add.
            Rbd rbd = new Rbd { ver = "1.0", ts = "2026-12-15T14:05:00", bios = new BfdBios() };
            rbd.bios.bio.Add(new FingerBiometric { NistQuality = 2, Attempts = 1, Position = UIDAILib.BiometricPosition.LEFT_THUMB, content = new byte[] { 9 } });
            FingerBiometric finger = RoundTrip(rbd).bios.bio[0];
            Assert.Equal(UIDAILib.BiometricPosition.LEFT_THUMB, finger.Position);
            Assert.Equal(2, finger.NistQuality);
            Assert.Equal(new byte[] { 9 }, finger.content);
        }

        [Fact]
        public void ParseEnumTakesANameInAnyCaseOrANumber()
        {
            // A name matches in any letter case, and the numeric string "2" maps to Male.
            Assert.Equal(PersonalInfoProto.Gender.Male, clsGeneralUtil.ParseEnum<PersonalInfoProto.Gender>("mALe"));
            Assert.Equal(PersonalInfoProto.Gender.Male, clsGeneralUtil.ParseEnum<PersonalInfoProto.Gender>("2"));
            // A name that is neither a member nor a number throws ArgumentException.
            Assert.Throws<ArgumentException>(() => clsGeneralUtil.ParseEnum<PersonalInfoProto.Gender>("unknown"));
        }
    }
}
