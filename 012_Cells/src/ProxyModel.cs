/*
 * A picture-kind cell object whose state lives mostly in the property store returned by
 * GetDrawingContext().agae(), under numeric keys. Key 16644 holds a one-based index into the
 * owner's ywr() list, which GetItem and GetBlob resolve. Key 262 holds flags, and key 49413 holds
 * a string. SetBlob swaps the referenced entry. SetText3 and WriteName store the string and
 * overwrite the flags with 14. ReadText and ReadName return that string only while flag bit 2 or
 * bit 8 is set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
internal sealed class ProxyModel : CellData {
    internal int index = -1;

    internal string pageTitle;

    internal string pageKey;

    internal string pageSummary;

    internal string pageAuthor;

    internal string pageTag;

    internal string pageSource;

    internal string pageNote;

    internal string pageStatus;

    internal string pageLabel;

    internal AnnotationField selection;

    internal ye extras;

    internal string nameText;

    internal ProxyModel(ShapeCollection2 a)
        : base(a, ShapeKind4.Picture, a)
    {
    }

    internal AnnotationField GetSelection()
    {
        return selection;
    }

    internal int ReadSlot()
    {
        return GetDrawingContext().agae().GetInt(16645, 0);
    }

    internal void WriteSlot(int a)
    {
        GetDrawingContext().agae().Set(16645, AccessMode.Integer, a);
    }

    /// <summary>
    /// The stored index is one-based, and a missing key reads as 0, meaning no item. For example, a
    /// stored 3 yields ywr()[2]. An index past the end of the list also yields null.
    /// </summary>
    internal CellFormat GetItem()
    {
        int num = ReadIndex();
        if (num < 1)
        {
            return null;
        }
        if (num - 1 >= GetOwner().GetStoreContext().ywr().Count)
        {
            return null;
        }
        return GetOwner().GetStoreContext().ywr()[num - 1];
    }

    public byte[] GetBlob()
    {
        CellFormat item = GetItem();
        if (item == null)
        {
            return null;
        }
        return item.tvr();
    }

    /// <summary>
    /// Unless the stored index is -1, it is first set to 0 and the old value is passed to
    /// RemoveRowOrCol. A non-null array is then added through bqtn, and the returned position plus
    /// one is stored. When the array is null, the index stays 0, so GetItem returns null.
    /// </summary>
    public void SetBlob(byte[] a)
    {
        if (ReadIndex() != -1)
        {
            int num = ReadIndex();
            WriteIndex(0);
            GetOwner().RemoveRowOrCol(num);
        }
        if (a != null)
        {
            WriteIndex(GetOwner().GetStoreContext().ywr().bqtn(a, null) + 1);
        }
    }

    /// <summary>
    /// Creates the extras object lazily on first request, then returns the same instance
    /// afterwards.
    /// </summary>
    public ye GetOrCreateExtras()
    {
        if (extras == null)
        {
            extras = new ye();
        }
        return extras;
    }

    internal int ReadIndex()
    {
        return GetDrawingContext().agae().GetInt(16644, 0);
    }

    internal void WriteIndex(int a)
    {
        GetDrawingContext().agae().Set(16644, AccessMode.Integer, a);
    }

    internal int ReadFlags()
    {
        return GetDrawingContext().agae().GetInt(262, 0);
    }

    internal void WriteFlags(int a)
    {
        GetDrawingContext().agae().Set(262, AccessMode.Integer, a);
    }

    /// <summary>
    /// Tests bit 8 of the flags.
    /// </summary>
    internal bool IsMarked()
    {
        return (ReadFlags() & 8) != 0;
    }

    /// <summary>
    /// Mask 0xA tests bits 2 and 8. A string stored under 49413 is still hidden while both bits are
    /// clear.
    /// </summary>
    public string ReadText()
    {
        if ((ReadFlags() & 0xA) == 0)
        {
            return null;
        }
        return GetDrawingContext().agae().GetString(49413);
    }

    /// <summary>
    /// Assigning 14 (0xE) replaces all existing flags and sets bits 2, 4 and 8, so ReadText then
    /// returns the string. If an index key exists, bqtn receives the zero-based position and -1,
    /// and the key is removed, so GetItem then returns null.
    /// </summary>
    public void SetText3(string a)
    {
        GetDrawingContext().agae().Set(49413, AccessMode.String, a);
        WriteFlags(14);
        if (GetDrawingContext().agae()[16644] != null)
        {
            GetOwner().GetStoreContext().ywr().bqtn(ReadIndex() - 1, -1);
            GetDrawingContext().agae().Remove(16644);
        }
    }

    internal string ReadName()
    {
        if ((ReadFlags() & 0xA) == 0)
        {
            return null;
        }
        return GetDrawingContext().agae().GetString(49413);
    }

    /// <summary>
    /// Same as SetText3, except that the index key and the ywr() list are left untouched.
    /// </summary>
    internal void WriteName(string a)
    {
        GetDrawingContext().agae().Set(49413, AccessMode.String, a);
        WriteFlags(14);
    }
}
