/// <summary>
/// Kinds of token and value a parser meets.
/// </summary>
internal enum ActionKind
{
    Double,
    Integer,
    Operand,
    Operator,
    Real,
    String,
    btKeyword,
    btString,
    btUnknown
}
