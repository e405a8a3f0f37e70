// An enum of the library; its members are the ones its files use.
internal enum ElementOwner
{
    Typed,
    Plain,
    Integer,
    String,
    Int,
    Long,
    Short,
    Byte,
    UnsignedInt,
    UnsignedShort,
    Decimal,
    Double,
    Float,
    DateTime,
    Date,
    Boolean
}
