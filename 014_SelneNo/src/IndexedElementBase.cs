/// <summary>
/// Keeps an index taken from the value as a LengthValue, truncating GetFloatValue(1) toward zero.
/// </summary>
internal abstract class IndexedElementBase : NamedCodecBase
{
    private int _index;

    protected IndexedElementBase(string name, ValueBase value) : base(name, value)
    {
        _index = (int)((LengthValue)(object)value).GetFloatValue(1);
    }

    protected int GetIndex()
    {
        return _index;
    }
}
