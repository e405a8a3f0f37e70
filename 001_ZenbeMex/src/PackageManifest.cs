/*
 * Builds a manifest record from a JsonReader by reading key strings one at a time and dispatching
 * each recognised key to a private setter, so Parse is the only way the fields get filled. Parts
 * are read as a sequence of pgg items, the extension through icu.bxzr, and the main part through
 * StyleLink.ReadFrom after rewinding the reader. Parsing stops when the keys run out or at the
 * first unrecognised key, which is rewound so the caller can read it. Any field whose key never
 * appears stays null or default.
 */
using System.Collections.Generic;

internal sealed class PackageManifest
{
    private List<pgg> _parts;
    private StyleLink _mainPart;
    private string _id;
    private string _category;
    private string _revision;
    private string _description;
    private string _caption;
    private string _label;
    private icu _extension;

    public PackageManifest()
    {
    }

    /// <summary>
    /// Loops until ReadString returns null. When a key repeats, the later value replaces the
    /// earlier one, and a repeated parts key starts a fresh list.
    /// </summary>
    internal static PackageManifest Parse(JsonReader reader)
    {
        PackageManifest manifest = new PackageManifest();
        for (string key = reader.ReadString(); key != null; key = reader.ReadString())
        {
            if (key == StringTable2.Lookup(-2076937128))
            {
                // The list is created before reading, so a parts key with no items leaves an empty
                // list rather than null.
                manifest.SetParts(new List<pgg>());
                // Reads pgg items until one reports dixn() as true; that item ends the sequence
                // and is not added to the list.
                for (pgg part = pgg.dixn(reader); !part.dixn(); part = pgg.dixn(reader))
                {
                    manifest.Parts().Add(part);
                }
                continue;
            }
            if (key == StringTable2.Lookup(-2076903949))
            {
                manifest.SetId(reader.ReadStringField());
                continue;
            }
            if (key == StringTable2.Lookup(-2076739220))
            {
                manifest.SetCategory(reader.ReadStringField());
                continue;
            }
            if (key == StringTable2.Lookup(-2076739180))
            {
                manifest.SetRevision(reader.ReadStringField());
                continue;
            }
            if (key == StringTable2.Lookup(-2076739199))
            {
                manifest.SetDescription(reader.ReadStringField());
                continue;
            }
            if (key == StringTable2.Lookup(-2076739145))
            {
                manifest.SetCaption(reader.ReadStringField());
                continue;
            }
            if (key == StringTable2.Lookup(-2076907344))
            {
                manifest.SetLabel(reader.ReadStringField());
                continue;
            }
            if (key == StringTable2.Lookup(-2076739176))
            {
                manifest.SetExtension(icu.bxzr(reader));
                continue;
            }
            if (key == StringTable2.Lookup(-2076749395))
            {
                // Rewinds before StyleLink.ReadFrom, so that reader sees this key again instead of
                // starting after it.
                reader.Rewind();
                manifest.SetMainPart(StyleLink.ReadFrom(reader));
                continue;
            }
            // An unknown key ends parsing: it is rewound so the caller's reader is left at that
            // key, and the fields read so far are returned.
            reader.Rewind();
            return manifest;
        }
        return manifest;
    }

    /// <summary>
    /// Returns default(DecodedValue) when no main part key was read; otherwise returns the main
    /// part's GetOutlineLevel result.
    /// </summary>
    internal DecodedValue MainPartType()
    {
        if (MainPart() == null)
        {
            return default(DecodedValue);
        }
        return MainPart().GetOutlineLevel();
    }

    /// <summary>
    /// Null when the input had no parts key.
    /// </summary>
    internal List<pgg> Parts()
    {
        return _parts;
    }

    private void SetParts(List<pgg> parts)
    {
        _parts = parts;
    }

    internal StyleLink MainPart()
    {
        return _mainPart;
    }

    private void SetMainPart(StyleLink mainPart)
    {
        _mainPart = mainPart;
    }

    internal string Id()
    {
        return _id;
    }

    private void SetId(string id)
    {
        _id = id;
    }

    internal string Category()
    {
        return _category;
    }

    private void SetCategory(string category)
    {
        _category = category;
    }

    internal string Revision()
    {
        return _revision;
    }

    private void SetRevision(string revision)
    {
        _revision = revision;
    }

    internal string Description()
    {
        return _description;
    }

    private void SetDescription(string description)
    {
        _description = description;
    }

    internal string Caption()
    {
        return _caption;
    }

    private void SetCaption(string caption)
    {
        _caption = caption;
    }

    internal string Label()
    {
        return _label;
    }

    private void SetLabel(string label)
    {
        _label = label;
    }

    internal icu Extension()
    {
        return _extension;
    }

    private void SetExtension(icu extension)
    {
        _extension = extension;
    }
}
