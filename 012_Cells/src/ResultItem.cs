/*
 * Ties an entry to its owning CellValue3 and records keys, a creation time, a note and the name of
 * a selected format in the owner's workbook format collection. The format is kept by name and
 * looked up again on each read.
 */
using System;
using System.Collections;
internal sealed class ResultItem
{
    [TrackedAttribute]
    internal CellValue3 Owner;
    internal string Key;
    internal string SecondaryKey;
    internal DateTime CreatedAt;
    internal string SelectedName;
    internal string Note;
    internal ResultItem(CellValue3 a)
    {
        Owner = a;
    }

    /// <summary>
    /// Builds Key from a new GUID placed between two pooled strings and stamps the current UTC
    /// time.
    /// </summary>
    internal ResultItem(CellValue3 a, string b)
    {
        Owner = a;
        Guid id = Guid.NewGuid();
        Key = StringPool.Lookup(-187699798) + id.ToString() + StringPool.Lookup(-187720493);
        CreatedAt = DateTime.UtcNow;
        SelectedName = b;
    }

    public int StartIndex()
    {
        return Owner.Shape.Width();
    }

    public int EndIndex()
    {
        return Owner.Shape.Height();
    }

    public string Note2()
    {
        return Note;
    }

    public void SetNote(string a)
    {
        Note = a;
    }

    /// <summary>
    /// Returns a copy of the format named SelectedName, or the collection's default itself when no
    /// format has that name.
    /// </summary>
    public CellFormat6 FindSelectedItem()
    {
        EntryCollection5 formats = Owner.Shape.Sheet.GetWorksheet().workbook.GetFormats();
        CellFormat6 format = formats.FindByName(SelectedName);
        if (format != null)
        {
            return CellFormat6.CreateCopy(format);
        }
        return formats.GetDefault();
    }

    /// <summary>
    /// Keeps SelectedName if the named format already matches. Otherwise it adopts the name of the
    /// first format that matches a, and only when none matches does it insert a and take its name.
    /// </summary>
    public void SelectItem(CellFormat6 a)
    {
        EntryCollection5 formats = Owner.Shape.Sheet.GetWorksheet().workbook.GetFormats();
        CellFormat6 current = formats.FindByName(SelectedName);
        if (current != null && current.IsSameAs(a))
        {
            return;
        }
        foreach (CellFormat6 item in formats)
        {
            if (!item.IsSameAs(a))
            {
                continue;
            }
            SelectedName = item.Name;
            return;
        }
        SelectedName = a.Name;
        formats.Insert(a);
    }

    public DateTime Timestamp()
    {
        return CreatedAt;
    }

    public void SetTimestamp(DateTime a)
    {
        CreatedAt = a;
    }

    internal void CopyFrom(ResultItem a, CopyContext b, System.Collections.Hashtable e)
    {
        CreatedAt = a.CreatedAt;
        // Keys are reused within one workbook. Otherwise they are looked up in e, where a missing
        // key gives null, and SecondaryKey keeps its current value when the source's SecondaryKey
        // is null.
        if (b.IsSameWorkbook())
        {
            Key = a.Key;
            SecondaryKey = a.SecondaryKey;
        }
        else
        {
            Key = (string)e[a.Key];
            if (a.SecondaryKey != null)
            {
                SecondaryKey = (string)e[a.SecondaryKey];
            }
        }
        Workbook3 source = b.Source.GetWorkbook();
        Workbook3 target = b.Target.GetWorkbook();
        CellFormat6 format = source.GetFormats().FindByName(a.SelectedName);
        // The format is matched by code in the target and added there when absent. It is replaced
        // by the target's default when the source name is not found.
        if (format != null)
        {
            CellFormat6 match = target.GetFormats().FindByCode(format.GetCode());
            if (match != null)
            {
                SelectedName = match.Name;
            }
            else
            {
                int index = target.GetFormats().Add(format.GetCode(), format.GetOptions(), format.GetFlags());
                SelectedName = target.GetFormats()[index].Name;
            }
        }
        else
        {
            CellFormat6 fallback = target.GetFormats().GetDefault();
            SelectedName = fallback.Name;
        }
        Note = a.Note;
    }
}
