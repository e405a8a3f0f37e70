/// <summary>
/// The kinds of token a structured text reader gives.
/// </summary>
internal enum ValueKind4
{
    None,
    Object,
    Array,
    Constructor,
    Property,
    Integer,
    Float,
    String,
    Boolean,
    Date,
    Bytes,
    Guid,
    Uri,
    TimeSpan
}
