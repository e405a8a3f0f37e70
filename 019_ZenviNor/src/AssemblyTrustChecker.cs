/*
 * Decides whether an assembly counts as trusted. It first compares the assembly's public key token
 * with the executing assembly's token, and only if they differ compares its GuidAttribute value
 * with a ResourceStrings2 string. The result is computed once and cached in one shared instance,
 * so the assembly passed to the first GetInstance call fixes IsTrusted for every later call.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;


sealed class AssemblyTrustChecker
{
    private bool isTrusted;
    private static AssemblyTrustChecker instance;

    /// <summary>
    /// A null assembly leaves isTrusted at its default of false.
    /// </summary>
    private AssemblyTrustChecker(Assembly assembly)
    {
        if (assembly != null)
        {
            var asmName = assembly.GetName();

            isTrusted = TokensEqual(asmName.GetPublicKeyToken(),
                Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken());

            if (!isTrusted)
            {
                // An assembly without a GuidAttribute yields null here, which string.Equals
                // matches only against a null string.
                isTrusted = string.Equals(GetAssemblyGuid(assembly), ResourceStrings2.GetString(-922771566));
            }
        }
    }

    public bool IsTrusted
    {
        get
        {
            return isTrusted;
        }
    }

    public static AssemblyTrustChecker GetInstance(Assembly assembly)
    {
        if (instance != null)
            return instance;

        instance = new AssemblyTrustChecker(assembly);

        return instance;
    }

    /// <summary>
    /// Compares byte by byte. Two nulls are equal, one null or differing lengths are not, and {1,2}
    /// against {1,3} fails at index 1.
    /// </summary>
    private bool TokensEqual(byte[] b1, byte[] b2)
    {
        if (b1 == null && b2 == null)
            return true;

        if (b1 == null || b2 == null)
            return false;

        if (b1.Length != b2.Length)
            return false;

        for (int i = 0; i < b1.Length; i++)
        {
            if (b1[i] != b2[i])
                return false;
        }

        return true;
    }

    /// <summary>
    /// Includes inherited attributes and reads only the first one returned.
    /// </summary>
    private string GetAssemblyGuid(Assembly assembly)
    {
        object[] result = assembly.
            GetCustomAttributes(typeof(GuidAttribute), true);

        if (result.Length == 0)
            return null;

        return ((GuidAttribute)result[0]).Value;
    }
}
