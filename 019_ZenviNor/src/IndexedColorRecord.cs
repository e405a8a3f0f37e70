/*
 * Parses a layer index out of a token. When applied to a document state, it clones the glyph
 * stored at that index and passes the clone, with the record's esky flag, to the header. ToString
 * writes the index back into a text template.
 */
using System;


internal sealed class IndexedColorRecord : DelimitedElement
{
    private int layerIndex = -1;
    
    /// <summary>
    /// Gets the name
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802407);
    }
    
    public int GetLayerIndex()
    {
        return this.layerIndex;
    }
    
    public void SetLayerIndex(int value)
    {
        this.layerIndex = value;
    }
    
    /// <summary>
    /// Parses value from string
    /// </summary>
    /// <param name="buffer">String to parse</param>
    /// <returns>Always zero</returns>
    public override int IndexOf(string buffer)
    {
        // The buffer must start with one of two accepted prefixes; otherwise parsing stops with an
        // exception.
        if (((!(buffer.StartsWith(ResourceStrings2.GetString(-923333573)))) 
                    && (!(buffer.StartsWith(ResourceStrings2.GetString(-923333629))))))
        {
                throw new NamedValue4(buffer.Substring(0, 0));
        }
        // A leading character with code 41 clears esky. Any other leading character leaves the
        // inherited value as it is.
        if ((buffer[0] == 41))
        {
            this.esky = false;
        }
        // Drops the first and last characters and parses the rest, so a four-character buffer
        // yields its two middle characters as the number. A non-numeric middle makes int.Parse
        // throw.
        this.layerIndex = int.Parse(buffer.Substring(1, (buffer.Length - 2)));
        return 0;
    }
    
    /// <summary>
    /// Applies the value to the document state
    /// </summary>
    /// <param name="streamContainer">Document state to apply to</param>
    public override void Accept(IDocumentState streamContainer)
    {
        // Indices outside 0 to 32767, including the initial -1 when nothing was parsed, leave the
        // state untouched.
        if (((this.layerIndex >= 0) 
                    && (this.layerIndex <= 32767)))
        {
            FontGlyph shx = streamContainer.__n57a5f37b9bcbdab2fdebde35().__n5b09654eacb650b4b745993e(this.layerIndex).Clone();
            streamContainer.GetHeader().__nf77ce02587b8cddcab65439d(shx, this.esky);
        }
    }
    
    ///<inheritdoc />
    public override string ToString()
    {
        string decoding = string.Concat(NumericFormatBase.TextSeparator, ResourceStrings2.GetString(-922797856).Replace(ResourceStrings2.GetString(-923331296), this.layerIndex.ToString()));
        return this.__n04d4cf7f43ecde316759d181(decoding);
    }
}
