/// <summary>
/// Holds three fixed string tables, each filled once in the static constructor from StringDecoder
/// ids. knownNames is a flat list of accepted names. orderedNames is a second list whose order
/// matters, and displayNames maps each ordered name to the text shown for it. IsKnown and IsOrdered
/// are plain membership tests, and JoinOrderedValues walks the ordered list to build one separated
/// string of display names.
/// </summary>
[global::TagAttribute]
internal sealed class NameTable
{
    /// <summary>
    /// Read only by IsKnown; one id is added twice, which does not change what Contains returns.
    /// </summary>
    private static global::System.Collections.Generic.List<string> knownNames;

    /// <summary>
    /// Its order fixes the order of JoinOrderedValues output, and each of its eleven ids also
    /// appears as a key in displayNames.
    /// </summary>
    private static global::System.Collections.Generic.List<string> orderedNames;

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so if two decoded keys were equal the type
    /// initializer would fail and every later use of NameTable would throw
    /// TypeInitializationException.
    /// </summary>
    private static global::System.Collections.Generic.Dictionary<string, string> displayNames;

    static NameTable()
    {
        knownNames = new global::System.Collections.Generic.List<string>();
        orderedNames = new global::System.Collections.Generic.List<string>();
        displayNames = new global::System.Collections.Generic.Dictionary<string, string>();
        knownNames.Add(global::StringDecoder.DecodeString(312936914));
        knownNames.Add(global::StringDecoder.DecodeString(312936934));
        knownNames.Add(global::StringDecoder.DecodeString(312936954));
        knownNames.Add(global::StringDecoder.DecodeString(312936847));
        knownNames.Add(global::StringDecoder.DecodeString(312936832));
        knownNames.Add(global::StringDecoder.DecodeString(312936853));
        knownNames.Add(global::StringDecoder.DecodeString(312936870));
        knownNames.Add(global::StringDecoder.DecodeString(312936891));
        knownNames.Add(global::StringDecoder.DecodeString(312936780));
        knownNames.Add(global::StringDecoder.DecodeString(312936769));
        knownNames.Add(global::StringDecoder.DecodeString(312936786));
        knownNames.Add(global::StringDecoder.DecodeString(312936807));
        knownNames.Add(global::StringDecoder.DecodeString(312966344));
        knownNames.Add(global::StringDecoder.DecodeString(312966344));
        knownNames.Add(global::StringDecoder.DecodeString(312966365));
        knownNames.Add(global::StringDecoder.DecodeString(312966382));
        knownNames.Add(global::StringDecoder.DecodeString(312966371));
        knownNames.Add(global::StringDecoder.DecodeString(312966388));
        knownNames.Add(global::StringDecoder.DecodeString(312966281));
        knownNames.Add(global::StringDecoder.DecodeString(312966298));
        knownNames.Add(global::StringDecoder.DecodeString(312966319));
        knownNames.Add(global::StringDecoder.DecodeString(312966304));
        orderedNames.Add(global::StringDecoder.DecodeString(312966344));
        orderedNames.Add(global::StringDecoder.DecodeString(312936824));
        orderedNames.Add(global::StringDecoder.DecodeString(312936717));
        orderedNames.Add(global::StringDecoder.DecodeString(312966365));
        orderedNames.Add(global::StringDecoder.DecodeString(312966382));
        orderedNames.Add(global::StringDecoder.DecodeString(312966371));
        orderedNames.Add(global::StringDecoder.DecodeString(312966388));
        orderedNames.Add(global::StringDecoder.DecodeString(312966281));
        orderedNames.Add(global::StringDecoder.DecodeString(312966298));
        orderedNames.Add(global::StringDecoder.DecodeString(312966319));
        orderedNames.Add(global::StringDecoder.DecodeString(312966304));
        displayNames.Add(global::StringDecoder.DecodeString(312966344), global::StringDecoder.DecodeString(312966325));
        displayNames.Add(global::StringDecoder.DecodeString(312936824), global::StringDecoder.DecodeString(312936734));
        displayNames.Add(global::StringDecoder.DecodeString(312936717), global::StringDecoder.DecodeString(312936720));
        displayNames.Add(global::StringDecoder.DecodeString(312966365), global::StringDecoder.DecodeString(312966215));
        displayNames.Add(global::StringDecoder.DecodeString(312966382), global::StringDecoder.DecodeString(312966237));
        displayNames.Add(global::StringDecoder.DecodeString(312966371), global::StringDecoder.DecodeString(312966227));
        displayNames.Add(global::StringDecoder.DecodeString(312966388), global::StringDecoder.DecodeString(312966247));
        displayNames.Add(global::StringDecoder.DecodeString(312966281), global::StringDecoder.DecodeString(312966267));
        displayNames.Add(global::StringDecoder.DecodeString(312966298), global::StringDecoder.DecodeString(312966159));
        displayNames.Add(global::StringDecoder.DecodeString(312966319), global::StringDecoder.DecodeString(312936738));
        displayNames.Add(global::StringDecoder.DecodeString(312966304), global::StringDecoder.DecodeString(312936650));
    }

    public static bool IsKnown(string value)
    {
        // List.Contains scans linearly with default string equality, which is case-sensitive.
        return knownNames.Contains(value);
    }

    public static bool IsOrdered(string value)
    {
        // Same linear, case-sensitive test against the ordered list only.
        return orderedNames.Contains(value);
    }

    public static string JoinOrderedValues()
    {
        string names = string.Empty;
        for (int i = 0; i < orderedNames.Count; i++)
        {
            // Each display name is followed by the separator text; every ordered name has a
            // display entry, so the lookup does not miss.
            names = names + displayNames[orderedNames[i]] + global::StringDecoder.DecodeString(312507021);
        }

        // Remove takes off exactly one character at the end of the joined text.
        return names.Remove(names.Length - 1, 1);
    }
}
