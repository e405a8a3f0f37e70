/*
 * Decides whether an assembly is authorized. It first compares the assembly's public key token
 * with that of the executing assembly, and if they differ it matches the assembly's Guid attribute
 * against a fixed string. GetInstance caches one instance in a static field, so the first assembly
 * passed decides the result for every later caller. The IsAuthorized property hands this instance
 * to an embedded resource host and casts the host's answer to bool.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Checks whether an assembly is trusted by the library.
/// </summary>
internal sealed class AssemblyTrustChecker
{
    readonly private bool isAuthorized;

    private static AssemblyTrustChecker instance;

    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyTrustChecker"/> class.
    /// </summary>
    /// <param name="assembly">The assembly.</param>
    private AssemblyTrustChecker(Assembly assembly)
    {
        if (assembly != null)
        {
            var nm = assembly.GetName();
            
            // A null assembly skips both checks and leaves the flag false.
            isAuthorized =  ComparePublicKeyTokens(nm.GetPublicKeyToken(), Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken());
            
            if (!isAuthorized) 
                isAuthorized = string.Equals(GetAssemblyGuidAttribute(assembly), StringTable.DecodeString(2109717117));
        }
    }
    
    /// <summary>
    /// Gets whether the assembly is authorized.
    /// </summary>
    public bool IsAuthorized
    {
        get
        {
            return (bool)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "c;[eC;c6Ik", new object[] { this });
        }
    }

    public static AssemblyTrustChecker GetInstance(Assembly assembly)
    {
        // Once an instance exists, later calls return it whatever assembly they pass.
        if (instance != null)
            return instance;
        
        instance = new AssemblyTrustChecker(assembly);
        return instance;
    }

    private bool ComparePublicKeyTokens(byte[] first, byte[] second)
    {
        // Two null tokens count as a match, and exactly one null counts as a mismatch.
        if (first == null && second == null) return true;
        if (first == null || second == null) return false;
        if (first.Length != second.Length) return false;
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }

    private string GetAssemblyGuidAttribute(Assembly assembly)
    {
        object[] attributes = assembly.GetCustomAttributes(typeof(GuidAttribute), true);
        // Only the first Guid attribute found is read, and inherited attributes are included
        // because inherit is true.
        if (attributes.Length == 0)
            return null;

        return ((GuidAttribute)attributes[0]).Value;
    }
}
