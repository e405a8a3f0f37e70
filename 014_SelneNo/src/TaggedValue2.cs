/// <summary>
/// Numbered record that carries an arbitrary tag object. Its index comes from the base record
/// number.
/// </summary>
internal sealed class TaggedValue2 : NumberedRecord
{
    private object tag;
    public TaggedValue2(int index, ICounterState counterState, object value)
        : base(index, counterState)
    {
        tag = value;
    }

    public int GetIndex()
    {
        // The index is the base class's number, not a separate field.
        return GetNumber();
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
        // ToString chooses among three decoded text forms. With both tag and Info set, it shows
        // both; with only Info, it shows just the Info name; otherwise it returns fixed text.
        if ((tag != null) && (Info != null))
        {
            return StringDecoder.DecodeString(312692249) + (tag != null ? tag.ToString() : null) + StringDecoder.DecodeString(312691543) + Info.GetName() + StringDecoder.DecodeString(312689988);
        }
        else if (Info != null)
        {
            return StringDecoder.DecodeString(312692275) + Info.GetName() + StringDecoder.DecodeString(312689988);
        }
        return StringDecoder.DecodeString(312693203);
    }
}
