/*
 * Describes a fixed settings entry whose name, display name and path come from the string table
 * and whose Choices are five labeled text maps. It has no key, IsMatch never reports a match, and
 * ToString shows the display name.
 */
#nullable disable
using System.Collections.Generic;

internal sealed class ChoiceSetting : IEntry
{
    public ChoiceSetting()
    {
    }

    public string Name
    {
        get { return StringTable.Lookup(678438730); }
    }

    public string DisplayName
    {
        get { return StringTable.Lookup(678438727); }
    }

    public string GetPath()
    {
        return StringTable.Lookup(678438748);
    }

    public string GetKey()
    {
        return null;
    }

    /// <summary>
    /// A new list is built on every read, so changes made to it are not kept. The second and third
    /// maps each hold one entry at key 1, formatted from the same template with the same first
    /// argument and a different second one.
    /// </summary>
    public IList<IndexedTextMap> Choices
    {
        get
        {
            return new List<IndexedTextMap>
            {
                new IndexedTextMap(StringTable.Lookup(678438561), ValueNameTables.LabelsSmall),
                new IndexedTextMap(StringTable.Lookup(678438537), new Dictionary<int, string>
                {
                    { 1, string.Format(StringTable.Lookup(678438610), StringTable.Lookup(678437563), StringTable.Lookup(678438445)) },
                }),
                new IndexedTextMap(StringTable.Lookup(678438436), new Dictionary<int, string>
                {
                    { 1, string.Format(StringTable.Lookup(678438610), StringTable.Lookup(678437563), StringTable.Lookup(678438478)) },
                }),
                new IndexedTextMap(StringTable.Lookup(678438489), ValueNameTables.LabelsExtended),
                new IndexedTextMap(StringTable.Lookup(678438167), ValueNameTables.LabelsMedium),
            };
        }
    }

    public bool IsMatch(string value)
    {
        // Returns false for any input, including null.
        return false;
    }

    public override string ToString()
    {
        return DisplayName;
    }
}
