/// <summary>
/// Maps a runtime value to a display type name taken from the string table. Null, any integral type
/// and any floating type each get one fixed name. Other values are looked up by their exact runtime
/// type in a fixed dictionary. Types that are not listed get a fallback name.
/// </summary>
internal static class ColorTypeNames
{

    /// <summary>
    /// Keys are exact Type objects, and TryGetValue compares them directly, so a subclass of a
    /// listed type is not matched and gets the fallback name.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<System.Type, string> typeNames = new System.Collections.Generic.Dictionary<System.Type, string>() { { typeof(ByteText), StringTable.GetString(1522702608) }, { typeof(ObjectArrayList), StringTable.GetString(1522702595) }, { typeof(ArgumentList), StringTable.GetString(1522702835) }, { typeof(bool), StringTable.GetString(1522702825) }, { typeof(PropertyDictionary), StringTable.GetString(1522702811) }, { typeof(StreamWrapper), StringTable.GetString(1522702792) }, { typeof(ContextReference), StringTable.GetString(1522702777) }, { typeof(TextLabel2), StringTable.GetString(1522702766) }, { typeof(KeyHolder), StringTable.GetString(1522702751) }, { typeof(CommandGroup), StringTable.GetString(1522702732) }, { typeof(ColorTypeMarker), StringTable.GetString(1522702457) } };

    public static string GetTypeName(object value)
    {
        if (value == null)
        {
            return StringTable.GetString(1522702446);
        }

        // The numeric checks run before the dictionary lookup, so integral and floating types need
        // no dictionary entries.
        if (TypeConversions.IsIntegralType(value.GetType()))
        {
            return StringTable.GetString(1522702431);
        }

        if (TypeConversions.IsFloatingType(value.GetType()))
        {
            return StringTable.GetString(1522702409);
        }

        string name;
        if (!typeNames.TryGetValue(value.GetType(), out name))
        {
            return StringTable.GetString(1522702398);
        }

        return name;
    }

}
