/// <summary>
/// Attribute carrying one MemberTargetKind value, fixed when applied and read back through
/// GetTarget. It can go on types, members, parameters, return values and generic parameters, and is
/// not inherited.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Interface | System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue | System.AttributeTargets.GenericParameter, Inherited = false)]
internal sealed class MemberTargetAttribute : System.Attribute {
    /// <summary>
    /// Hidden from debugger views; read it through GetTarget.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly MemberTargetKind target;
    public MemberTargetAttribute(MemberTargetKind target) {
        this.target = target;
    }
    public MemberTargetKind GetTarget() {
        return target;
    }
}
