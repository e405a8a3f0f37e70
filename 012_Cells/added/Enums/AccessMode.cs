// An enum of the library; its members are the ones its files use.
internal enum AccessMode
{
    Integer,
    String,
    Binary,
    None,
    Default,
    Array,
    Blob,
    Value,
    Text,
    Simple,
    Complex,
    Color,
    Reference,
    Link
}
