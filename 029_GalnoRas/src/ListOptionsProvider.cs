/*
 * Supplies the display name, name, path and key of an entry from the string table, plus a fixed
 * list of option-to-text maps. GetOptions pairs option names with lookup tables or with small
 * inline dictionaries keyed by integer. IsMatch accepts three keywords without regard to case, and
 * ToString shows the name.
 */
using System.Collections.Generic;
using System.Globalization;

internal sealed class ListOptionsProvider : IEntry
{
    public ListOptionsProvider()
    {
    }

    public string GetDisplayName()
    {
        return StringTable.Lookup(678443877);
    }

    public string GetName()
    {
        return StringTable.Lookup(678443894);
    }

    public string GetPath()
    {
        return StringTable.Lookup(678443846);
    }

    public string GetKey()
    {
        return StringTable.Lookup(678443688);
    }

    public IList<IndexedTextMap> GetOptions()
    {
        // A fresh list is built on every call, so changes made to the returned list do not carry
        // over to later calls. Some entries use several integer keys; in the color-matrix map, key
        // 2 joins two text values with a space.
        return new List<IndexedTextMap>
        {
            new IndexedTextMap("blur", ValueNameTables.LabelsSmall),
            new IndexedTextMap("brightness", new Dictionary<int, string>
            {
                {
                    0,
                    "beforeAmountMakeMultiplier"
                }
            }),
            new IndexedTextMap("contrast", ValueNameTables.LabelsMedium),
            new IndexedTextMap("color-matrix", new Dictionary<int, string>
            {
                {
                    1,
                    "beforeAmountMakeDegrees"
                },
                {
                    2,
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", "beforeAmountMakeMultiplier", "beforeAmountMakeDegrees")
                },
                {
                    3,
                    "beforeAmountMakeDegrees"
                }
            }),
            new IndexedTextMap(Labels.SecondaryText, LookupTables.SecondTable),
            new IndexedTextMap("blur-map", ValueNameTables.LabelsLarge),
            new IndexedTextMap(Labels.PrimaryText, LookupTables.FirstTable),
            new IndexedTextMap("offset", ValueNameTables.LabelsExtended),
            new IndexedTextMap("saturate", new Dictionary<int, string>
            {
                {
                    0,
                    "beforeAmountMakeMultiplier"
                }
            })
        };
    }

    public bool IsMatch(string value)
    {
        // ToLower uses the current culture, and a null value throws here before any comparison.
        // For example 'None' and 'INHERIT' match while 'auto' does not.
        string text = value.ToLower();
        return text == "none" || text == "inherit" || text == "initial";
    }

    public override string ToString()
    {
        return GetName();
    }
}
