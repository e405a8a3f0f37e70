/// <summary>
/// Stores one integer version on a module; it is allowed once per module and isn't inherited.
/// </summary>
[System.AttributeUsageAttribute(System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[Marker]
internal sealed class ModuleVersionAttribute : System.Attribute {
    public readonly int Version;
    public ModuleVersionAttribute(int version) {
        this.Version = version;
    }
}
