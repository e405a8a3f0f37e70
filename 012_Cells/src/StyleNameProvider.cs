/*
 * Supplies a fixed set of display strings by overriding Constants2 members: most come from
 * StringPool under fixed keys, the header from Defaults2.NameText and the footer from one of two
 * Defaults2 texts.
 */
using System.Runtime.CompilerServices;

internal sealed class StyleNameProvider : Constants2
{
    [SpecialName]
    internal override string GetDisplayName()
    {
        return StringPool.Lookup(-187900531);
    }

    [SpecialName]
    internal override string GetShortName()
    {
        return StringPool.Lookup(-187900835);
    }

    [SpecialName]
    internal override string GetLongName()
    {
        return StringPool.Lookup(-187900698);
    }

    [SpecialName]
    internal override string GetHeaderText()
    {
        return Defaults2.NameText;
    }

    [SpecialName]
    internal override string GetFooterText()
    {
        // Chosen on every call, so the footer follows the current value of
        // ColorCodec.IsAlternateMode: PathText when set, KeyText otherwise.
        if (ColorCodec.IsAlternateMode)
        {
            return Defaults2.PathText;
        }

        return Defaults2.KeyText;
    }

    [SpecialName]
    internal override string GetPrefix()
    {
        return StringPool.Lookup(-187906141);
    }

    [SpecialName]
    internal override string GetSuffix()
    {
        return StringPool.Lookup(-187900748);
    }

    [SpecialName]
    internal override string GetSeparator()
    {
        return StringPool.Lookup(-187900034);
    }

    [SpecialName]
    internal override string GetEmptyText()
    {
        return StringPool.Lookup(-187900099);
    }

    [SpecialName]
    internal override string GetDefaultText()
    {
        return StringPool.Lookup(-187899909);
    }
}
