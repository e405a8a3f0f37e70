/// <summary>
/// Marks a parameter with an optional flag fixed at construction and read back through IsOptional;
/// the attribute is not inherited.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute9 : System.Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool isOptional;

    public ParameterFlagAttribute9(bool isOptional)
    {
        this.isOptional = isOptional;
    }

    public bool IsOptional() { return isOptional; }
}
