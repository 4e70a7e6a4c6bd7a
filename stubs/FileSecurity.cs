// *********************************************************************
//
// Stand-in for System.Security.AccessControl.FileSecurity, compiled into
// FInfo off Windows only: Mono's own class can't read a file's security
// descriptor on Linux. It holds only what Utils calls and answers with
// the file's Unix owner, as Samba maps Unix users to Windows.
//
// *********************************************************************

using System;
using System.Security.Principal;
using Mono.Unix;

namespace System.Security.AccessControl
{
    class FileSecurity
    {
        UnixFileInfo FileInfo;

        public FileSecurity(string sFileName, AccessControlSections includeSections)
        {
            FileInfo = new UnixFileInfo(sFileName);
        }

        /// <summary>
        /// includeSections is ignored, and any type other than NTAccount gives a
        /// SecurityIdentifier. The framework class translates the owner to the requested type and
        /// throws for unsupported types.
        /// </summary>
        public IdentityReference GetOwner(Type targetType)
        {
            if (targetType == typeof(NTAccount))
                return new NTAccount("Unix User", FileInfo.OwnerUser.UserName);
            return new SecurityIdentifier("S-1-22-1-" + FileInfo.OwnerUserId);
        }
    }
}
