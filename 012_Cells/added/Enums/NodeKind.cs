// An enum of the library; its members are the ones its files use.
internal enum NodeKind
{
    Array,
    Object,
    Null,
    Boolean,
    Number,
    String,
    Date,
    DateTime,
    Hashtable,
    Name,
    None,
    Section,
    Symbol
}
