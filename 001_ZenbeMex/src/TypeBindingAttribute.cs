/// <summary>
/// Attribute that may appear several times on a class or interface, is not inherited, and records a
/// target type with an optional payload. The payload is a string or an int boxed into an object
/// field, and is null when only the type is given.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
internal sealed class TypeBindingAttribute : AttributeBase
{
    /// <summary>
    /// Hidden from debugger variable views, as are the payload field and property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Type targetType;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly object payload;

    public TypeBindingAttribute(System.Type targetType)
    {
        this.targetType = targetType;
    }

    public TypeBindingAttribute(System.Type targetType, string payload)
    {
        this.targetType = targetType;
        this.payload = payload;
    }

    public TypeBindingAttribute(System.Type targetType, int payload)
    {
        this.targetType = targetType;
        this.payload = payload;
    }

    public System.Type GetTargetType()
    {
        return targetType;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public object Payload
    {
        get {
            return payload;
        }
    }
}
