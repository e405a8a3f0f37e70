/// <summary>
/// Holds six object identifiers built from pooled strings. They are static readonly fields, so each
/// is created once when the type is first used and is then shared by every reader.
/// </summary>
internal abstract class KeyDefinitions2
{
    public static readonly ObjectIdentifier PrimaryKey = new ObjectIdentifier(StringPool.Lookup(-188350002));
    public static readonly ObjectIdentifier SecondaryKey = new ObjectIdentifier(StringPool.Lookup(-188350034));
    public static readonly ObjectIdentifier TertiaryKey = new ObjectIdentifier(StringPool.Lookup(-188350066));
    public static readonly ObjectIdentifier QuaternaryKey = new ObjectIdentifier(StringPool.Lookup(-188350354));
    public static readonly ObjectIdentifier QuinaryKey = new ObjectIdentifier(StringPool.Lookup(-188350386));
    public static readonly ObjectIdentifier SenaryKey = new ObjectIdentifier(StringPool.Lookup(-188350418));
}
