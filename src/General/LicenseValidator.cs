using System.Runtime.InteropServices;

namespace General
{
    /// <summary>
    /// Fills its result from the native library when it is built; if that call fails, the defaults
    /// set in InitializeResult remain.
    /// </summary>
    public class LicenseValidator
    {
        //This structure defines the result
        struct ExData
        {
            public bool IsValid;
            public bool IsExpired;
            public bool IsEvaluation;
            public bool IsUnlimited;
            public bool IsForReseller;
            public int EvaluationDays;
            public int ComputersAllowed;
            public int ServersAllowed;
            public int WorkstationsAllowed;
            public int DaysPassed;
            public bool HasConnector;
            public bool HasNFR;
            public bool Is82Key;
        }
        ExData exData;
 
                
        [DllImport("plmodlop.dll")]
        private static extern int ProcessDataEx
        (
            [MarshalAs(UnmanagedType.LPStr)] string p_strSerial,
            ref ExData exData
        );

        [DllImport("plmodlop.dll")]
        private static extern int ProcessDataExOld
        (
            [MarshalAs(UnmanagedType.LPStr)] string p_strSerial,
            ref ExData exData
        );

        [DllImport("plmodlop.dll")]
        public static extern int Initialize
        (
            [MarshalAs(UnmanagedType.I4)] int dwevalperiod
        );

        [DllImport("plmodlop.dll")]
        public static extern void Uninitialize(int p_handle);

        /// <summary>
        /// Calls Initialize method (wrapper)
        /// </summary>
        /// <returns>Initialize Method return value</returns>
        public int InitializeEx()
        {
            // Initialize runs only for a key that was reported valid, and is given the evaluation
            // days; an invalid key returns 0 without calling it.
            if (IsValid)
                return Initialize(EvaluationDays);
            else
                return 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">License key</param>
        public LicenseValidator(string key)
        {
            ValidateLicense(key);
        }


        /// <summary>
        /// Initializes the result structure
        /// </summary>
        private void InitializeResult()
        {
            //reset
            exData=new ExData();

            //initialize
            exData.IsValid = false;
            // The defaults describe an invalid, expired evaluation key with -1 counts; they stay
            // in place whenever the native call leaves them unchanged.
            exData.IsExpired = true;
            exData.IsEvaluation = true;
            exData.IsUnlimited = false;
            exData.IsForReseller = false;
            exData.EvaluationDays = -1;
            exData.ComputersAllowed = -1;
            exData.ServersAllowed = -1;
            exData.WorkstationsAllowed = -1;
            exData.DaysPassed = -1;
            exData.HasConnector = false;
            exData.HasNFR = false;
            exData.Is82Key = false;
        }

        /// <summary>
        /// Sends the license key to the validator DLL
        /// </summary>
        /// <param name="key">License key</param>
        private void ValidateLicense(string key)
        {
            //initialize the result structure
            InitializeResult();

            // Any failure of the native call is ignored, so a missing library leaves the defaults
            // in place.
            try
            {
                //try to validate using the new key html
                ProcessDataEx(key, ref exData);
            }
            catch
            { 
            }
        }

        #region Public Properties
        /// <summary>
        /// Represents the evaluation in days
        /// </summary>
        public int EvaluationDays
        {
            get { return exData.EvaluationDays; }
        }

        /// <summary>
        /// Represents the expiration status
        /// </summary>
        public bool IsExpired
        {
            get { return exData.IsExpired; }
        }

        /// <summary>
        /// Represents the validity status
        /// </summary>
        public bool IsValid
        {
            get { return exData.IsValid; }
        }

        /// <summary>
        /// Represents the evaluation status
        /// </summary>
        public bool IsEvaluation
        {
            get { return exData.IsEvaluation; }
        }


        /// <summary>
        /// Represents the unlimited allowed machines status
        /// </summary>
        public bool IsUnlimited
        {
            get { return exData.IsUnlimited; }
        }

        /// <summary>
        /// Represents the allowed machines
        /// </summary>
        public int ComputersAllowed
        {
            // The result is workstations plus servers, not the ComputersAllowed field; with the
            // defaults it is -2.
            get { return exData.WorkstationsAllowed + exData.ServersAllowed; }
        }

        /// <summary>
        /// Represents the number of allwoed workstations
        /// </summary>
        public int WorkstationsAllowed
        {
            get { return exData.WorkstationsAllowed; }
        }

        /// <summary>
        /// Represents the number of allowed servers
        /// </summary>
        public int ServersAllowed
        {
            get { return exData.ServersAllowed; }
        }


        /// <summary>
        /// Represents the number of days passed
        /// </summary>
        public int DaysPassed
        {
            get { return exData.DaysPassed; }
        }

        /// <summary>
        /// Represents the connector status
        /// </summary>
        public bool HasConnector
        {
            get {return exData.HasConnector;}
        }

        /// <summary>
        /// Represents the W3C Logs status
        /// </summary>
        public bool HasW3CLogs
        {
            // Always true, whatever the key.
            get { return true; }
        }

        /// <summary>
        /// Represents the SYSLOG status
        /// </summary>
        public bool HasSyslog
        {
            get { return true; }
        }

        /// <summary>
        /// Represents the SQL Audit status
        /// </summary>
        public bool HasSQLAudit
        {
            get { return true; }
        }

        /// <summary>
        /// Represents the SNMP Traps status
        /// </summary>
        public bool HasSNMPTraps
        {
            get { return true; }
        }

        /// <summary>
        /// Represents the Report Pack status
        /// </summary>
        public bool HasReportPack
        {
            get { return true; }
        }

        /// <summary>
        /// Represents the PCI status
        /// </summary>
        public bool HasPCI
        {
            get { return true; }
        }

        /// <summary>
        /// Represents the NFR status
        /// </summary>
        public bool HasNFR
        {
            get
            {
                return exData.HasNFR;
            }
        }

        /// <summary>
        /// Represents the reseller status
        /// </summary>
        public bool IsForReseller
        {
            get
            {
                return exData.IsForReseller;
            }
        }

        /// <summary>
        /// Represents whether this is 8.2 style key
        /// </summary>
        public bool Is82Key
        {
            get
            {
                return exData.Is82Key;
            }
        }
        #endregion
    }
}
