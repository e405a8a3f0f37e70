// An enum of the library; its members are the ones its files use.
internal enum ValueKind11
{
    String,
    Formula,
    Double,
    Null,
    RK,
    Error,
    Bool,
    Empty,
    None,
    Blank,
    BLANK
}
