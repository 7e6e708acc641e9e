/*
 * Collects the names of configuration values, their defaults, and a few fixed sizes and sentinels.
 * Defaults are kept as strings because they are passed to settings.GetString as the fallback and
 * then parsed by the reader, as GetEffectiveLogThreshold does with EVENT_LOG_THRESHOLD_DEFAULT.
 * The static constructor also builds two lookup tables that turn a slider level from 0 to 4 into a
 * log4net Level or its numeric value.
 */
using log4net.Core;

namespace Melvator.DrasaVio.Settings
{
    public static class Constants
    {
        /// <summary>
        /// 20 minutes.
        /// </summary>
        public const int DEFAULT_CACHE_TIMEOUT = 20 * 60 * 1000;


        // Connector path to check to determine the protocol
        public const string SETTING_CONNECTOR_PROTOCOL = "Protocol";

        // Suffix for connector recv timeout
        public const string SETTING_RECV_TIMEOUT_NAME = "RecvTimeout";
        /// <summary>
        /// Default for the RecvTimeout value, stored as text like the other defaults; the code that
        /// parses it decides the unit.
        /// </summary>
        public const string SETTING_RECV_TIMEOUT_DEFAULT = "70";

        // Suffix for connector send timeout
        public const string SETTING_SEND_TIMEOUT_NAME = "SendTimeout";
        /// <summary>
        /// Default for SendTimeout, also kept as text and parsed by the reader.
        /// </summary>
        public const string SETTING_SEND_TIMEOUT_DEFAULT = "5";

        // Prefixes for authentication connector replay detection
        public const string SETTING_REPLAY_NAME_PREFIX = "ReplayName_";
        /// <summary>
        /// Each prefix is completed with a per-entry suffix to form the full value name, so one
        /// prefix can name many values.
        /// </summary>
        public const string SETTING_REPLAY_MS_PREFIX = "ReplayMS_";
        /// <summary>
        /// Initiator variant of the ReplayMS_ prefix; like the others, it is completed per entry.
        /// </summary>
        public const string SETTING_REPLAY_MS_INITIATOR_PREFIX = "ReplayMSInitiator_";
        public const string SETTING_REPLAY_IPRANGES_PERMISSION_PREFIX = "ReplayIPRangesPermission_";
        public const string SETTING_REPLAY_IPRANGES_INITIATOR_PREFIX = "ReplayIPRangesInitiator_";
        public const string SETTING_REPLAY_OVERLAP_PREFIX = "ReplayOverlap_";
        public const string SETTING_REPLAY_SAME_SESSION_PREFIX = "ReplaySameSession_";
        /// <summary>
        /// ReplayInfer and ReplayAllowedInNPS1F are whole names, not prefixes, so each names a
        /// single value.
        /// </summary>
        public const string SETTING_REPLAY_INFER = "ReplayInfer";
        public const string SETTING_REPLAY_ALLOWED_IN_NPS1F = "ReplayAllowedInNPS1F";

        /// <summary>
        /// Name and default for a cache lifetime in seconds; the default "30" is text to be parsed.
        /// </summary>
        public const string SETTING_VALIDATION_CACHE_SECONDS = "LocalValidationCacheSeconds";
        public const string DEFAULT_VALIDATION_CACHE_SECONDS = "30";

        public const string SETTING_VALIDATION_ONLY_MY_DOMAIN = "ValidationOnlyMyDomain";

        // Prefixes for authentication connector session tagging
        public const string SETTING_SESSION_TAG_SID_PREFIX = "SessionTagSid_";
        /// <summary>
        /// Like the session tag prefix above, this prefix is completed by a per-entry suffix to
        /// form the value name.
        /// </summary>
        public const string SETTING_SESSION_ADD_SIDS_PREFIX = "SessionAddSids_";

        /// <summary>
        /// Names of four separate group values; how each group is resolved is up to the reader.
        /// </summary>
        public const string SETTING_BOOTSTRAP_GROUP = "BootstrapGroup";
        public const string SETTING_PROVISIONERS_GROUP = "ProvisionersGroup";
        public const string SETTING_SETTINGS_MANAGER_GROUP = "SettingsManagerGroup";
        public const string SETTING_RECOVERY_OTPS_GROUP = "RecoveryOtpsGroup";

        // If nonzero, this is a number of hex digits to use for a (base16 encoded ) serial number onlykey
        //
        public const string SETTING_PUBLIC_ID_LENGTH = "PublicIDLength";

        /// <summary>
        /// Unlike the window and interval settings that follow, no default is defined here for the
        /// OTP length.
        /// </summary>
        public const string SETTING_OATH_OTP_LENGTH = "OathOTPLength";

        public const string SETTING_OATH_WINDOW = "OathWindow";
        /// <summary>
        /// "4" here and "20" for OathWindowNew below; both are parsed as numbers by the reader.
        /// </summary>
        public const string DEFAULT_OATH_WINDOW = "4";

        public const string SETTING_OATH_WINDOW_NEW = "OathWindowNew";
        public const string DEFAULT_OATH_WINDOW_NEW = "20";

        public const string SETTING_OATH_TRACK_DRIFT = "OathTrackDrift";
        /// <summary>
        /// A boolean held as the text "true", matching the form of the "false" boolean defaults
        /// further down.
        /// </summary>
        public const string DEFAULT_OATH_TRACK_DRIFT = "true";

        public const string SETTING_OATH_DEFAULT_INTERVAL_SECONDS = "OathDefaultIntervalSeconds";
        /// <summary>
        /// Default OTP interval of 30 seconds, as the Seconds suffix of the setting name states.
        /// </summary>
        public const string DEFAULT_OATH_INTERVAL_SECONDS = "30";

        public const string SETTING_DEFAULT_OATH_ALGORITHM = "DefaultOathAlgorithm";
        /// <summary>
        /// The algorithm default is the name string "SHA1", not an enum value.
        /// </summary>
        public const string DEFAULT_DEFAULT_OATH_ALGORITHM = "SHA1";

        public const int OATH_SECRET_BYTES = 20;
        /// <summary>
        /// Two hex digits encode one byte, so 20 secret bytes need at least 40 hex characters;
        /// these two constants must change together.
        /// </summary>
        public const int OATH_SECRET_MIN_HEX_LENGTH = 40;

        // Whether a one-factor only machine can log on to a machine
        // that has two or more factors enabled.
        //
        public const string SETTING_ALLOW_ONE_FACTOR_LOGON = "AllowOneFactorLogon";

        // When set, if a service does not send validation domains (i.e. OpenSSH),
        // then DrasaVio assumes the service is connecting from a location that forces
        // 2FA.
        //
        public const string SETTING_FORCE_2FA_FOR_UNKNOWN_HOSTS = "Force2FAForUnknownHosts";

        // When set, if a service sends validation domains (i.e. Thycotic Server)
        // and is the source of a LDAP Simple Bind, then DrasaVio assumes the
        // service is connecting from a location that forces 2FA.
        //
        public const string SETTING_TREAT_LDAP_CLIENT_AS_SOURCE = "TreatLDAPClientAsSource";
        
        // When set, if any of the Source IP/FQDNs of this validation are within
        // a netmask described by one of the netmask Strings in this value
        // (comma-separated), then we force the logon to be 2FAC.
        //
        public const string SETTING_FORCE_2FC_IP_RANGES = "Force2FCIPRanges";

        // A prefix of a group SID. For each group in the setting space under
        // this prefix, if the logon SID list contains the SID in the setting
        // path.
        //
        // The SID list of any validations in the NTLM model that contain DCNullSID,
        // such as validations for logons to the local machine and loopbacks
        // are ignored. In order to control 2FA on local users, use
        // ForceTwoFactor on specified groups.
        //
        public const string SETTING_TWO_FACTOR_COMPUTERS_SID_PREFIX = "TwoFactorComputersSID_";

        // If this is set to 2FC, then the set of conditions in LogonRestrictionsIPRanges and
        // TwoFactorComputersSID_* are used to enforce that network logons without 2FC are
        // rejected
        //
        public const string SETTING_LOGON_RESTRICTIONS = "LogonRestrictions";
        
        /// <summary>
        /// Per the LogonRestrictions comment above, this value holds the IP range part of the
        /// conditions applied when LogonRestrictions is set to 2FC.
        /// </summary>
        public const string SETTING_LOGON_RESTRICTIONS_IP_RANGES = "LogonRestrictionsIPRanges";
        
        // A prefix of a group SID. For each group in the setting space under this prefix,
        // if the logon SID list contains the SID in the setting path, then the 2FC requirement
        // is enforced.
        //
        // Presence check only. so the only restrictive thing which makes sense here is
        // "This means 2FC." Note that the 2FC walker will also deny based on the OU as well.
        //
        // The SID list of any validations in the NTLM model that contain DCNullSID,
        // such as validations for logons to the local machine and loopbacks
        // are ignored. In order to control 2FA on local users, use
        // ForceTwoFactor on specified groups.
        //
        public const string SETTING_LOGON_RESTRICTIONS_SID_PREFIX = "LogonRestrictionsSID_";
        
        // If set, hosts that match the pretend-2FC group are allowed to pass off
        // 1F to the server as 2F (which might be OK, for bare RADIUS clients, which
        // cannot express 2FC/4FC)
        //
        public const string SETTING_ALLOW_PRETEND_2FC = "AllowPretend2FC";

        // When set, if any validation IP/FQDNs are within a netmask described by
        // one of the netmask Strings in this value (comma-separated), the validator
        // is directed to pretend to be 2FC. This is for wrapping services.
        //
        public const string SETTING_PRETEND_2FC_IP_RANGES = "Pretend2FCIPRanges";

        // A prefix of a group SID. For each group in the setting space under
        // this prefix, if the logon SID list contains the SID in the setting
        // path. If so, the Pretend 2FC logic is in effect.
        //
        // The SID list of any validations in the NTLM model that contain DCNullSID,
        // such as validations for logons to the local machine and loopbacks
        // are ignored. In order to control 2FA on local users, use
        // ForceTwoFactor on specified groups.
        //
        public const string SETTING_PRETEND_2FC_SID_PREFIX = "Pretend2FCSID_";

        public const string SETTING_LICENSE = "License";

        // LDAP:MAX_INT is 2147483647 = 0x7fffffff
        public const int LDAP_MAX_INT = 0x7fffffff;

        /// <summary>
        /// Holds a log4net level value as text; GlobalSettings.GetEffectiveLogThreshold parses it
        /// with Int32.Parse.
        /// </summary>
        public const string EVENT_LOG_THRESHOLD = "EventLogThreshold";
        /// <summary>
        /// Holds a regular expression. When it matches the machine name, GetEffectiveLogThreshold
        /// returns Level.Trace.Value instead of the configured threshold.
        /// </summary>
        public const string EVENT_LOG_TRACE_OVERRIDE = "EventLogTraceOverride";
        /// <summary>
        /// 40000 is log4net's Level.Info.Value, so the default threshold is Info.
        /// </summary>
        public const string EVENT_LOG_THRESHOLD_DEFAULT = "40000";

        public const string EVENT_LOG_SQUELCH_REGEX = "EventLogSquelchRegex";

        public const string UNC_LOG_PATH = "UNCLogPath";
        public const string UNC_LOG_PATH_DEFAULT = "";

        /// <summary>
        /// Name of the value that, when present, takes the place of the built-in default below.
        /// </summary>
        public const string LOG_PUBLIC_KEY = "LogPublicKey";
        public const string LOG_PUBLIC_KEY_HIDDEN_DEFAULT = "8091be356a1790f69b3868730e4e57989d9b1f13494133f82f449fb2c9aedd2d";

        public const string DEBUG_FILE_ROLL_SECONDS = "DebugFileRollSeconds";
        /// <summary>
        /// 3600 seconds is one hour.
        /// </summary>
        public const string DEBUG_FILE_ROLL_SECONDS_DEFAULT = "3600";

        public const string DEBUG_FILE_ROLL_LINES = "DebugFileRollLines";
        /// <summary>
        /// A line count default of 10000, kept as text like the seconds default above.
        /// </summary>
        public const string DEBUG_FILE_ROLL_LINES_DEFAULT = "10000";
        
        public const string LOG_FILE_PATTERN = "LogFilePattern";
        /// <summary>
        /// A log4net pattern that gives the host name, an underscore, then the date and time with
        /// semicolons between the time parts, because colons are not allowed in Windows file names.
        /// The name ends in .elog.
        /// </summary>
        public const string LOG_FILE_PATTERN_DEFAULT = "%property{log4net:HostName}_%date{yyyy-MM-dd_HH;mm;ss}.elog";

        public const string ENABLE_CRASH_DUMP = "EnableCrashDump";

        public const string DRASAVIO_CORE_DISABLE_UNTIL = "DrasaVioCoreDisableUntil";

        // OKTA Setting names
        public const string OKTA_API_URL = "OktaApiUrl";
        public const string OKTA_API_KEY = "OktaApiKey";
        
        // Timeout for waiting for an API call to return (10 second default)
        public const string OKTA_API_TIMEOUT_SECONDS = "OktaApiTimeoutSeconds";
        /// <summary>
        /// "10" is parsed as whole seconds, as the Seconds suffix of the name states.
        /// </summary>
        public const string OKTA_API_TIMEOUT_SECONDS_DEFAULT = "10";

        /// <summary>
        /// Name of a boolean flag; no default is defined here, so each reader chooses its own.
        /// </summary>
        public const string LOG_LOGON_PROCESS = "LogLogonProcess";

        // Whether to try resolving UPNs and use them to refuse logons
        // when the reverse lookup succeeds but does not return the
        // same username, and to log them for debugging.
        //
        public const string UPN_SUPPORT_NAME = "UPNSupport";
        /// <summary>
        /// The default is on, held as the text "true".
        /// </summary>
        public const string UPN_SUPPORT_DEFAULT = "true";

        // Whether to do backstop walking of the forest trusts, to directly
        // contact peers
        //
        public const string CHECK_FOREST_TRUSTS = "CheckForestTrusts";
        
        // If set, when the validator fails the OTP match, we return a TRUE result
        // which matches the user name, but does not give the user a target LUID.
        // This means that the remainder of the NTLM validation will fail.
        //
        // The software of the real world likes this better because it means that
        // the AppServer does not immediately fall into a zero result state, and
        // send the user to his or her local account. Instead, it looks like a
        // harder password for remote.
        //
        public const string CREDPROV_SECONDCHANCE_NAME = "CredprovSecondChance";

        // if set, the CP will fill the credential with a second structure that has
        // the OTP decorated with every test code if 2FA is required.
        //
        public const string CREDPROV_SHOWOTPFIELD_NAME = "CredprovShowOTPField";

        //
        // if set, shows the OTP in plaintext. If not set, masks it (and disables paste)
        public const string CREDPROV_OTPFIELD_CLEARTEXT_NAME = "CredprovOTPFieldCleartext";

        // This works with the above - basically meaning, CP/AuthMethod determines
        // the field order
        //
        public const string CREDPROV_OTPFIELD_CLEARTEXT_DEFAULT = "false";


        // Always show the username/*OTP* screen even if 1FA is required.
        //
        // Note: if you set this, AND you don't set ShowOTPField, then
        // you cannot always log in.
        //
        public const string CREDPROV_FORCE_DEFAULT_NAME = "CredprovForceDefault";

        /// <summary>
        /// The credential provider flags around this one default to the text "false", so they stay
        /// off unless set.
        /// </summary>
        public const string CREDPROV_FORCE_DEFAULT_DEFAULT = "false";

        
        
        
        // If this is set, in the MSV1_0 AuthN Package,
        // TreatCertificateLogonAs2FA, and CurrentValidation.CertificateLogon is set,
        // the result (recorded in the audit table by the caller) of the validation
        // will be set to 2FA.
        //
        public const string TREAT_CERT_LOGON_AS_2FA_NAME = "TreatCertificateLogonAs2FA";
        
        /// <summary>
        /// Off unless set, like TreatCKTLogonAs2FA below.
        /// </summary>
        public const string TREAT_CERT_LOGON_AS_2FA_DEFAULT = "false";
        
        
        // If this is set, in the MSV1_0 AuthN Package,
        // TreatCertificateLogonAs2FA, and CurrentValidation.IsCreateTokenAuth is set,
        // the result (recorded in the audit table by the caller) of the validation
        // will be set to 2FA.
        //
        public const string TREAT_CKT_LOGON_AS_2FA_NAME = "TreatCKTLogonAs2FA";
        
        public const string TREAT_CKT_LOGON_AS_2FA_DEFAULT = "false";
        
        
        // If this is set, in the MSV1_0 AuthN Package, and NestedTwoFactorTag is true
        // the AuthN walker will iterate SIDs in pairs, and stop at the first lower-indexed
        // (i.e. more specific) two-factor tag. This allows for nested MFA, where
        // you want less-specific grants to enforce 2F, but still allow individuals
        // to be tagged 1FT to disable 2F if they are undergoing two-step provisioning.
        //
        // The old way is that all group memberships must be type TAGGED or TAG_AND_IGNORE
        // and no TAG_AND_ATTACH for MFA.
        //
        public const string NESTED_2FTAG_SUPPORT_NAME = "Nested2FTagSupport";

        /// <summary>
        /// Off unless set, so by default the older all-or-nothing tag rule described above stays in
        /// effect.
        /// </summary>
        public const string NESTED_2FTAG_SUPPORT_DEFAULT = "false";

        public const string SUPPRESS_PRETEND_2FC_NAME = "SuppressPretend2FC";

        // If set, 1FT validations can be provisioned as their first token, when fallbacks
        // are required.
        //
        public const string ALLOW_1F_TAG_PROVISION_FIRST_TOKEN_NAME = "Allow1FTagProvisionFirstToken";

        // If set, we altered the size of the service messaging cache. The default is still acceptable
        // for most onlykeys initialized with PUBLIC_ID_LENGTH = 8.
        //
        // Make sure to update control/connector/../FailsafeCacheConstants.java to match the
        // new size, or your message exchange with onlykeys will always fail.
        //
        public const string SERVICE_MESSAGE_CACHE_EXTRA_NAME = "ServiceMessageCacheExtra";
        
        // If not set, this enthusiastically checks every forest trust and every domain
        // trust using the TDO walker for a password. if set, you will rely on the NTLM
        // code feeding us domain groups to map RIDs, but you can stop sending a password
        // once no group info is available.
        //
        public const string SHORT_CIRCUIT_BORING_NTLM_NAME = "ShortCircuitBoringNTLM";


        /// <summary>
        /// The values 0 to 4 are array indexes into EventLevelMap and EventLevelValueMap. They run
        /// from least verbose, Error at 0, to most verbose, Trace at 4.
        /// </summary>
        public enum EventSliderLevel
        {
            Trace = 4,
            Debug = 3,
            Info = 2,
            Warn = 1,
            Error = 0
        }

        /// <summary>
        /// The event severity level is being pieced out
        /// 
        /// Unfortunately, we can't use the official log4j levels
        /// yet, because log4net looks at them first to decide
        /// if it will log at all and will annoy us.
        /// </summary>
        /// 
        static Constants()
        {
            // Sized 5 to cover indexes 0 to 4; adding a slider level means enlarging both arrays.
            EventLevelMap = new Level[5];
            // Each slot is written through the enum cast, so the table order follows the enum
            // values, not the order of these lines.
            EventLevelMap[(int)EventSliderLevel.Trace] = Level.Trace;
            EventLevelMap[(int)EventSliderLevel.Debug] = Level.Debug;
            EventLevelMap[(int)EventSliderLevel.Info] = Level.Info;
            EventLevelMap[(int)EventSliderLevel.Warn] = Level.Warn;
            EventLevelMap[(int)EventSliderLevel.Error] = Level.Error;
            // Uses the same indexes but holds the numeric level values. For example, index 2
            // (Info) maps to 40000 and index 4 (Trace) maps to 20000, so a higher index means a
            // lower value.
            EventLevelValueMap = new int[5];
            EventLevelValueMap[(int)EventSliderLevel.Trace] = Level.Trace.Value;
            EventLevelValueMap[(int)EventSliderLevel.Debug] = Level.Debug.Value;
            EventLevelValueMap[(int)EventSliderLevel.Info] = Level.Info.Value;
            EventLevelValueMap[(int)EventSliderLevel.Warn] = Level.Warn.Value;
            EventLevelValueMap[(int)EventSliderLevel.Error] = Level.Error.Value;
        }
        /// <summary>
        /// Filled by the static constructor, which runs before the first access to either field;
        /// constant fields are inlined and do not trigger it.
        /// </summary>
        public static Level[] EventLevelMap;
        public static int[] EventLevelValueMap;

        // Special value we use to tell missing magic number from missing flag
        public const long ONLYKEY_MAGIC_SERIAL = 1097617L;

        public const string NOT_SET_MAGIC_STRING = "<none>";
    }
}
