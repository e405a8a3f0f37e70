/// <summary>
/// Record holding a font name.
/// </summary>
internal sealed class FontNameProperty : RecordBase4
{
    private ElementHolder2 fontName;

    /// <inheritdoc/>
    public override void Accept(IDocumentState state)
    {
        // When no font name has been assigned, the state is left untouched.
        if (fontName != null)
        {
            // This expects the state's context to be a PackageLoader, and the cast throws
            // otherwise.
            string data = RecordBase4.GetString(fontName);
            ((PackageLoader)state.GetContext()).Select(data);
        }
    }

    /// <summary>
    /// Gets the record name.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() { return RecordBase4.ToHexString(82); }

    /// <inheritdoc/>
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        // The marker byte 82 is written after the object, and GetName reports the same value.
        RecordBase4.WriteObject(fontName, writer);
        writer.WriteByte(82);
    }

    /// <inheritdoc/>
    protected internal override void WriteValue(ElementHolder2 value)
    {
        // Holders with any other payload are ignored, so the stored font name is left unchanged.
        if (value.GetPayload() == PrintCommand.FontName)
        {
            fontName = value;
        }
    }

    /// <summary>
    /// Gets the font name.
    /// </summary>
    public ElementHolder2 GetFontName()
    {
        return fontName;
    }

    /// <summary>
    /// Sets the font name.
    /// </summary>
    public void SetFontName(ElementHolder2 value) { fontName = value; }

}
