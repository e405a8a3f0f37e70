using System.Text;

internal abstract class TaggedValueBase : NumericFormatBase
{
    public abstract bool IsNull();

    public abstract override string GetName();

    internal int tagIndex = -1;

    protected TaggedValueBase()
    {
    }

    /// <summary>
    /// Gets the tag index
    /// </summary>
    /// <returns>Tag index</returns>
    public virtual int GetTagIndex()
    {
        return this.tagIndex;
    }

    /// <summary>
    /// Sets the tag index
    /// </summary>
    /// <param name="value">Tag index</param>
    public virtual void SetTagIndex(int value)
    {
        tagIndex = value;
    }

    /// <summary>
    /// Reads the tag index from the property value
    /// </summary>
    /// <param name="property">Property value to read from</param>
    /// <returns>Always 0</returns>
    public override int IndexOf(string property)
    {
        // Property names of two characters or fewer leave tagIndex unchanged. Anything after the
        // first two characters must parse as an int, or this throws.
        if (property.Length > 2)
            tagIndex = int.Parse(property.Substring(2));
        return 0;
    }

    /// <summary>
    /// Writes the tag to the document state
    /// </summary>
    /// <param name="list">Document state to write to</param>
    public override void Accept(IDocumentState list)
    {
        // A negative index, or one above short.MaxValue, writes nothing.
        if (tagIndex < 0 || tagIndex > short.MaxValue)
            return;

        var handle = list.GetFontTable().GetGlyph(tagIndex);
        list.GetBody().SetWriter(handle, IsNull());
    }

    public string AppendTag(string value)
    {
        // Gives an empty string when no tag is set. Otherwise the value is followed by the index
        // and a ';', for example "x" with index 5 gives "x5;".
        return tagIndex >= 0 ? new StringBuilder(value).Append(tagIndex).Append(';').ToString() : string.Empty;
    }
}
