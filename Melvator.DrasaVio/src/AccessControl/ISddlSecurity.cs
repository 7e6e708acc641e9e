/*
 * Declares an ISecurity extension whose one added member resets the DACL from a security
 * descriptor string.
 */
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Security.AccessControl;

namespace Melvator.DrasaVio.AccessControl
{
    public interface ISddlSecurity : ISecurity
    {
        void ReinitializeDacl(string securityDescriptorString);
    }

}
