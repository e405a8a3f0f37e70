/*
 * Converts the four ITypeRule members to and from lowercase names; both directions throw
 * ArgumentException on anything else.
 */
using System;

internal sealed class EnumNameConverter5 : EnumConverterBase<ITypeRule>
{
    public override string Encode(ITypeRule value)
    {
        switch (value)
        {
        default:
            throw new ArgumentException("Invalid configuration type.");
        case ITypeRule.Export:
            return "export";
        case ITypeRule.Plus:
            return "plus";
        case ITypeRule.Expand:
            return "expand";
        case ITypeRule.Erase:
            return "erase";
        }
    }

    public override bool TryParse(string text, out ITypeRule value)
    {
        // Lowercasing makes matching case-insensitive, so "Export" parses; null text throws
        // NullReferenceException here.
        string lower = text.ToLower();
        if (lower == "export")
        {
            value = ITypeRule.Export;
            return true;
        }
        if (lower == "plus")
        {
            value = ITypeRule.Plus;
            return true;
        }
        if (lower == "expand")
        {
            value = ITypeRule.Expand;
            return true;
        }
        if (lower == "erase")
        {
            value = ITypeRule.Erase;
            return true;
        }
        // Unknown text throws rather than returning false, so this method never returns false.
        throw new ArgumentException("Invalid configuration type.");
    }
}
