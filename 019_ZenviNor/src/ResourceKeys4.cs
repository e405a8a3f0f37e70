/// <summary>
/// Three static strings read from the resource table when the type is initialized. DefaultExtension
/// and ResourceExtension use the same key, so they are equal.
/// </summary>
[StringValue]
internal sealed class ResourceKeys4
{
    public static readonly string ResourcePath = ResourceStrings2.GetString(-923326498);
    public static readonly string DefaultExtension = ResourceStrings2.GetString(-923327130);
    public static readonly string ResourceExtension = ResourceStrings2.GetString(-923327130);
}
