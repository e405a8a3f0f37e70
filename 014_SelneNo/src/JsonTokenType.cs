/// <summary>
/// Token kinds a JSON reader can report, from None 0 to TimeSpan 17. Besides the plain JSON values,
/// it covers constructors, property names, comments, undefined, dates, raw text, bytes, GUIDs, URIs
/// and time spans.
/// </summary>
internal enum JsonTokenType
{
    None = 0,
    Object = 1,
    Array = 2,
    Constructor = 3,
    Property = 4,
    Comment = 5,
    Integer = 6,
    Float = 7,
    String = 8,
    Boolean = 9,
    Null = 10,
    Undefined = 11,
    Date = 12,
    Raw = 13,
    Bytes = 14,
    Guid = 15,
    Uri = 16,
    TimeSpan = 17,
}
