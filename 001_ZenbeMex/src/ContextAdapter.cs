internal sealed partial class ContextAdapter : AdapterBase
{
    internal ContextAdapter(SourceContext context)
    {
        source = context;
        // The key is read once here and cached, so GetKey keeps returning this value even if the
        // context changes later.
        key = context.bfdn();
    }

    internal SourceContext GetSource()
    {
        return source;
    }

    /// <summary>
    /// Capacity and IsActive are read from the context on each access, not cached.
    /// </summary>
    internal override int Capacity => GetSource().dscm;

    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetKey()
    {
        return key;
    }

    internal override bool IsActive => GetSource().dscr;
}
