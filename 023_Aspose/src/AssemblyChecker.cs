/// <summary>
/// Decides whether one assembly is verified and caches the first checker built in a static field,
/// so later calls to GetInstance return it whatever assembly they pass. The constructor marks the
/// assembly verified when its public key token matches the executing assembly's token; failing
/// that, it checks whether its GuidAttribute value equals a stored resource string. A null assembly
/// stays unverified. IsVerified does not return that flag directly. Instead, it passes the checker
/// to an invoker loaded from a resource stream and returns that invoker's result.
/// </summary>
internal sealed class AssemblyChecker {
    private bool verified;
    private static AssemblyChecker instance;
    private AssemblyChecker(System.Reflection.Assembly assembly) {
        if (assembly != (System.Reflection.Assembly)null) {
            System.Reflection.AssemblyName name = assembly.GetName();
            verified = this.TokensEqual(name.GetPublicKeyToken(), System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken());
            if (!verified) {
                verified = string.Equals(GetGuid(assembly), ResourceStrings.GetString(-1405799453));
            }
        }
    }
    public bool IsVerified {
        get {
            object[] args = new object[1];
            args[0] = this;
            return (bool)ResourceHost.GetInvoker().d(ResourceHost.GetResourceStream(), "g&CsJqtg-$", args);
        }
    }
    public static AssemblyChecker GetInstance(System.Reflection.Assembly assembly) {
        if (instance != null) {
            return instance;
        }
        instance = new AssemblyChecker(assembly);
        return instance;
    }
    private bool TokensEqual(byte[] first, byte[] second) {
        // Two null tokens count as equal. Otherwise the arrays must match in length and in every
        // byte.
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
        // Inherited attributes are included and only the first GuidAttribute found is read; null
        // means the assembly has none.
        object[] attributes = assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true);
        if (attributes.Length == 0) {
            return null;
        }
        return ((System.Runtime.InteropServices.GuidAttribute)attributes[0]).Value;
    }
}
