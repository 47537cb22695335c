/*
 * Holds process-wide state as public static fields that any class reads and writes directly, and
 * values persist until overwritten. Most settings are strings even when they hold flags, counts or
 * ports, so callers compare exact text such as "true" and parse numbers themselves. httpheader,
 * for instance, reads RD_SERVICE_PORT and CustOpts_cors each time it builds a response.
 */
using System;

namespace RDService
{
    class glob
    {


        /// <summary>
        /// Both DateTime fields hold DateTime.MinValue until assigned.
        /// </summary>
        public static DateTime DatetimeofcreationDB;
        public static DateTime DatetimeofcreationDB_DB;

        //Compound Fingerprint.....31/12/2021
        public static string Comp_FP = "";
        public static string serialnumber = "";

        public static string Env_DB = "";
        public static string Comp_FP_DB = "";
        public static string serialnumber_DB = "";
        public static string UUID = "";

        public static string KP_PrivateKey = "";
        public static string KP_PublicKey = "";
        public static string KP_CSR = "";

        public static string signed_device_public_key_MC = "";
        public static string UIDAIPublicKeyDownloadPath = "";
        /// <summary>
        /// Flags are text: IsdeviceRegistered starts as "true" and MC_Already_Available as "false",
        /// so tests must compare against these exact strings.
        /// </summary>
        public static string IsdeviceRegistered = "true";
        public static string serialNumber_in_responce = "";
        public static string zipfile_path = "";
        public static string Zipfilechecksum = "";
        /// <summary>
        /// Numbers stored as text, such as device_key_validity and mgmt_req_freq, must be parsed
        /// before any arithmetic.
        /// </summary>
        public static string device_key_validity = "0";
        public static string currentRDServiceVersion = "";
        public static string InternalRDServiceVersion = "1.0.8";
        public static string localip = "";

        public static string UIDAIPublicKeyNeedToUpgrade = "";
        public static string AuthenticatedFromManagmentServer = "";

        public static string MC_Already_Available = "false";



        public static string AuthenticationEnv = "";

        public static string dpId = "";
        public static string rdsId = "";
        public static string rdsVer = "";
        public static string mi = "";
        public static string Clientname = "";
        public static string mgmt_req_freq = "10";

        /// <summary>
        /// Header200 and Header405 put this text into the LOCATION header; start_PORT and end_PORT
        /// default to the same value.
        /// </summary>
        public static string RD_SERVICE_PORT = "11100";
        public static string Iscapturebusy = "false";
        public static string start_PORT = "11100";
        public static string end_PORT = "11100";
        public static string RDServiceIP = "localhost";

        /// <summary>
        /// Unlike most fields these two are ints, so they compare numerically without parsing.
        /// </summary>
        public static int verifyImageQuality = 60;
        public static int nfiqQuality = 3;

        public static string uidai_auth_cer_S = "";

        public static string uidai_auth_cer_PP = "";
        public static string uidai_auth_cer_P = "";

        /// <summary>
        /// Header200 reads this for the allowed origin.
        /// </summary>
        public static string CustOpts_cors = "";
        public static string Additional_info_enabled = "true";

        #region CAPTURE_PARAM_Global
        /// <summary>
        /// Capture parameter defaults: fCount and fType start at "0" while iCount, iType, pCount
        /// and pType start empty, so code reading them must handle both forms.
        /// </summary>
        public static string fCount  = "0";
        public static string fType = "0";

        public static string iCount = "";
        public static string iType = "";

        public static string pCount = "";
        public static string pType = "";

        public static string format = "0";
        public static string pidVer = "2.0";

        /// <summary>
        /// timeout and pidVer are text as well, so "10000" and "2.0" need parsing before numeric
        /// use.
        /// </summary>
        public static string timeout = "10000";

        public static string otp = "";
        public static string wadh = "";
        public static string posh = "RIGHT_INDEX";

        /// <summary>
        /// The tag availability flags here and before each later group all start as "false", and
        /// the fields after them start empty.
        /// </summary>
        public static string demotagavailable = "false";
        public static string demopitagavailable = "false";

        public static string pims = "";
        public static string pimv = "";
        public static string piname = "";
        public static string pilname = "";
        public static string pilmv = "";
        public static string pigender = "";
        public static string pidob = "";
        public static string pidobt = "";
        public static string piage = "";
        public static string piphone = "";
        public static string piemail = "";

        public static string demopatagavailable = "false";
        public static string pams = "";
        public static string paco = "";
        public static string pahouse = "";
        public static string pastreet = "";
        public static string palm = "";
        public static string paloc = "";
        public static string pavtc = "";
        public static string pasubdist = "";
        public static string padist = "";
        public static string pastate = "";
        public static string pacountry = "";
        public static string papc = "";
        public static string papo = "";

        public static string demopfatagavailable = "false";
        public static string pfams = "";
        public static string pfamv = "";
        public static string pfaav = "";
        public static string pfalav = "";
        public static string pfalmv = "";

        public static string address = "";
        public static string pincode = "";
        public static string mobile_num = "";
        public static string imei = "";

        public static string command = "";
        #endregion
    }
}
