/*
 * Decides whether an account may read a resource described by an SDDL string, mapping a native
 * result code and rights mask to an AccessCheckStatus. The username-and-domain overload joins its
 * inputs into one principal and calls the principal overload, which asks Interop for the effective
 * rights. Each instance initializes Interop logging when built and finalizes it once, on Dispose
 * or in the finalizer.
 */
using System;
using System.Web;
using log4net;
using System.Collections.Generic;

namespace Melvator.DrasaVio.AccessControl
{    
    /// <summary>
    /// SddlSecurity provides a method to check security access against an SDDL string
    /// Note:  This is a permissions whitelist implementation; if not specified in the SDDL, 
    /// the user or group is not allowed.
    /// </summary>
    public class SddlSecurity : ISecurity, IDisposable
    {
        #region ErrorCodes
        // Security error codes from WINERROR.H
        private const uint ERROR_NONE_MAPPED = 1332;
        private const uint ERROR_INVALID_SID = 1337;
        private const uint ERROR_TRUSTED_RELATIONSHIP_FAILURE = 1789;
        #endregion

        // Local instance of our logger
        private static readonly ILog log = LogManager.GetLogger(typeof(SddlSecurity));

        /// <summary>
        /// Set once logging is finalized, so a Dispose call followed by the finalizer calls
        /// Interop.FinalizeForLogging only once.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Initializes LSA logging so that access checks can be audited
        /// </summary>
        public SddlSecurity()
        {
            Interop.InitializeForLogging();
        }

        /// <summary>
        /// Verifies that the specified sddl does not reject LOCAL\username access 
        /// Note:  Ignores the domain / computer name, by design
        /// Example SDDL:  O:S-1-5-21-795489092-4112856115-91629877-2447A:(A;;FA;;;S-1-5-21-795489092-4112856115-91629877-2447)
        /// </summary>
        /// <exception cref="KeyNotFoundException">The specified key was not found.</exception>
        /// <exception cref="ArgumentNullException">Thrown if username is null / invalid</exception>
        /// <param name="sddl"></param>
        /// <param name="username"></param>
        /// <returns>bool</returns>
        public AccessCheckStatus CheckAccessGranted(string sddl, string username, string domain)
        {
            // A null or empty value is rejected with the same exception type, so callers cannot
            // tell the two cases apart.
            if (username == null || username.Length <= 0)
            {
                throw new ArgumentNullException("username");
            }
            else if (domain == null || domain.Length <= 0)
            {
                throw new ArgumentNullException("domain");
            }
            else
            {
                return this.CheckAccessGranted(sddl, (domain + @"\" + username));
            }
        }

        /// <summary>
        /// Verifies that the specified DOMAIN\USER has access based on specified SDDL permissions
        /// </summary>
        /// <param name="sddl">The SDDL to parse</param>
        /// <param name="principal">Username with domain, for example domain\username.  If specifying just the username, use the overload which signature accepts username and domain.</param>
        /// <returns></returns>
        public AccessCheckStatus CheckAccessGranted(string sddl, string principal)
        {
            // The principal is logged before validation and may be null here, since a null
            // principal is allowed.
            log.DebugFormat("Checking permissions for user: {0}", HttpUtility.HtmlEncode(principal));

            // A null SDDL fails before any Interop call; an empty one is passed through.
            if (sddl == null)
            {
                throw new System.Collections.Generic.KeyNotFoundException();
            }

            AccessCheckStatus response;
            AccessRights accessRights;
            UInt32 result = 0;

            // Only null selects the current user; an empty principal still goes to the
            // explicit-account call.
            if (principal != null)
            {
                result = Interop.GetAccessMaskFromSDDL(sddl, principal, out accessRights);
            }
            else
            {
                // If no username is specified, use the currently logged on user.
                result = Interop.GetMyAccessMaskFromSDDL(sddl, out accessRights);
            }

            switch (result)
            {
                // Zero is the only result for which accessRights decides the outcome; every other
                // code yields a status without looking at it.
                case 0:
                    // GetEffectiveRightsFromAcl does not check DENY ACEs, we need to check specifically for read permissions
                    if ((accessRights & AccessRights.FILE_GENERIC_READ) == AccessRights.FILE_GENERIC_READ)
                    {
                        // Granted only when every bit of FILE_GENERIC_READ is present; a mask with
                        // just some read bits falls through to AccessDenied.
                        response = AccessCheckStatus.AccessGranted;
                    }
                    else
                    {
                        response = AccessCheckStatus.AccessDenied;
                    }
                    break;

                // Both an invalid SID and an unmapped name are reported as UnknownUser rather than
                // as a failure.
                case ERROR_INVALID_SID:
                    response = AccessCheckStatus.UnknownUser;
                    break;

                case ERROR_NONE_MAPPED:
                    response = AccessCheckStatus.UnknownUser;
                    break;

                // Logged as a warning, not an error, and answered with Unknown, so the caller sees
                // neither granted nor denied.
                case ERROR_TRUSTED_RELATIONSHIP_FAILURE:
                    log.WarnFormat("Unable to get effective rights from DACL. Access check returned ERROR_TRUSTED_RELATIONSHIP_FAILURE. (If the machine is offline, this is OK)");
                    response = AccessCheckStatus.Unknown;
                    break;

                default:
                    // Any code not listed above is logged with its number and treated as Unknown.
                    log.ErrorFormat("Unable to get effective rights from DACL.  Access check returned unexpected result: {0}", result);
                    response = AccessCheckStatus.Unknown;
                    break;
            }

            // accessRights is assigned by the out parameter in both branches, so it can be logged
            // on every path.
            log.DebugFormat("Access check returned access rights: {0}", accessRights);

            return response;
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~SddlSecurity()
        {
            this.Dispose();
        }

        /// <summary>
        /// Dispose of LSA logging handle to avoid leaking resources
        /// </summary>
        public void Dispose()
        {
            if (!this._disposed)
            {
                Interop.FinalizeForLogging();
                _disposed = true;
            }
        }
    }
}
