/*
 * Converts three EntityReference members to and from text, with both directions using the same
 * three resource strings. Any other value in Encode, or any unmatched text in TryParse, throws
 * ArgumentException.
 */
using System;

internal sealed class DqpConverter : EnumConverterBase<EntityReference>
{
    public override string Encode(EntityReference value)
    {
        
        switch (value)
        {
            case EntityReference.m:
                return ResourceStrings2.GetString(-923524693);
            case EntityReference.copy:
                return ResourceStrings2.GetString(-923431702);
            case EntityReference.complement:
                return ResourceStrings2.GetString(-923524141);
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string text, out EntityReference value)
    {
        // The input is lowercased with the current culture before the exact == comparisons, and a
        // null text throws before any comparison.
        string key = text.ToLower();
        if (key == ResourceStrings2.GetString(-923524693))
        {
            value = EntityReference.m;
            return true;
        }

        if (key == ResourceStrings2.GetString(-923431702))
        {
            value = EntityReference.copy;
            return true;
        }

        if (key == ResourceStrings2.GetString(-923524141))
        {
            value = EntityReference.complement;
            return true;
        }

        // Unmatched text throws instead of returning false, so this method never returns false.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
