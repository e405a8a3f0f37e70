/*
 * Sets up uppercase Roman list numbering with a period separator.
 */
using ZenbeMex;

internal sealed class UppercaseRomanNumbering : NumberFormatBase2
{
    internal UppercaseRomanNumbering()
        : base(ListFormatDefaults.UppercaseRomanDigits, '.', NumberStyle.UppercaseRoman)
    {
    }
}
