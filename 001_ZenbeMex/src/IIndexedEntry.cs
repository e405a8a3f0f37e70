/// <summary>
/// Entry with an IndexValue getter, an int index and an int setter.
/// </summary>
internal interface IIndexedEntry
{
    IndexValue Value();

    int Index();

    void Value(int value);
}
