/// <summary>
/// Converts text into a Color2 and resolves color names against two lazily built, case-insensitive
/// tables. ConvertFromString tries a name lookup first, then a quoted name, a hex form or a list of
/// one, three or four integers. A numeric result is finally swapped for an equal entry in the named
/// table. The tables are filled by reflection from the public static Color2 properties of Color2
/// and SystemColorProvider, each built once under its own lock and then shared by every call.
/// </summary>
internal sealed class ColorConverterHelper
{
    /// <summary>
    /// Case-insensitive name table for Color2's own properties; null until GetNamedColors first
    /// runs.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, Color2> namedColors;

    /// <summary>
    /// Same for SystemColorProvider's properties, built by GetSystemColors.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, Color2> systemColors;

    private static System.Collections.Generic.Dictionary<string, Color2> GetNamedColors()
    {
        // Double-checked initialization: the unlocked null test is the fast path, and the second
        // test under the lock stops two threads from both building the table. The dictionary is
        // filled completely before it is published to the field, so readers never see a partial
        // table.
        bool isMissing = ColorConverterHelper.namedColors == null;
        if (isMissing)
        {
            // Locks on the object returned for a fixed resource key; GetSystemColors uses a
            // different key.
            object lockObject = ResourceStrings2.GetString(-923575127);
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);
                bool isFilled = ColorConverterHelper.namedColors != null;
                if (!isFilled)
                {
                    System.Collections.Generic.Dictionary<string, Color2> dictionary = new System.Collections.Generic.Dictionary<string, Color2>(System.StringComparer.OrdinalIgnoreCase);
                    ColorConverterHelper.FillColorTable(dictionary, typeof(Color2));
                    ColorConverterHelper.namedColors = dictionary;
                }
            }
            finally
            {
                bool release = lockTaken;
                if (release)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
        }
        return ColorConverterHelper.namedColors;
    }

    private static System.Collections.Generic.Dictionary<string, Color2> GetSystemColors()
    {
        bool isMissing = ColorConverterHelper.systemColors == null;
        if (isMissing)
        {
            object lockObject = ResourceStrings2.GetString(-923575164);
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);
                bool isFilled = ColorConverterHelper.systemColors != null;
                if (!isFilled)
                {
                    System.Collections.Generic.Dictionary<string, Color2> dictionary = new System.Collections.Generic.Dictionary<string, Color2>(System.StringComparer.OrdinalIgnoreCase);
                    ColorConverterHelper.FillColorTable(dictionary, typeof(SystemColorProvider));
                    ColorConverterHelper.systemColors = dictionary;
                }
            }
            finally
            {
                bool release = lockTaken;
                if (release)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
        }
        return ColorConverterHelper.systemColors;
    }

    /// <summary>
    /// Returns null for non-string input and Color2.fghd for blank text; otherwise it returns a
    /// color or throws ArgumentException.
    /// </summary>
    public static object ConvertFromString(System.Globalization.CultureInfo culture, object value)
    {
        string text = value as string;
        bool isText = text != null;
        object result;
        if (isText)
        {
            string trimmed = text.Trim();
            bool isEmpty = trimmed.Length == 0;
            if (isEmpty)
            {
                result = Color2.fghd;
            }
            else
            {
                object color = ColorConverterHelper.FindNamedColor(trimmed);
                bool notNamed = color == null;
                if (notNamed)
                {
                    bool noCulture = culture == null;
                    if (noCulture)
                    {
                        culture = System.Globalization.CultureInfo.CurrentCulture;
                    }
                    // The first character of the culture's list separator splits component lists,
                    // so with a ',' separator "255,0,0" gives three parts.
                    char separator = culture.TextInfo.ListSeparator[0];
                    bool matchKnownColor = true;
                    bool hasNoSeparator = trimmed.IndexOf(separator) == -1;
                    if (hasNoSeparator)
                    {
                        // Text wrapped in matching quotes, such as 'Red', is passed to Color2.fgng
                        // without the quotes, and that result skips the final known-color match.
                        bool canBeQuoted = trimmed.Length >= 2;
                        if (canBeQuoted)
                        {
                            bool startsWithQuote = trimmed[0] == '\'' || trimmed[0] == '"';
                            if (startsWithQuote)
                            {
                                bool endsWithSameQuote = trimmed[0] == trimmed[trimmed.Length - 1];
                                if (endsWithSameQuote)
                                {
                                    color = Color2.fgng(trimmed.Substring(1, trimmed.Length - 2));
                                    matchKnownColor = false;
                                }
                            }
                        }
                        // Hex forms are '#' plus six digits, "0x" or "0X" plus six digits, or '#'
                        // plus seven digits; "#102030" yields the digits 102030.
                        bool isHex = trimmed.Length == 7 && trimmed[0] == '#' || (trimmed.Length == 8 && (trimmed.StartsWith("0x") || trimmed.StartsWith("0X"))) || (trimmed.Length == 8 && (trimmed.StartsWith("#") || trimmed.StartsWith("0X")));
                        if (isHex)
                        {
                            string hexDigits = trimmed[0] == '#' ? trimmed.Substring(1) : trimmed.Substring(2);
                            // ORing with -16777216 sets the top eight bits, so 0x102030 becomes
                            // 0xFF102030 before Color2.fgne receives it; invalid digits make
                            // int.Parse throw.
                            color = Color2.fgne(-16777216 | int.Parse(hexDigits, System.Globalization.NumberStyles.HexNumber, culture));
                        }
                    }
                    bool parseComponents = color == null;
                    if (parseComponents)
                    {
                        // Each part goes through the Int32 TypeConverter for the culture, so a
                        // non-numeric part throws there.
                        string[] parts = trimmed.Split(new char[]
                        {
                            separator
                        });
                        int[] components = new int[parts.Length];
                        System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(int));
                        for (int i = 0; i < components.Length; i++)
                        {
                            components[i] = (int)converter.ConvertFromString(null, culture, parts[i]);
                        }
                        int componentCount = components.Length;
                        // One value goes to the single-argument fgne, and three or four go to the
                        // matching overloads. Any other count leaves color null and ends in the
                        // ArgumentException below.
                        if (componentCount != 1)
                        {
                            if (componentCount != 3)
                            {
                                if (componentCount == 4)
                                {
                                    color = Color2.fgne(components[0], components[1], components[2], components[3]);
                                }
                            }
                            else
                            {
                                color = Color2.fgne(components[0], components[1], components[2]);
                            }
                        }
                        else
                        {
                            color = Color2.fgne(components[0]);
                        }
                        matchKnownColor = true;
                    }
                    // A numeric or hex result is replaced by the first named color whose fgnh
                    // value equals its own, in the dictionary's enumeration order; with no match
                    // the computed color is kept.
                    bool lookUpKnown = color != null & matchKnownColor;
                    if (lookUpKnown)
                    {
                        int argb = ((Color2)color).fgnh();
                        foreach (Color2 current in ColorConverterHelper.GetNamedColors().Values)
                        {
                            bool isSameColor = current.fgnh() == argb;
                            if (isSameColor)
                            {
                                color = current;
                                break;
                            }
                        }
                    }
                }
                bool isInvalid = color == null;
                if (isInvalid)
                {
                    throw new System.ArgumentException(ResourceStrings2.GetString(-923575177));
                }
                result = color;
            }
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Color2's own names are checked before SystemColorProvider's, so a name in both tables
    /// resolves to the Color2 entry; matching ignores case.
    /// </summary>
    internal static object FindNamedColor(string name)
    {
        Color2 result;
        bool isNamed = ColorConverterHelper.GetNamedColors().TryGetValue(name, out result);
        object found;
        if (isNamed)
        {
            found = result;
        }
        else
        {
            bool isSystem = ColorConverterHelper.GetSystemColors().TryGetValue(name, out result);
            if (isSystem)
            {
                found = result;
            }
            else
            {
                found = null;
            }
        }
        return found;
    }

    private static void FillColorTable(System.Collections.Generic.Dictionary<string, Color2> table, System.Type sourceType)
    {
        // Static plus FamANDAssem | Family, whose combined access bits equal
        // MethodAttributes.Public, so the test below keeps only properties with a public static
        // getter.
        System.Reflection.MethodAttributes methodAttributes = System.Reflection.MethodAttributes.Static | System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family;
        System.Reflection.PropertyInfo[] properties = sourceType.GetProperties();
        for (int i = 0; i < properties.Length; i++)
        {
            System.Reflection.PropertyInfo propertyInfo = properties[i];
            bool isOtherType = !(propertyInfo.PropertyType == typeof(Color2));
            if (!isOtherType)
            {
                System.Reflection.MethodInfo getMethod = propertyInfo.GetGetMethod();
                bool isNotPublicStatic = !(getMethod != null) || (getMethod.Attributes & methodAttributes) != methodAttributes;
                if (!isNotPublicStatic)
                {
                    string name = propertyInfo.Name;
                    Color2 color = (Color2)propertyInfo.GetValue(null, null);
                    // Names differing only in case collide in the case-insensitive table, and the
                    // later property overwrites the earlier one.
                    bool exists = table.ContainsKey(name);
                    if (exists)
                    {
                        table[name] = color;
                    }
                    else
                    {
                        table.Add(name, color);
                    }
                }
            }
        }
    }
}
