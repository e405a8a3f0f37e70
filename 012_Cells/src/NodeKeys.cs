/// <summary>
/// Defines a fixed tree of object identifiers as static fields. RootKey sits at the top and BaseKey
/// branches from it. Every other key branches from BaseKey or from one of GroupKey, SectionKey or
/// ContainerKey, which sit beneath it. Each Branch call adds a child component looked up from
/// StringPool.
/// </summary>
internal abstract class NodeKeys
{
    /// <summary>
    /// Static fields are initialized in textual order. Each key must therefore stay below the key
    /// it branches from; moving it above would call Branch on a null reference.
    /// </summary>
    public static readonly ObjectIdentifier RootKey = new ObjectIdentifier(StringPool.Lookup(-188346346));

    public static readonly ObjectIdentifier BaseKey = RootKey.Branch(StringPool.Lookup(-187720485));

    public static readonly ObjectIdentifier BaseChildKeyA = BaseKey.Branch(StringPool.Lookup(-188346138));

    public static readonly ObjectIdentifier BaseChildKeyB = BaseKey.Branch(StringPool.Lookup(-188346134));

    public static readonly ObjectIdentifier BaseChildKeyC = BaseKey.Branch(StringPool.Lookup(-188346114));

    public static readonly ObjectIdentifier BaseChildKeyD = BaseKey.Branch(StringPool.Lookup(-188346174));

    public static readonly ObjectIdentifier BaseChildKeyE = BaseKey.Branch(StringPool.Lookup(-188346154));

    public static readonly ObjectIdentifier BaseChildKeyF = BaseKey.Branch(StringPool.Lookup(-188346150));

    public static readonly ObjectIdentifier BaseChildKeyG = BaseKey.Branch(StringPool.Lookup(-188346194));

    public static readonly ObjectIdentifier BaseChildKeyH = BaseKey.Branch(StringPool.Lookup(-188346190));

    public static readonly ObjectIdentifier GroupKey = BaseKey.Branch(StringPool.Lookup(-187852888));

    /// <summary>
    /// Uses the same StringPool entry as BaseKey's component, but under GroupKey, so it yields a
    /// different identifier. SectionChildKey and ContainerChildKeyA reuse the entry in the same
    /// way.
    /// </summary>
    public static readonly ObjectIdentifier GroupChildKeyA = GroupKey.Branch(StringPool.Lookup(-187720485));

    public static readonly ObjectIdentifier GroupChildKeyB = GroupKey.Branch(StringPool.Lookup(-187711090));

    public static readonly ObjectIdentifier SectionKey = BaseKey.Branch(StringPool.Lookup(-188346234));

    public static readonly ObjectIdentifier SectionChildKey = SectionKey.Branch(StringPool.Lookup(-187720485));

    public static readonly ObjectIdentifier ContainerKey = BaseKey.Branch(StringPool.Lookup(-188346230));

    public static readonly ObjectIdentifier ContainerChildKeyA = ContainerKey.Branch(StringPool.Lookup(-187720485));

    public static readonly ObjectIdentifier ContainerChildKeyB = ContainerKey.Branch(StringPool.Lookup(-187711090));

    public static readonly ObjectIdentifier ContainerChildKeyC = ContainerKey.Branch(StringPool.Lookup(-187771430));

    public static readonly ObjectIdentifier BaseChildKeyI = BaseKey.Branch(StringPool.Lookup(-188346210));
}
