/*
 * Rewrites an XML list of font entries. Convert reads every entry, sorts them by name and writes
 * back only those that pass a filter held in two name lists. An entry is kept when its name is in
 * includedNames or its family is in excludedNames. The lists live on the instance and are filled
 * by Load or by IncludeName and ExcludeName, and Write serializes them, so they must be filled
 * before Convert for anything to be kept.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

internal sealed class SortedEntryList : StreamConverter, IComparer<PackageRelationship>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> includedNames = new List<string>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> excludedNames = new List<string>();

    public SortedEntryList()
    {
    }

    /// <summary>
    /// Lets Convert pass this object to List.Sort. Entries are ordered only by name through
    /// CultureComparers.Default; family, pitch and the TrueType flag play no part, and List.Sort is
    /// unstable, so entries with equal names may come out in either order.
    /// </summary>
    int IComparer<PackageRelationship>.Compare(PackageRelationship d, PackageRelationship e)
    {
        return CultureComparers.Default.Compare(d.GetName(), e.GetName());
    }

    protected override void Load(XmlReaderWrapper d)
    {
        while (d.ReadUntilElement(StringTable2.Lookup(-2076720099)))
        {
            if (d.GetLocalName() == StringTable2.Lookup(-2076595939))
            {
                this.IncludeName(d.GetAttribute(StringTable2.Lookup(-2076595911), null));
            }
            else if (d.GetLocalName() == StringTable2.Lookup(-2076595926))
            {
                ExcludeName(d.GetAttribute(StringTable2.Lookup(-2076778934), null));
            }
        }
    }

    internal override MemoryStream Convert(Stream d)
    {
        IndentedXmlWriter e;
        XmlReaderWrapper y = new XmlReaderWrapper(d);
        List<PackageRelationship> by = new List<PackageRelationship>();
        // Every child of the root must be an entry element; any other element throws
        // InvalidOperationException naming it, which aborts the whole conversion.
        while (y.ReadUntilElement(StringTable2.Lookup(-2076934686)))
        {
            if (y.GetLocalName() == StringTable2.Lookup(-2076934731))
            {
                ReadEntry(y, by);
            }
            else
            {
                throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076595896), y.GetLocalName()));
            }
        }

        by.Sort(this);
        // Sorting runs before filtering, so the output keeps the sorted order of the entries that
        // survive.
        MemoryStream bye = new MemoryStream();
        e = new IndentedXmlWriter(bye, false);
        e.WriteStartDocument(StringTable2.Lookup(-2076934686));
        e.WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076934971));
        foreach (PackageRelationship x in by)
        {
            // List.Contains uses ordinal, case-sensitive string equality, so a name differing only
            // in case is dropped.
            if (includedNames.Contains(x.GetName()) || excludedNames.Contains(x.GetFamily()))
            {
                e.WriteStartElement(StringTable2.Lookup(-2076934731));
                e.WriteAttribute(StringTable2.Lookup(-2076897764), x.GetName());
                e.WriteAttribute(StringTable2.Lookup(-2076934694), x.GetFamily());
                e.WriteAttribute(StringTable2.Lookup(-2076934697), x.GetPitch());
                e.WriteAttribute(StringTable2.Lookup(-2076934718), x.IsTrueType() ? StringTable2.Lookup(-2076934671) : StringTable2.Lookup(-2076595864));
                e.WriteFullEndElementNamed(StringTable2.Lookup(-2076934731));
            }
        }

        e.EndDocument();
        return bye;
    }


    internal override void Write(IndentedXmlWriter d)
    {
        d.WriteStartElement(StringTable2.Lookup(-2076720099));
        d.WriteAttribute(StringTable2.Lookup(-2076590462), StringTable2.Lookup(-2076593053));
        foreach (string x in includedNames)
        {
            d.WriteStartElement(StringTable2.Lookup(-2076595815));
            d.WriteAttribute(StringTable2.Lookup(-2076595911), x);
            d.WriteFullEndElementNamed(StringTable2.Lookup(-2076595815));
        }

        foreach (string y in excludedNames)
        {
            d.WriteStartElement(StringTable2.Lookup(-2076595777));
            d.WriteAttribute(StringTable2.Lookup(-2076778934), y);
            d.WriteFullEndElementNamed(StringTable2.Lookup(-2076595777));
        }

        d.WriteFullEndElementNamed(StringTable2.Lookup(-2076720099));
    }


    internal void IncludeName(string d)
    {
        includedNames.Add(d);
    }


    /// <summary>
    /// Unlike IncludeName, which appends duplicates, this skips a name already present, so Write
    /// emits each exclude entry once.
    /// </summary>
    internal void ExcludeName(string d)
    {
        if (!excludedNames.Contains(d))
        {
            excludedNames.Add(d);
        }
    }

    private static void ReadEntry(XmlReaderWrapper d, List<PackageRelationship> e)
    {
        string fontName = string.Empty;
        string fontFamily = string.Empty;
        string pitch = string.Empty;
        bool isTrueType = false;

        // Attributes that are absent keep their defaults of empty strings and false, and unknown
        // attributes are ignored; isTrueType is true only on an exact match with one looked-up
        // string.
        while (d.HasAttributes())
        {
            string text = d.GetLocalName();
            if (text == StringTable2.Lookup(-2076897764))
            {
                fontName = d.GetValue();
            }
            else if (text == StringTable2.Lookup(-2076934694))
            {
                fontFamily = d.GetValue();
            }
            else if (text == StringTable2.Lookup(-2076934697))
            {
                pitch = d.GetValue();
            }
            else if (text == StringTable2.Lookup(-2076934718))
            {
                isTrueType = d.GetValue() == StringTable2.Lookup(-2076934671);
            }
        }
        e.Add(new PackageRelationship(fontName, fontFamily, pitch, isTrueType));
    }
}
