/// <summary>
/// Reads an index, then a value, from the inflater and stores the value in its length table,
/// skipping out-of-range indexes.
/// </summary>
internal sealed class ArrayElementWriter : ObjectFactory
{
    public override void Apply(StreamInflater a)
    {
        int index = a.ReadBufferedBits();
        int value = a.ReadBufferedBits();
        if (index >= a.LengthTable().Length || index < 0)
        {
            return;
        }
        a.LengthTable()[index] = value;
    }
}
