/// <summary>
/// Attribute for methods and properties, repeatable and not inherited, carrying a flag and a list
/// of names read back through GetFlag and GetNames. The single-name constructor wraps its name in a
/// one-element array, and the params one stores the given array, which is empty when no names are
/// written.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class TagAttribute3 : System.Attribute {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool flag;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string[] names;
    public TagAttribute3(bool flag, string name) {
        this.flag =
           flag;
        names = new string[] {
           name };
    }

    public TagAttribute3(bool flag, params string [] names) {
        this.flag =
           flag;
        this.names =
           names;
    }

    public bool GetFlag() {
        return flag;
    }

    public string [] GetNames() {
        return names;
    }
}
