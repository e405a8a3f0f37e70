/*
 * Converts between ParameterType values and their names from the resource table, and copies two
 * attributes from a ConfigNode2 onto an entity. ApplyParameters parses one attribute through
 * TryParseType to set the entity's enabled flag and stores the other as text in the entity's
 * extended data. GetTypeName and TryParseType use the same resource ID for each enum value, so the
 * two must change together when a value is added.
 */
using System;

internal static class ParameterHelper
{
    /// <summary>
    /// The two attributes are handled independently: if the type attribute is missing or does not
    /// parse, the second attribute is still copied.
    /// </summary>
    public static void ApplyParameters(NodeBase5 entity, ConfigNode2 connector)
    {
        ParameterType dim;
        // Any parsed type except Disabled enables the entity; an unknown value leaves it unchanged.
        if (connector.GetAttributes().ContainsKey((object) ResourceStrings2.GetString(-923514040)) && ParameterHelper.TryParseType(connector.GetAttributes()[(object) ResourceStrings2.GetString(-923514040)].ToString().Trim(), out dim))
            entity.SetEnabled(dim != ParameterType.Disabled);
        // Without the second attribute the method stops, and the extended data stays as it was.
        if (!connector.GetAttributes().ContainsKey((object) ResourceStrings2.GetString(-923391418)))
            return;
        string str = connector.GetAttributes()[(object) ResourceStrings2.GetString(-923391418)].ToString();
        // Writing through the indexer when the key exists and adding it otherwise keeps a single
        // entry under this key, replacing any earlier value.
        if (entity.GetExtendedData().ContainsKey(ResourceStrings2.GetString(-923305194)))
            entity.GetExtendedData()[ResourceStrings2.GetString(-923305194)] = str;
        else
            entity.GetExtendedData().Add(ResourceStrings2.GetString(-923305194), str);
    }

    /// <summary>
    /// Returns the resource string for each listed value; any other value gets a fallback string
    /// whose resource ID TryParseType does not check.
    /// </summary>
    public static string GetTypeName(ParameterType dimType)
    {
        switch (dimType)
        {
            case ParameterType.Type0:
                return ResourceStrings2.GetString(-923523381);
            case ParameterType.Type1:
                return ResourceStrings2.GetString(-923523362);
            case ParameterType.Type2:
                return ResourceStrings2.GetString(-923523422);
            case ParameterType.Type3:
                return ResourceStrings2.GetString(-923523441);
            case ParameterType.Type4:
                return ResourceStrings2.GetString(-923523438);
            case ParameterType.Type5:
                return ResourceStrings2.GetString(-923523484);
            case ParameterType.Type6:
                return ResourceStrings2.GetString(-923523480);
            case ParameterType.Type7:
                return ResourceStrings2.GetString(-923523515);
            case ParameterType.Type8:
                return ResourceStrings2.GetString(-923523489);
            case ParameterType.Type9:
                return ResourceStrings2.GetString(-923523530);
            case ParameterType.Type10:
                return ResourceStrings2.GetString(-923523571);
            case ParameterType.Type11:
                return ResourceStrings2.GetString(-923523555);
            case ParameterType.Type12:
                return ResourceStrings2.GetString(-923523084);
            case ParameterType.Type13:
                return ResourceStrings2.GetString(-923523135);
            case ParameterType.Type14:
                return ResourceStrings2.GetString(-923523120);
            case ParameterType.Type16:
                return ResourceStrings2.GetString(-923505627);
            // Disabled has its own name, which ApplyParameters turns into SetEnabled(false).
            case ParameterType.Disabled:
                return ResourceStrings2.GetString(-923326288);
            default:
                return ResourceStrings2.GetString(-923330703);
        }
    }

    /// <summary>
    /// An unmatched string returns false.
    /// </summary>
    public static bool TryParseType(string type, out ParameterType dimType)
    {
        // Lowercasing uses the invariant culture, as the variable's name says.
        string lowerInvariant = type.ToLowerInvariant();
        // The checks run in enum order and the first exact, ordinal match wins. Because the input
        // is lowercased first, a name from GetTypeName parses back to the same value only if the
        // stored string is itself lowercase. Input with surrounding spaces does not match, and a
        // null string throws on the lowercasing call.
        if (lowerInvariant == ResourceStrings2.GetString(-923523381))
        {
            dimType = ParameterType.Type0;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523362))
        {
            dimType = ParameterType.Type1;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523422))
        {
            dimType = ParameterType.Type2;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523441))
        {
            dimType = ParameterType.Type3;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523438))
        {
            dimType = ParameterType.Type4;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523484))
        {
            dimType = ParameterType.Type5;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523480))
        {
            dimType = ParameterType.Type6;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523515))
        {
            dimType = ParameterType.Type7;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523489))
        {
            dimType = ParameterType.Type8;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523530))
        {
            dimType = ParameterType.Type9;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523571))
        {
            dimType = ParameterType.Type10;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523555))
        {
            dimType = ParameterType.Type11;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523084))
        {
            dimType = ParameterType.Type12;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523135))
        {
            dimType = ParameterType.Type13;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923523120))
        {
            dimType = ParameterType.Type14;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923505627))
        {
            dimType = ParameterType.Type16;
            return true;
        }
        if (lowerInvariant == ResourceStrings2.GetString(-923326288))
        {
            dimType = ParameterType.Disabled;
            return true;
        }
        // On failure dimType holds the enum's default, so callers must check the return value
        // before they use it.
        dimType = default(ParameterType);
        return false;
    }
}
