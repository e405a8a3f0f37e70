/// <summary>
/// Three numeral styles numbered 0 to 2; Default is the zero value.
/// </summary>
internal enum NumeralStyle
{
    Default,
    Lining,
    OldStyle
}
