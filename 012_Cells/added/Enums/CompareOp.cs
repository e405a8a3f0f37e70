// An enum of the library; its members are the ones its files use.
internal enum CompareOp
{
    Equal,
    NotEqual,
    None,
    LessThan,
    LessOrEqual,
    GreaterThan,
    GreaterOrEqual,
    NotContains,
    Contains,
    EndsWith,
    BeginsWith
}
