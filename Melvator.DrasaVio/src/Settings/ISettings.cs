/*
 * Reads named settings, plain or secure, with optional defaults. It turns domain and user names
 * into NetBIOS, UPN and FQDN forms, and tests an IP address or string against a named setting's
 * ranges or regex.
 */
using System.Net;
using Melvator.Util;

namespace Melvator.DrasaVio.Settings
{
    public interface ISettings
    {
        string GetString(string name);

        string GetString(string name, string defaultValue);

        string GetSecureString(string name);

        string GetSecureString(string name, string defaultValue);

        string GetFqdnDomain(string netbiosDomain);

        void NormalizeDomain(string domain, out string nbDomain, out string fqdnDomain);

        /// <summary>
        /// C# requires every out value to be assigned before a normal return, so one call yields
        /// all four forms: nbDomain, nbUsername, upn and fqdnDomain.
        /// </summary>
        void NormalizeUsername(
            string domain, 
            string username, 
            out string nbDomain, 
            out string nbUsername, 
            out string upn, 
            out string fqdnDomain);
        
        DomainConfigUtil.DomainInfo GetDomainInfo();

        bool MatchesIPAddressRangeList(string settingName, IPAddress candidate);

        bool MatchesRegexSetting(string settingName, string testString);
    };
}
