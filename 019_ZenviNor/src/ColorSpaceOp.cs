#nullable disable

/// <summary>
/// An operator that carries a numeric index.
/// </summary>
internal sealed class ColorSpaceOp : NumericFormatBase
{
    #region properties

    /// <summary>
    /// the index.
    /// </summary>
    private int index;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => ResourceStrings2.GetString(-922797263);

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }
    #endregion

    /// <summary>
    /// Parses the index from the specified token.
    /// </summary>
    /// <param name="context">The token.</param>
    /// <returns>Always 0.</returns>
    public override int IndexOf(string context)
    {
        // A three-character token gives index 0. Longer tokens parse the characters between the
        // first two and the last one, so "ab12c" parses "12" and gives 12. Shorter tokens make
        // Substring throw, and non-digits make int.Parse throw.
        if (context.Length == 3)
        {
            this.index = 0;
        }
        else
        {
            this.index = int.Parse(context.Substring(2, context.Length - 1 - 2));
        }

        // The return value is 0 whatever the token.
        return 0;
    }

    /// <summary>
    /// Applies the index to the style of the document state.
    /// </summary>
    /// <param name="writer">The document state.</param>
    public override void Accept(IDocumentState writer)
    {
        // The parsed index is passed on as the bits-per-pixel value of the style.
        writer.GetStyle().SetBitsPerPixel(this.index);
    }

    /// <summary>
    /// Returns the textual form of this operator.
    /// </summary>
    /// <returns>
    /// A System.String that represents this instance.
    /// </returns>
    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797305).Replace(ResourceStrings2.GetString(-923331296), this.index.ToString());
    }
}
