/// <summary>
/// Wraps a CacheModeKind in a small object, with four public static instances, one per kind, each
/// built through the private constructor. GetDescription switches on the stored kind. Standard
/// returns DefaultDescription. Extended and Compact decode the same string id, so they share one
/// description, and Legacy uses its own. Any other kind throws NotSupportedException. SetKind
/// changes the kind in place, so calling it on a shared instance changes the value every user of
/// that instance sees.
/// </summary>
internal sealed class CacheMode
{
    private CacheModeKind _kind;

    private CacheMode(CacheModeKind kind)
    {
        SetKind(kind);
    }

    public static CacheMode Standard = new CacheMode(CacheModeKind.Standard);
    public static CacheMode Extended = new CacheMode(CacheModeKind.Extended);
    public static CacheMode Compact = new CacheMode(CacheModeKind.Compact);
    public static CacheMode Legacy = new CacheMode(CacheModeKind.Legacy);

    public CacheModeKind GetKind()
    {
        return _kind;
    }

    public void SetKind(CacheModeKind value)
    {
        _kind = value;
    }

    public string GetDescription()
    {
        switch (GetKind())
        {
            case CacheModeKind.Standard:
                return DefaultDescription;
            case CacheModeKind.Extended:
                return StringDecoder.DecodeString(312649238);
            case CacheModeKind.Compact:
                return StringDecoder.DecodeString(312649238);
            case CacheModeKind.Legacy:
                return StringDecoder.DecodeString(312650185);
        }

        throw new System.NotSupportedException(StringDecoder.DecodeString(312650237));
    }

    private static string DefaultDescription
    {
        get
        {
            return StringDecoder.DecodeString(312650140);
        }
    }
}
