/// <summary>
/// A tagged value source. Create returns an IntValueHolder when IntValueHolder.IsZeroOrOne accepts
/// the value; otherwise it seeks the reader relatively by it and reads CffEncodingData.
/// </summary>
internal abstract class ValueSource
{
    public abstract int SetTag(int tag);

    [MarkerAttribute2(true)]
    public abstract void SetValue(OffsetWriter writer);

    public abstract int GetTag();

    public static ValueSource Create(BinaryOffsetReader reader, int value)
    {
        if (IntValueHolder.IsZeroOrOne(value))
        {
            return new IntValueHolder(value);
        }

        reader.SeekRelative(value);

        return CffEncodingData.Read(reader);
    }
}
