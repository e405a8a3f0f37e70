/// <summary>
/// Holds six boolean switches, each read by a parameterless UseX method and set by its one-argument
/// overload; construction turns UseCompression off and the other five on.
/// </summary>
internal sealed class FeatureFlags3
{
    /// <summary>
    /// Backs UseCompression; the fields below pair with UseCaching, UseEncryption, UseChecksum,
    /// UseBuffering and UseLogging in declaration order.
    /// </summary>
    private bool _headers;
    private bool _footers;
    private bool _sectPrInHeadersFooters;
    private bool _fieldsInHeadersFooters;
    private bool _shapesInSectPr;
    private bool _forceFontToEnSize;

    public FeatureFlags3()
    {
        UseCompression(false);
        UseCaching(true);
        UseEncryption(true);
        UseChecksum(true);
        UseBuffering(true);
        UseLogging(true);
    }

    internal bool UseCompression()
    {
        return _headers;
    }

    internal void UseCompression(bool enable)
    {
        _headers = enable;
    }

    internal bool UseCaching()
    {
        return _footers;
    }

    internal void UseCaching(bool enable)
    {
        _footers = enable;
    }

    internal bool UseEncryption()
    {
        return _sectPrInHeadersFooters;
    }

    internal void UseEncryption(bool add)
    {
        _sectPrInHeadersFooters = add;
    }

    internal bool UseChecksum()
    {
        return _fieldsInHeadersFooters;
    }

    internal void UseChecksum(bool enable)
    {
        _fieldsInHeadersFooters = enable;
    }

    internal bool UseBuffering()
    {
        return _shapesInSectPr;
    }

    internal void UseBuffering(bool enable)
    {
        _shapesInSectPr = enable;
    }

    internal bool UseLogging()
    {
        return _forceFontToEnSize;
    }

    internal void UseLogging(bool enable)
    {
        _forceFontToEnSize = enable;
    }
}
