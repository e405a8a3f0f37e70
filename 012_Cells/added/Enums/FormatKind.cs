// An enum of the library; its members are the ones its files use.
internal enum FormatKind
{
    None,
    DateTime,
    Conditional,
    Text,
    Number,
    Currency,
    Percent,
    Scientific,
    Fraction,
    General,
    Fill
}
