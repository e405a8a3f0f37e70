/// <summary>
/// Attribute carrying one ValueKind. It can be placed on types, members, parameters, return values
/// and generic parameters, is not inherited by derived declarations, and exposes its value through
/// GetValue.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct
    | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field
    | System.AttributeTargets.Interface | System.AttributeTargets.Parameter
    | System.AttributeTargets.ReturnValue | System.AttributeTargets.GenericParameter, Inherited = false)]
internal sealed class ValueHolderAttribute : System.Attribute
{
    /// <summary>
    /// Hidden from debugger variable views; read it through GetValue.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ValueKind value;

    public ValueHolderAttribute(ValueKind value)
    {
        this.value = value;
    }

    public ValueKind GetValue()
    {
        return this.value;
    }
}
