/// <summary>
/// The kinds of value in the binary object format, as their type bytes; Number and Oid are further names the callers use.
/// </summary>
internal enum ValueKind2 : sbyte
{
    Float = 1,
    Number = Float,
    String = 2,
    Object = 3,
    Array = 4,
    Binary = 5,
    Undefined = 6,
    Oid = 7,
    ObjectId = Oid,
    Boolean = 8,
    Date = 9,
    Null = 10,
    Regex = 11,
    Integer = 16,
    Long = 18
}
