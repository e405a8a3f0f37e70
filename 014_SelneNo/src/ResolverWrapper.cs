using System;

/// <summary>
/// Forwards font lookups to a wrapped container
/// </summary>
internal sealed class ResolverWrapper : IFontResolver
{
    /// <summary>
    /// Converter.
    /// </summary>
    private IPropertyContainer _converter;
    /// <summary>
    /// Initializes a new instance of the <see cref="T:ResolverWrapper"/> class.
    /// </summary>
    /// <param name="converter">
    /// The converter.
    /// </param>
    public ResolverWrapper(IPropertyContainer converter)
    {
        // Stored without a null check, so a null container fails on the first LookupFont call.
        _converter = converter;
    }

    /// <summary>
    /// Looks up the font.
    /// </summary>
    /// <param name="store">The document store.</param>
    /// <param name="name">The font name.</param>
    /// <returns></returns>
    public IStringList LookupFont(IDocumentStore store, string name)
    {
        // Each lookup is passed on unchanged, and its result is returned as is.
        return _converter.__n507735bcbc9879e32e9a234f(store, name);
    }
}
