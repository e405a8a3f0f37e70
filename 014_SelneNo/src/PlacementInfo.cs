using System.Text;

/// <summary>Glyph placement with an anchor and advances.</summary>
internal struct PlacementInfo
{
    /// <summary>The anchor tag.</summary>
    public TagSignature anchor;
    /// <summary>The horizontal advance.</summary>
    public uint advanceX;
    /// <summary>The vertical advance.</summary>
    public uint advanceY;

    
    /// <summary>Returns the formatted anchor and advances.</summary>
    /// <returns>The formatted values.</returns>
    public override string ToString()
    {
        // Anchor, horizontal advance and vertical advance are appended in that order, each with
        // its own format string.
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat(StringDecoder.DecodeString(312490856), (object) this.anchor);
        stringBuilder.AppendFormat(StringDecoder.DecodeString(312490865), (object) this.advanceX);
        stringBuilder.AppendFormat(StringDecoder.DecodeString(312490780), (object) this.advanceY);
        return stringBuilder.ToString();
    }
}
