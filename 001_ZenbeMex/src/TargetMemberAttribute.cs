/// <summary>
/// Data-free marker for properties, fields and parameters that derived members do not inherit.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter, Inherited = false)]
internal sealed class TargetMemberAttribute : System.Attribute {
    public TargetMemberAttribute() {
    }
}
