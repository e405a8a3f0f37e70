// An enum of the library; its members are the ones its files use.
internal enum ValueKind4
{
    Error,
    Reference,
    Double,
    Boolean,
    String,
    Function,
    Null,
    Operator,
    Array,
    Name,
    Range,
    Any,
    Cell,
    NameOp,
    Table3d
}
