/*
 * Grants or removes NTFS access rules on a file or on the folder that contains it, running the
 * change under an impersonated identity. Each method first picks an ImpersonationClass from the
 * target path, the LocalPath setting and the client document security settings, then reads the
 * ACL, edits it, writes it back and disposes the impersonation before any captured exception is
 * rethrown. The folder methods take the current Windows account name before impersonation starts
 * and grant or remove rules for that account. An empty path is logged through LogError and then
 * thrown as "No path specified".
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace GarlaZo
{
    public partial class NetworkSecurity
    {
        /// <summary>
        /// Gives the calling account Modify rights on the parent folder of sPath, passed down to
        /// its subfolders and files; most failures while editing the ACL are silently ignored.
        /// </summary>
        public static void FileGetFolderAccess(string sPath)
        {
            Exception exError = null;
            string strUserName = null;


            // The name is read before any impersonation starts, so the rules are granted to the
            // caller's own account, not the impersonated one.
            try
            {
                strUserName = WindowsIdentity.GetCurrent().Name;
            }
            catch (Exception excep)
            {
                Exception ex = excep;
                exError = ex;
            }


            if (exError != null)
            {
                throw exError;
            }
            // Stays null when sPath lies under LocalPath and UseClientDocumentFolderSecurity is
            // false; then the IsImpersonated check below fails and no ACL change is made.
            ImpersonationClass ic = null;


            // See which folder we are saving this to to Determine which credentials to use.
            if (string.IsNullOrEmpty(sPath))
            {
                ic = new ImpersonationClass(sPath);
                ic.StartImpersonation();
            }
            else if (string.IsNullOrEmpty(LocalPath))
            {
                ic = new ImpersonationClass(sPath);
                ic.StartImpersonation();
            }
            else if ((sPath.ToLower()).IndexOf((LocalPath.ToLower())) == 0)
            {
                // The prefix test ignores case, so with LocalPath "C:\Docs" the path
                // "c:\docs\a.txt" gives IndexOf 0 and takes this branch, using the configured
                // client document credentials instead of credentials chosen from the path.
                if (UseClientDocumentFolderSecurity)
                {
                    ic = new ImpersonationClass(string.Empty);
                    ic.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
                }
            }
            else
            {
                ic = new ImpersonationClass(sPath);
                ic.StartImpersonation();
            }


            // An empty path has already started an impersonation above, so it must be disposed
            // here before the error is thrown.
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exDir = new Exception("No path specified");


                    try
                    {
                        // A failure while logging is swallowed so that the "No path specified"
                        // exception is still the one thrown.
                        LogError(exDir, string.Empty);
                    }
                    catch (Exception excep)
                    {
                    }


                    if (exDir != null)
                    {
                        exError = exDir;
                    }
                }
                catch (Exception excep)
                {
                }


                if (ic != null)
                {
                    try
                    {
                        ic.Dispose();
                    }
                    catch (Exception excep)
                    {
                    }
                    ic = null;
                }


                if (exError != null)
                {
                    throw exError;
                }
            }
            else
            {
                // Without a user name there is no account to grant rights to, so the ACL step is
                // skipped and only the impersonation is released.
                if ((strUserName is object) && !string.IsNullOrEmpty(strUserName))
                {
                    DirectoryInfo dir = null;
                    DirectorySecurity dSecurity = null;


                    try
                    {
                        // No change is made unless impersonation actually took effect, and the
                        // caller is not told when it is skipped.
                        if (ic != null && ic.IsImpersonated)
                        {
                            try
                            {
                                // GetDirectoryName takes the parent, so "C:\Docs\a.txt" edits
                                // "C:\Docs"; a root path yields null, the constructor throws, and
                                // the inner catch swallows it.
                                dir = new DirectoryInfo(System.IO.Path.GetDirectoryName(sPath));
                                try
                                {
                                    // If the current ACL cannot be read, an empty
                                    // DirectorySecurity is used, so only the two new rules are
                                    // added to it before it is written back.
                                    dSecurity = dir.GetAccessControl();
                                }
                                catch (Exception excep)
                                {                           // Ignore this error - we will create a new one
                                }

                                if (dSecurity == null)
                                {
                                    dSecurity = new DirectorySecurity();
                                }
                                // ContainerInherit with no propagation flags applies Modify to the
                                // folder itself and to its subfolders.
                                dSecurity.AddAccessRule(new FileSystemAccessRule(strUserName, FileSystemRights.Modify, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                                // ObjectInherit with InheritOnly applies Modify to the files
                                // inside the folder but not to the folder itself; together with
                                // the rule above this covers the folder, its subfolders and its
                                // files.
                                dSecurity.AddAccessRule(new FileSystemAccessRule(strUserName, FileSystemRights.Modify, InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
                                dir.SetAccessControl(dSecurity);
                            }
                            catch (Exception excep)
                            {
                            }
                        }
                    }
                    catch (Exception excep)
                    {
                        // Only errors raised outside the inner catch, such as from IsImpersonated,
                        // reach here; they are rethrown after the impersonation is disposed.
                        Exception ex = excep;
                        exError = ex;
                    }


                    dSecurity = null;
                    dir = null;
                }


                // Disposal comes before the rethrow so the impersonation never outlives the call,
                // and a failing Dispose is ignored so it cannot hide exError.
                if (ic != null)
                {
                    try
                    {
                        ic.Dispose();
                    }
                    catch (Exception excep)
                    {
                    }
                    ic = null;
                }


                if (exError != null)
                {
                    throw exError;
                }
            }
        }

        /// <summary>
        /// Strips every explicit access rule from the file at sPath, whatever account it names, and
        /// keeps inherited rules.
        /// </summary>
        public static void FileRevokeAccess(string sPath)
        {
            Exception exError = null;


            if (exError != null)
            {
                throw exError;
            }

            // Unlike the folder methods, this one always impersonates with sPath and never uses
            // LocalPath or the client document credentials.
            ImpersonationClass ic = new ImpersonationClass(sPath);

            ic.StartImpersonation();

            // Same as the folder methods: the impersonation is disposed, the logged "No path
            // specified" error is thrown, and nothing is changed.
            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exFile = new Exception("No path specified");
                    try
                    {
                        LogError(exFile, string.Empty);
                    }
                    catch (Exception excep)
                    {
                    }


                    if (exFile != null)
                    {
                        exError = exFile;
                    }
                }
                catch (Exception excep)
                {
                }


                if (ic != null)
                {
                    try
                    {
                        ic.Dispose();
                    }
                    catch (Exception excep)
                    {
                    }
                    ic = null;
                }


                if (exError != null)
                {
                    throw exError;
                }
            }
            else
            {
                FileInfo k = null;
                FileSecurity kSecurity = null;


                try
                {
                    // If impersonation did not take effect, the file is left as it is and no
                    // exception is raised.
                    if (ic.IsImpersonated)
                    {
                        k = new FileInfo(fileName: sPath);


                        AuthorizationRuleCollection accessRules = null;


                        // Get the Current Access Controls
                        try
                        {
                            // A read failure leaves kSecurity null, so no rules are removed and
                            // nothing is written back.
                            kSecurity = k.GetAccessControl();
                        }
                        catch (Exception excep)
                        {
                        }


                        // Get the users to be removed.
                        if (kSecurity != null)
                        {
                            try
                            {
                                // True and false request explicit rules only, so the rules the
                                // file inherits from its folder are neither listed nor removed.
                                accessRules = kSecurity.GetAccessRules(true, false, typeof(NTAccount));
                            }
                            catch (Exception excep)
                            {
                            }
                        }


                        // Remove each User
                        if (accessRules is object) if (accessRules.Count > 0)
                            {
                                // The loop runs from Count-1 down to 0; with three rules, i takes
                                // 2, 1 and 0.
                                int i = accessRules.Count;


                                while (i > 0)
                                {
                                    i += -1;


                                    AccessRule ar = null;
                                    try
                                    {
                                        ar = accessRules[i] as AccessRule;
                                    }
                                    catch (Exception excep)
                                    {
                                    }


                                    // Every explicit rule is removed, not only those of the
                                    // current user; rules from a FileSecurity are
                                    // FileSystemAccessRule, so the cast holds.
                                    if (ar is object) kSecurity.RemoveAccessRule((FileSystemAccessRule)ar);
                                }
                            }


                        // Update the Access Controls
                        if (kSecurity is object) k.SetAccessControl(kSecurity);
                    }
                }
                catch (Exception excep)
                {
                    // Failures from FileInfo, RemoveAccessRule or SetAccessControl land here and
                    // are thrown again once impersonation is disposed.
                    Exception ex = excep;
                    exError = ex;
                }


                kSecurity = null;
                k = null;


                if (ic is object)
                {
                    try
                    {
                        ic.Dispose();
                    }
                    catch (Exception excep)
                    {
                    }
                    ic = null;
                }


                if (exError is object)
                {
                    throw exError;
                }
            }
        }


        /// <summary>
        /// Removes the caller's explicit rules from the parent folder of sPath, using the same
        /// choice of credentials as FileGetFolderAccess; most failures are swallowed.
        /// </summary>
        public static void FileRevokeFolderAccess(string sPath)
        {
            Exception exError = null;
            string strUserName = null;


            try
            {
                // Read before impersonation so the rules that get removed are those of the
                // caller's own account.
                strUserName = WindowsIdentity.GetCurrent().Name;
            }
            catch (Exception excep)
            {
                Exception ex = excep;
                exError = ex;
            }

            if (exError is object)
            {
                throw exError;
            }


            ImpersonationClass ic = null;


            // See which folder we are saving this to to Determine which credentials to use.
            if (string.IsNullOrEmpty(sPath))
            {
                ic = new ImpersonationClass(sPath);
                ic.StartImpersonation();
            }
            else if (string.IsNullOrEmpty(LocalPath))
            {
                ic = new ImpersonationClass(sPath);
                ic.StartImpersonation();
            }
            else if ((sPath.ToLower()).IndexOf((LocalPath.ToLower())) == 0)
            {
                // When the flag is false, ic stays null and the IsImpersonated check below skips
                // the whole removal.
                if (UseClientDocumentFolderSecurity)
                {
                    ic = new ImpersonationClass(string.Empty);
                    ic.StartImpersonation(ClientDocumentsSecurityUser, ClientDocumentsSecurityDomain, ClientDocumentsSecurityPassword);
                }
            }
            else
            {
                ic = new ImpersonationClass(sPath);
                ic.StartImpersonation();
            }


            if (string.IsNullOrEmpty(sPath))
            {
                try
                {
                    Exception exDir = new Exception("No path specified");


                    try
                    {
                        LogError(exDir, string.Empty);
                    }
                    catch (Exception excep)
                    {
                    }


                    if (exDir is object)
                    {
                        exError = exDir;
                    }
                }
                catch (Exception excep)
                {
                }


                if (ic is object)
                {
                    try
                    {
                        ic.Dispose();
                    }
                    catch (Exception excep)
                    {
                    }
                    ic = null;
                }


                if (exError is object)
                {
                    throw exError;
                }
            }
            else
            {
                if ((strUserName is object) && !string.IsNullOrEmpty(strUserName))
                {
                    DirectoryInfo d = null;
                    DirectorySecurity dSecurity = null;


                    try
                    {
                        if (ic != null && ic.IsImpersonated)
                        {
                            try
                            {
                                // As in FileGetFolderAccess, the folder that contains sPath is
                                // edited, not sPath itself.
                                d = new DirectoryInfo(System.IO.Path.GetDirectoryName(sPath));


                                // Get the Current Access Controls
                                try
                                {
                                    dSecurity = d.GetAccessControl();
                                }
                                catch (Exception excep)
                                {                           // Ignore this error
                                }


                                AuthorizationRuleCollection accessRules = null;


                                // Get the users to be removed.
                                if (dSecurity is object)
                                {
                                    try
                                    {
                                        accessRules = dSecurity.GetAccessRules(true, false, typeof(NTAccount));
                                    }
                                    catch (Exception excep)
                                    {
                                    }
                                }


                                // Remove each User
                                if (accessRules is object) if (accessRules.Count > 0)
                                    {
                                        int i = accessRules.Count;


                                        while (i > 0)
                                        {
                                            // The step goes through a double but gives the same
                                            // integer, so with Count 2, i becomes 1 and then 0.
                                            i = System.Convert.ToInt32((i - 1d));


                                            AccessRule ar = null;
                                            try
                                            {
                                                ar = accessRules[i] as AccessRule;
                                            }
                                            catch (Exception excep)
                                            {
                                            }


                                            // The comparison is exact and case-sensitive on the
                                            // account string; a match removes that rule, so both
                                            // rules added by FileGetFolderAccess for the caller
                                            // go, and other accounts' rules stay.
                                            if (ar is object) if (ar is FileSystemAccessRule) if ((((FileSystemAccessRule)ar).IdentityReference.Value ?? "") == (strUserName ?? "")) dSecurity.RemoveAccessRule((FileSystemAccessRule)ar);
                                            }
                                    }


                                // Update the Access Controls
                                if (dSecurity is object) d.SetAccessControl(dSecurity);
                            }
                            catch (Exception excep)
                            {
                            }
                        }
                    }
                    catch (Exception excep)
                    {
                        // Errors inside the impersonated block, SetAccessControl among them, are
                        // swallowed by the inner catch, so only failures outside it reach here.
                        Exception ex = excep;
                        exError = ex;
                    }


                    dSecurity = null;
                    d = null;
                }


                // Disposal runs before any rethrow so impersonation ends on every path out of this
                // branch.
                if (ic is object)
                {
                    try
                    {
                        ic.Dispose();
                    }
                    catch (Exception excep)
                    {
                    }
                    ic = null;
                }


                if (exError is object)
                {
                    throw exError;
                }
            }
        }
    }
}
