/// <summary>
/// LoadNamedObject asks the ObjectFactory instance for a partial object by name. When one is
/// returned, it is loaded with the returned id string and the integers, floats and strings parsed
/// from that id; otherwise null is returned.
/// </summary>
[Label]
sealed class ObjectLoader : ShapeStringParser
{
    public ObjectLoader()
        : base()
    {
    }

    public static CadValueBase LoadNamedObject(string _name, ParsedRecord _document)
    {
        string oid;
        var value = ObjectFactory.GetInstance().TryCreatePartial(_name, _document, out oid);
        if (value != null)
        {
            value.Load(oid, ShapeStringParser.ParseIntegers(oid), ShapeStringParser.ParseFloats(oid), ShapeStringParser.ParseStrings(oid));
        }
        return value;
    }
}
