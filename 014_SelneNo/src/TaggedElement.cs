/// <summary>
/// Numbered entry that carries an arbitrary tag.
/// </summary>
internal sealed class TaggedElement : NumberedEntry
{
    /// <summary>
    /// May be null; ToString checks it before use.
    /// </summary>
    private object tag;

    public TaggedElement()
    {
    }

    public TaggedElement(int index, IIndexProvider provider, object tag)
        : base(index, provider)
    {
        this.tag = tag;
    }

    public int GetLevel()
    {
        // Returns the index held by the base entry.
        return GetIndex();
    }

    public object GetTag()
    {
        return tag;
    }

    public void SetTag(object value)
    {
        tag = value;
    }

    public override string ToString()
    {
        // The tag appears only together with a location. A tag without a location falls through to
        // the last, fixed string, as does an element with neither.
        if (tag != null && location != null)
        {
            return StringTable.GetString(1522930317) + tag + StringTable.GetString(1522931663) + location.GetName() + StringTable.GetString(1522931795);
        }

        if (location != null)
        {
            return StringTable.GetString(1522929003) + location.GetName() + StringTable.GetString(1522931795);
        }

        return StringTable.GetString(1522928971);
    }
}
