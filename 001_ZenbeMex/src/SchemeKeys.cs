/// <summary>
/// Abstract holder that exposes six ResourceKey2 values taken from Algorithms when the type
/// initializes. Its constructor is protected, so only subclasses can create instances.
/// </summary>
internal abstract class SchemeKeys
{
    protected SchemeKeys()
    {
    }

    public static readonly ResourceKey2 PrimaryKey = Algorithms.PrimaryKey;
    public static readonly ResourceKey2 SecondaryKey = Algorithms.SecondaryKey;
    public static readonly ResourceKey2 TertiaryKey = Algorithms.TertiaryKey;
    public static readonly ResourceKey2 QuaternaryKey = Algorithms.QuaternaryKey;
    public static readonly ResourceKey2 QuinaryKey = Algorithms.QuinaryKey;
    public static readonly ResourceKey2 SenaryKey = Algorithms.SenaryKey;
}
