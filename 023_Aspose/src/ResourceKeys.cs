/// <summary>
/// Holds static read-only string and integer values; the private constructor prevents instances, so
/// members are reached only through the type.
/// </summary>
[Marker]
internal sealed class ResourceKeys
{
    private ResourceKeys()
    {
    }

    public static readonly string PrimaryName = "IHDR";

    public static readonly string SecondaryName = "IHDR";

    public static readonly string TertiaryName = "IHDA";

    public static readonly int GroupSize = 22;

    public static readonly int GroupCount = 3;
}
