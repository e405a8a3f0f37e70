// An enum of the library; its members are the ones its files use.
internal enum ContentType
{
    Literal,
    CELLS,
    NONE,
    Embedded,
    Formula,
    Values,
    None,
    IndexOf,
    Reference,
    Array,
    Int32,
    Double
}
