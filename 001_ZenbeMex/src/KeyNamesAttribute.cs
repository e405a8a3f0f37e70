/// <summary>
/// Repeatable, non-inherited attribute for properties and methods that stores key names. A single
/// name is wrapped in a one-element array, and GetKeyNames returns the stored array.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
internal sealed class KeyNamesAttribute : System.Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string[] keyNames;

    public KeyNamesAttribute(string keyName) => this.keyNames = new string[1]{ keyName };

    public KeyNamesAttribute(params string[] keyNames) => this.keyNames = keyNames;

    public string[] GetKeyNames() => this.keyNames;
}
