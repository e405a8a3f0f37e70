/// <summary>
/// A data-free marker for properties, fields and parameters; derived members do not inherit it.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter, Inherited = false)]
internal sealed class IgnoreMemberAttribute : System.Attribute {
    public IgnoreMemberAttribute() {
    }
}
