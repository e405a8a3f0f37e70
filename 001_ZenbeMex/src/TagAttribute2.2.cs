/// <summary>
/// Data-free marker attribute for properties, fields and parameters, not inherited by overriding
/// members.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter, Inherited = false)]
internal sealed class TagAttribute2 : System.Attribute
{
    public TagAttribute2()
    { }
}
