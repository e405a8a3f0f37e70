/// <summary>
/// Captures T's simple type name once at construction, and ToString inserts it into the format
/// string from StringDecoder.DecodeString.
/// </summary>
internal sealed class TypeLabel<T> : ValueFormatter where T : NamedElement
{
    private readonly string typeName;

    public TypeLabel()
    {
        typeName = typeof(T).Name;
    }

    public override string ToString()
    {
        string format = StringDecoder.DecodeString(312989544);
        return string.Format(format, (object)typeName);
    }
}
