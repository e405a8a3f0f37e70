/*
 * Tracks subdocuments as two parallel sequences, a ChunkHeaderTable of positions and a list of
 * file names, where entry i of one pairs with entry i of the other. The reading constructor fills
 * only the headers, and Load then derives the names from them. Save pushes the names back into the
 * headers, writes the table and records its offset and length in the file information block.
 */
using System.Collections.Specialized;
using System.IO;

/// <summary>
/// Manages subdocuments.
/// </summary>
internal sealed class ReferenceStringTable
{
    private readonly StringCollection mSubdocumentFileNameCollection = new StringCollection();
    private readonly ChunkHeaderTable mHeaderTable = new ChunkHeaderTable();

    internal ReferenceStringTable()
    {
    }

    /// <summary>
    /// Reads subdocument locations from the table stream.
    /// </summary>
    /// <param name="helper">The source of the file information block.</param>
    /// <param name="tableStream">The input document file open for reading.</param>
    internal ReferenceStringTable(CompatHelper helper, BinaryReader tableStream)
    {
        // No subdocument table is read when the document text is empty or its recorded table
        // length is zero.
        if (helper.IsTextEmpty())
            return;

        if (helper.Fib.FibRgFcLcb.LcbPlcfSubdocs == 0)
            return;

        mHeaderTable.Read(tableStream, helper.Fib.FibRgFcLcb);
    }

    internal void Load(FEToUnicodeConverter converter, string contentDir)
    {
        for (int linkIndex = 0; linkIndex < mHeaderTable.Count(); linkIndex++)
        {
             ChunkHeader header = mHeaderTable.GetItem(linkIndex);
             // Each header's value is decoded by converter, and the resulting file name is placed
             // into contentDir via ReplaceFileName.
             mSubdocumentFileNameCollection.Add(UriPathHelper.ReplaceFileName(contentDir, converter.GetString(header.GetValue())));
        }
    }

    internal void Save(CompatHelper helper, FEToUnicodeConverter converter, BinaryWriter tableStream)
    {
        // Nothing is written when no names are held, which leaves the offset and length fields
        // unchanged.
        if (mSubdocumentFileNameCollection.Count == 0)
            return;

        for (int linkIndex = 0; linkIndex < mHeaderTable.Count(); linkIndex++)
        {
            // Header i receives the converter's entry for name i, so there must be at least as
            // many names as headers.
            mHeaderTable.GetItem(linkIndex).SetValue(converter.AddString(5, mSubdocumentFileNameCollection[linkIndex]));
        }

        // Offset and length bracket the write: starting at 4096 and ending at 4120 records offset
        // 4096 and length 24.
        helper.Fib.FibRgFcLcb.FcPlcfSubdocs = (int)tableStream.BaseStream.Position;
        mHeaderTable.Write(tableStream);
        helper.Fib.FibRgFcLcb.LcbPlcfSubdocs = (int)(tableStream.BaseStream.Position - helper.Fib.FibRgFcLcb.FcPlcfSubdocs);
    }

    /// <summary>
    /// Insert a record about this subdocument into a table.
    /// </summary>
    /// <param name="position">Position of the subdocument.</param>
    /// <param name="subDocument">The subdocument to record.</param>
    internal void AddSubDocument(int position, ZenbeMex.SubDocument subDocument)
    {
        mHeaderTable.Insert(position, new ChunkHeader());
        mSubdocumentFileNameCollection.Add(subDocument.GetSourceFullName());
    }

    internal void Merge(ReferenceStringTable source, int offset)
    {
        if (source.GetCount() == 0)
            return;

        for (int linkIndex = 0; linkIndex < source.GetCount(); linkIndex++)
        {
            int position = source.GetOffsetTable().GetPosition(linkIndex);
            // Positions from source are shifted by offset, so a subdocument at 10 merged with
            // offset 100 lands at 110.
            mHeaderTable.Insert(position + offset, new ChunkHeader());
            mSubdocumentFileNameCollection.Add(source.GetString(linkIndex));
        }
    }

    internal void RemoveAt(int index)
    {
        if (mSubdocumentFileNameCollection.Count == 0)
            return;

        mHeaderTable.RemoveAt(index);
    }

    internal string GetString(int index)
    {
        // An index at or beyond the count yields null instead of throwing.
        if (index < GetCount())
            return mSubdocumentFileNameCollection[index];
        return null;
    }

    internal ChunkHeaderTable GetOffsetTable()
    {
        return mHeaderTable;
    }

    internal int GetCount()
    {
        return mSubdocumentFileNameCollection.Count;
    }
}
