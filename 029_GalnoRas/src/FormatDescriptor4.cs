/*
 * Describes one file format as a registry entry. It supplies fixed texts for extension, name, path
 * and key, column definitions that map integer codes to display text, and an extension test. Every
 * text comes from the string table. Columns builds a new list on each call, so a caller that
 * changes the returned list does not affect later calls.
 */
using System;
using System.Collections.Generic;

internal sealed class FormatDescriptor4 : IEntry
{
    public FormatDescriptor4()
    {
    }

    public string GetExtension()
    {
        return StringTable.Lookup(678443261);
    }

    public string GetName()
    {
        return StringTable.Lookup(678443202);
    }

    public string GetPath()
    {
        return StringTable.Lookup(678443222);
    }

    public string GetKey()
    {
        return StringTable.Lookup(678443064);
    }

    public IList<IndexedTextMap> Columns()
    {
        // Each column pairs a label with a code-to-text map. Some maps are shared tables and
        // others are built inline. In the inline maps several codes share the same text, such as
        // codes 1 and 3 in the fourth column. The string.Format entries combine two looked-up
        // texts through one template, and the same composite appears for codes 2, 8 and 13 of the
        // eighth column. Single-entry maps use code 0 as their only key.
        return new List<IndexedTextMap>
        {
            new IndexedTextMap(StringTable.Lookup(678437906), ValueNameTables.LabelsSmall),
            new IndexedTextMap(StringTable.Lookup(678443718), new Dictionary<int, string> { { 0, StringTable.Lookup(678437367) } }),
            new IndexedTextMap(StringTable.Lookup(678443562), ValueNameTables.LabelsMedium),
            new IndexedTextMap(StringTable.Lookup(678443646), new Dictionary<int, string>
            {
                {1, StringTable.Lookup(678437269)},
                {2, string.Format(StringTable.Lookup(678438610), StringTable.Lookup(678437563), StringTable.Lookup(678438478))},
                {3, StringTable.Lookup(678437269)}
            }),
            new IndexedTextMap(Labels.SecondaryText, LookupTables.ThirdTable),
            new IndexedTextMap(StringTable.Lookup(678443604), ValueNameTables.LabelsLarge),
            new IndexedTextMap(Labels.PrimaryText, LookupTables.FirstTable),
            new IndexedTextMap(StringTable.Lookup(678443101), new Dictionary<int, string>
            {
                {1, StringTable.Lookup(678437316)},
                {2, StringTable.Lookup(678437155)},
                {3, StringTable.Lookup(678437316)},
                {4, StringTable.Lookup(678437155)},
                {5, StringTable.Lookup(678437134)},
                {6, StringTable.Lookup(678437231)},
                {7, StringTable.Lookup(678437269)},
                {8, string.Format(StringTable.Lookup(678438610), StringTable.Lookup(678437563), StringTable.Lookup(678438478))},
                {9, StringTable.Lookup(678437269)},
                {10, StringTable.Lookup(678437134)},
                {11, StringTable.Lookup(678437231)},
                {12, StringTable.Lookup(678437269)},
                {13, string.Format(StringTable.Lookup(678438610), StringTable.Lookup(678437563), StringTable.Lookup(678438478))},
                {14, StringTable.Lookup(678437269)},
                {15, StringTable.Lookup(678437134)},
                {16, StringTable.Lookup(678437231)},
                {17, StringTable.Lookup(678437235)},
                {18, StringTable.Lookup(678437134)},
                {19, StringTable.Lookup(678437231)},
                {20, StringTable.Lookup(678437235)},
                {21, StringTable.Lookup(678437134)},
                {22, StringTable.Lookup(678437231)},
                {23, StringTable.Lookup(678437235)},
                {24, StringTable.Lookup(678437134)},
                {25, StringTable.Lookup(678437316)}
            }),
            new IndexedTextMap(StringTable.Lookup(678443172), new Dictionary<int, string> { { 0, StringTable.Lookup(678443799) } })
        };
    }

    public bool IsMatch(string extension)
    {
        // ToLower uses the current culture and throws NullReferenceException when extension is
        // null. The result is compared with three looked-up texts. The third is the same text
        // GetExtension returns, so GetExtension's value matches whenever that text is already
        // lowercase.
        var value = extension.ToLower();

        if (value == StringTable.Lookup(678444878) || 
            value == StringTable.Lookup(678444888) || 
            value == StringTable.Lookup(678443261))
        {
            return true;
        }
        return false;
    }

    public override string ToString()
    {
        return GetName();
    }
}
