/// <summary>
/// Marker attribute with no data, allowed once on a constructor, method or property and inherited
/// by overriding members.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
[PortingNote("Autoporter attribute - not needed in java.")]
internal sealed class ExcludeFromJavaAttribute : System.Attribute
{
    public ExcludeFromJavaAttribute()
    {
    }
}
