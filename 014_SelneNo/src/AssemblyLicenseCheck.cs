/// <summary>
/// Decides once per process whether a given assembly is accepted. The constructor sets ctcn when
/// the assembly's public key token equals that of the executing assembly, or failing that when its
/// Guid attribute equals a string from the string table. GetInstance caches the first instance it
/// builds, so later calls ignore their argument. IsValid passes the instance and a resource stream
/// to the shared script engine and returns that engine's boolean result.
/// </summary>
internal sealed class AssemblyLicenseCheck {
    private bool ctcn;
    private static AssemblyLicenseCheck instance;
    private AssemblyLicenseCheck(System.Reflection.Assembly assembly) {
        if (assembly != null) {
            System.Reflection.AssemblyName name = assembly.GetName();
            ctcn = PublicKeyTokensMatch(name.GetPublicKeyToken(), System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken());
            if (!ctcn) {
                ctcn = string.Equals(GetGuid(assembly), StringTable.GetString(1522549881));
            }
        }
    }
    public bool IsValid {
        get {
            object[] arguments = new object[1];
            arguments[0] = this;
            return (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "o>JM``5Ta[", arguments);
        }
    }
    public static AssemblyLicenseCheck GetInstance(System.Reflection.Assembly assembly) {
        if (instance != null) {
            return instance;
        }
        instance = new AssemblyLicenseCheck(assembly);
        return instance;
    }
    /// <summary>
    /// Two null tokens count as a match, while a single null or differing lengths fail before any
    /// byte is compared.
    /// </summary>
    internal static bool PublicKeyTokensMatch(byte[] first, byte[] second) {
        if (first == null && second == null) {
            return true;
        }
        if (first == null || second == null) {
            return false;
        }
        if (first.Length != second.Length) {
            return false;
        }
        for (int i = 0; i < first.Length; i++) {
            if (first[i] != second[i]) {
                return false;
            }
        }
        return true;
    }
    private string GetGuid(System.Reflection.Assembly assembly) {
        object[] attributes = assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true);
        // Only the first Guid attribute found is read; an assembly without one gives null.
        if (attributes.Length == 0) {
            return null;
        }
        return ((System.Runtime.InteropServices.GuidAttribute)attributes[0]).Value;
    }
}
