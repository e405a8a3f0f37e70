/// <summary>
/// Marks a class or interface, optionally with a name passed to the base attribute.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Interface, AllowMultiple = false)]
internal sealed class DescriptorAttribute : MetadataAttribute2
{
    public DescriptorAttribute()
    { }

    public DescriptorAttribute(string name)
        : base(name)
    { }
}
