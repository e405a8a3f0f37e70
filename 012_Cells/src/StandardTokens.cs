/// <summary>
/// Holds eight shared ObjectIdentifier values, created once by the static constructor from pooled
/// strings. Base and Marker each come from a single pooled string. The other six append a pooled
/// suffix to Base's text, so every one of them starts with that text. Base is assigned first, and
/// the later lines depend on that order.
/// </summary>
internal abstract class StandardTokens
{
    public static readonly ObjectIdentifier Base;
    public static readonly ObjectIdentifier Marker;
    public static readonly ObjectIdentifier Derived;
    public static readonly ObjectIdentifier Prefixed;
    public static readonly ObjectIdentifier Suffixed;
    public static readonly ObjectIdentifier Wrapped;
    public static readonly ObjectIdentifier Bracketed;
    public static readonly ObjectIdentifier Grouped;
    static StandardTokens()
    {
        Base = new ObjectIdentifier(StringPool.Lookup(-188350254));
        Marker = new ObjectIdentifier(StringPool.Lookup(-188350283));
        Derived = new ObjectIdentifier(Base?.ToString() + StringPool.Lookup(-188341514));
        Prefixed = new ObjectIdentifier((Base?.ToString() ?? null) + StringPool.Lookup(-188341549));
        Suffixed = new ObjectIdentifier(Base?.ToString() + StringPool.Lookup(-188341542));
        Wrapped = new ObjectIdentifier(Base?.ToString() + StringPool.Lookup(-188341587));
        Bracketed = new ObjectIdentifier(Base?.ToString() + StringPool.Lookup(-188347424));
        Grouped = new ObjectIdentifier(Base?.ToString() + StringPool.Lookup(-188347413));
    }
}
