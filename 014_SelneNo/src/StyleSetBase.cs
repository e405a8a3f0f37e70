/*
 * Holds a sheet, three CharacterMap3 value sets and a list of ItemCollection8 entries behind
 * read-only accessors, and reports a fixed style name from the string table.
 */
using System.Collections.Generic;

internal class StyleSetBase : AttributeBase
{
    protected GlyphMap sheet;
    protected CharacterMap3 inheritedValues;
    protected CharacterMap3 computedValues;
    protected CharacterMap3 cascadedValues;
    /// <summary>
    /// Only items is initialized here. The other four fields stay null until a derived type assigns
    /// them.
    /// </summary>
    protected List<ItemCollection8> items = new List<ItemCollection8>();

    internal StyleSetBase(long position, int length) : base(position, length)
    {
    }

    public GlyphMap GetSheet()
    {
        return sheet;
    }

    public CharacterMap3 GetInheritedValues()
    {
        return inheritedValues;
    }

    public CharacterMap3 GetComputedValues()
    {
        return computedValues;
    }

    public CharacterMap3 GetCascadedValues()
    {
        return cascadedValues;
    }

    public int GetItemCount()
    {
        return items.Count;
    }

    public ItemCollection8 this[int index] => items[index];

    /// <summary>
    /// Returns a new array, so changing it leaves items untouched.
    /// </summary>
    public ItemCollection8[] ToItemArray()
    {
        return items.ToArray();
    }

    internal override string GetStyleName()
    {
        return StringTable.GetString(1522869684);
    }
}
