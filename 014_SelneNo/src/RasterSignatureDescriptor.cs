/// <summary>Describes a raster signature element.</summary>
internal sealed class RasterSignatureDescriptor : ContextualElement
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="RasterSignatureDescriptor" /> class.
    /// </summary>
    public RasterSignatureDescriptor()
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="RasterSignatureDescriptor" /> class.
    /// </summary>
    /// <param name="symbol">The grammar symbol.</param>
    /// <param name="indexProvider">The index provider.</param>
    public RasterSignatureDescriptor(GrammarSymbol symbol, IIndexProvider indexProvider) : base(symbol, indexProvider)
    {
    }

    /// <summary>
    ///     Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>
    ///     A <see cref="string" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // When owner is null, the null-conditional yields null, which concatenation treats as
        // empty, so the text is still built with the owner part left blank.
        return StringTable.GetString(1522930209) + GetSymbol().ToString() + StringTable.GetString(1522930176) + owner?.ToString() + StringTable.GetString(1522931795);
    }
}
