/// <summary>  A colour remapper. </summary>
internal sealed class PaletteMapper2 : BufferTransform
{
    /// <summary>  The remapped. </summary>
    private RangeBounds[] remapped;

    /// <summary>  Initializes a new instance of the <see cref="PaletteMapper2"/> class. </summary>
    /// <param name="remapped"> The remapped. </param>
    public PaletteMapper2(RangeBounds[] remapped)
    {
        this.remapped = remapped;
    }

    /// <summary>
    /// Maps a colour to its replacement.
    /// </summary>
    /// <param name="col">      The input colour. </param>
    /// <returns>   Colour. </returns>
    protected override Color3 MapColor(Color3 col)
    {
        // Colours are compared by ARGB value, so alpha must match too; the first matching pair
        // wins.
        foreach (RangeBounds bounds in remapped)
        {
            if (bounds.GetStart().ToArgb() == col.ToArgb())
            {
                return bounds.GetEnd();
            }
        }

        // A colour with no match is returned unchanged.
        return col;
    }
}
