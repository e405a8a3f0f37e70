/// <summary>
/// Pairs a fixed GlyphBase reference with an EdgeInsets object created new for each context, plus a
/// mutable 64-bit flags value that stays zero unless the second constructor or SetFlags sets it.
/// Neither reference can be replaced after construction; only the flags change.
/// </summary>
internal sealed class ProfileContext
{
    private readonly GlyphBase profile;
    private readonly EdgeInsets cache;
    private ulong flags;
    internal ProfileContext(GlyphBase profile)
    {
        this.profile = profile;
        cache = new EdgeInsets();
    }

    internal ProfileContext(GlyphBase profile, ulong flags)
    {
        this.profile = profile;
        cache = new EdgeInsets();
        SetFlags(flags);
    }

    public GlyphBase GetProfile()
    {
        return profile;
    }

    public EdgeInsets GetCache()
    {
        return cache;
    }

    internal ulong GetFlags()
    {
        return flags;
    }

    internal void SetFlags(ulong flags)
    {
        this.flags = flags;
    }
}
