/*
 * Converts list-level alignment, trailing-character and list-kind values between their enum form
 * and text, using three name tables filled once in the static constructor. Parse methods look text
 * up and fall back to a fixed id when it is not listed. Format methods look the numeric value up
 * and return an empty string when it has no name.
 */
using ZenbeMex.Lists;

internal sealed class ValueParser2
{
    private static readonly SymbolTable alignmentNames;
    private static readonly SymbolTable trailingCharacterNames;
    private static readonly SymbolTable kindNames;

    public ValueParser2()
    {
    }
    /// <summary>
    /// Runs before any static method is used, so every table is ready; each maps three names to ids
    /// 0, 1 and 2, which the Parse and Format methods cast directly to and from the enum values.
    /// </summary>
    static ValueParser2()
    {
        alignmentNames = new SymbolTable(); 
        trailingCharacterNames = new SymbolTable();
        kindNames = new SymbolTable();
        kindNames.Add(StringTable.cgza(1247381285), 0);
        kindNames.Add(StringTable.cgza(1247381259), 1);
        kindNames.Add(StringTable.cgza(1247381242), 2);
        trailingCharacterNames.Add(StringTable.cgza(1246947429), 0);
        trailingCharacterNames.Add(StringTable.cgza(1247381219), 1);
        trailingCharacterNames.Add(StringTable.cgza(1247381215), 2);
        alignmentNames.Add(StringTable.cgza(1247104941), 0);
        alignmentNames.Add(StringTable.cgza(1247037715), 1);
        alignmentNames.Add(StringTable.cgza(1247259727), 2);
    }

    internal static ListLevelAlignment ParseAlignment(string value)
    {
        // Unknown text yields id 0, so it parses as the enum member whose number is 0.
        return (ListLevelAlignment)alignmentNames.GetIdOrDefault(value, 0);
    }
    
    internal static string FormatAlignment(ListLevelAlignment value)
    {
        return alignmentNames.GetNameOrDefault((int)value, "");
    }

    internal static ListTrailingCharacter ParseTrailingCharacter(string value)
    {
        return (ListTrailingCharacter)trailingCharacterNames.GetIdOrDefault(value, 0);
    }

    internal static string FormatTrailingCharacter(ListTrailingCharacter value)
    {
        return trailingCharacterNames.GetNameOrDefault((int)value, "");
    }

    internal static ListKind ParseKind(string value)
    {
        // Unlike the other two parsers, unknown text falls back to id 2 here, not 0.
        return (ListKind)kindNames.GetIdOrDefault(value, 2);
    }
    
    internal static string FormatKind(ListKind value)
    {
        // Any value without a name in the table, such as a number above 2, formats as an empty
        // string.
        return kindNames.GetNameOrDefault((int)value, "");
    }
}
