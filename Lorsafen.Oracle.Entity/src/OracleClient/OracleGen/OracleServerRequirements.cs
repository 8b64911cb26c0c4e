/*
 * Works out which Oracle server release a connection points at and maps it to a version enum and a
 * manifest token string. The constructor reads the version text through StoreVersion, which opens
 * and closes the connection if it was not already open. It then parses the first dotted number
 * group into a Version and classifies its major and minor parts.
 */
using System;
using System.Data.Common;
using Lorsafen.Oracle.Entity.Common;
using Lorsafen.Oracle.Entity.Common.Entity;

namespace Lorsafen.Oracle.Entity.OracleClient.OracleGen
{
    internal class OracleServerRequirements
    {
        #region Oracle Server

        internal const string OracleServer = "ORA";
        internal const string OracleServer10g = "Ora10g";
        internal const string OracleServer11g = "Ora11g";
        internal const string OracleServer92 = "Ora92";

        #endregion

        private OracleVersion _version;

        #region Constructors

        /// <summary>
        /// Construction contacts the server, and it throws when the version text has no dot or
        /// names an unrecognised major release.
        /// </summary>
        public OracleServerRequirements(DbConnection connection)
        {
            BuildUp(connection);
        }

        #endregion

        public OracleVersion OracleServerVersion
        {
            get { return _version; }
        }

        /// <summary>
        /// Only 9.2, 10g and 11g have tokens; any other value, such as Oracle8i or Oracle9i, throws
        /// ProviderNotSupported.
        /// </summary>
        internal static string GetOracleServerVersion(OracleVersion version)
        {
            switch (version)
            {
                case OracleVersion.Oracle92:
                    return OracleServer92;
                case OracleVersion.Oracle10g:
                    return OracleServer10g;
                case OracleVersion.Oracle11g:
                    return OracleServer11g;
                default:
                    throw Error.ProviderNotSupported(string.Empty);
            }
        }

        #region Methods

        /// <summary>
        /// Checks the same three releases as GetOracleServerVersion, so a true result means that
        /// method will not throw for _version.
        /// </summary>
        public bool ValidateOracleServerVersion()
        {
            return (_version == OracleVersion.Oracle10g ||
					_version == OracleVersion.Oracle11g) ||
                   _version == OracleVersion.Oracle92;
        }

        #endregion

        #region Private Methods

        // effects: uses the information on the connection to determine the information about the store
        private void BuildUp(DbConnection connection)
        {
            StoreVersion storeVersion = new StoreVersion(connection);
            System.Diagnostics.Debug.Assert(null != storeVersion);

            // initialize the store version
            Version version = ParseOracleServerVersion(storeVersion.Version);
            _version = ParseOracleVersion(version);
        }


        /// <summary>
        /// Reads the run of digits that starts at pos and leaves pos on the first non-digit. When
        /// there is no digit, including when pos is at or past the end, it returns 0 and pos is
        /// unchanged.
        /// </summary>
        private static int TryParseInt(string s, ref int pos)
        {
            int start = pos;
            int max = s.Length;
            while (pos < max && Char.IsDigit(s[pos]))
            {
                pos++;
            }

            if (pos == start)
            {
                // no digit was read
                return 0;
            }

            return ParseIntWith0(s.Substring(start, pos - start));
        }

        // effects: parses a int specification beginning with 0 into base 10
        // requires: s is a string representing an integer
        private static int ParseIntWith0(string s)
        {
            // remove leading zeros
            int leadingZeroCount = 0;
            // Example: "007" loses two zeros and becomes "7", which gives 7; "000" becomes empty,
            // which gives 0.
            for (; leadingZeroCount < s.Length && '0' == s[leadingZeroCount]; leadingZeroCount++)
            { }

            // the string representation of the integer is now: s.Substring(leadingZeroCount)

            if (0 < leadingZeroCount)
            {
                s = s.Substring(leadingZeroCount);
            }

            if (s == "" || s == "0")
            {
                return 0;
            }
            else
            {
                return Int32.Parse(s);
            }
        }

        /// <summary>
        /// Parses the first number group that contains a dot. Example: for "v11.2.0.1.0", the first
        /// dot is at index 3, and walking back over digits stops at index 1. It then reads major
        /// 11, minor 2, build 0 and revision 1, and the fifth part is ignored.
        /// </summary>
        private static Version ParseOracleServerVersion(string version)
        {
            // get the start of the next numeric string
            int pos = version.IndexOf('.');
            if (-1 == pos)
            {
                throw new InvalidOperationException("");
            }

            pos--;
            while (pos >= 0 && Char.IsDigit(version[pos]))
            {
                pos--;
            }
            pos++;

            // parse the version string
            int major = TryParseInt(version, ref pos);

            // read .
            pos++;
            // The increment before each read steps over one separator character, whatever it is; a
            // missing part reads as 0.
            int minor = TryParseInt(version, ref pos);

            // read .
            pos++;
            int build = TryParseInt(version, ref pos);

            // read .
            pos++;
            int revision = TryParseInt(version, ref pos);

            return new Version(major.ToString("00") + "." + minor.ToString("00") + "." + build.ToString("00") + "." + revision.ToString("00"));
        }

        private static OracleVersion ParseOracleVersion(Version version)
        {
            switch (version.Major)
            {
                case 8:
                    return OracleVersion.Oracle8i;
                case 9:
                    // Minor 2 identifies 9.2; every other 9.x release is Oracle9i.
                    switch (version.Minor)
                    {
                        case 2:
                            return OracleVersion.Oracle92;
                        default:
                            return OracleVersion.Oracle9i;
                    }
                case 10:
                    return OracleVersion.Oracle10g;
                case 11:
                    return OracleVersion.Oracle11g;
                // Major releases outside 8 to 11, such as 12, are rejected.
                default:
                    throw new ArgumentException(Strings.UnableToDetermineStoreVersion);
            }
        }
        #endregion
    }
}
