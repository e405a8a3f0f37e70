// Kinds the files compare and switch on; members from their uses.
internal enum ModeFlag2
{
    And,
    Arguments,
    Boolean,
    DateTime,
    Named,
    Number,
    Numeric,
    Reference,
    Singleton,
    Text,
    Two,
    WriteProtected
}
