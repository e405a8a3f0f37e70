/// <summary>
/// Creates glyph records.
/// </summary>
internal sealed class DefaultRecordFactory2 : IGlyphLookup
{
	#region Public constructor and methods

    public DefaultRecordFactory2()
    {
    }

	/// <summary>
	/// Creates the record for a glyph.
	/// </summary>
	/// <param name="glyph">Glyph.</param>
	/// <returns>Record, which must be deserialized.</returns>
    public Glyph GetGlyph(ushort glyph)
    {
        return new RecordImplementation(glyph);
    }
	#endregion
}
