using System;
using System.IO;

/// <summary>
/// Class SelectiveCopier.
/// Copies only the selected entries of a source block.
/// </summary>
internal sealed class SelectiveCopier : LzwCodec
{
    /// <summary>
    /// The selection
    /// </summary>
    private TrackedDocument selection;

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectiveCopier"/> class.
    /// </summary>
    /// <param name="pathResource">The source codec.</param>
    internal SelectiveCopier(LzwCodec pathResource)
        : base(pathResource.GetSource(), 0u, 0u, 0u)
    {
    }

    /// <summary>
    /// Sets the selection.
    /// </summary>
    /// <param name="rect">The selection.</param>
    internal void SetSelection(TrackedDocument rect)
    {
        // A selection must be set before ContainsIndex, FindEntry or ReadData is called, since all
        // three dereference it.
        this.selection = rect;
    }

    /// <summary>
    /// Determines whether the specified index is selected and present in the source.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns><c>true</c> if the specified id is contained; otherwise, <c>false</c>.</returns>
    public override bool ContainsIndex(int id)
    {
        // An id counts only if it is both selected and present in the source.
        return this.selection.GetPendingChanges().atrn(id) && this.GetSource().ajdq().arqk().ContainsIndex(id);
    }

    /// <summary>
    /// Finds the entry with the specified id.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns>The entry, or <c>null</c> if the id is not selected.</returns>
    public override Canvas FindEntry(uint id)
    {
        // Unselected ids return null without querying the source.
        return (this.selection.GetPendingChanges().atrn((int)id)) ? this.GetSource().ajdq().arqk().FindEntry(id) : null;
    }

    /// <summary>
    /// Retrieves the resource data
    /// </summary>
    /// <param name="dataCompressed">The data compressed.</param>
    /// <param name="resourceId">The resource id.</param>
    /// <param name="realDataLength">Length of the real data.</param>
    internal override void ReadData(out byte[] dataCompressed, out uint resourceId, out uint realDataLength)
    {
        using (BigEndianReader2 br = new BigEndianReader2(this.GetSource().jzj()))
        {
            resourceId = 0;
            // First pass totals the byte sizes of the selected entries. Entry i spans offsets i to
            // i+1 in the offset table.
            foreach (int i in this.selection.GetPendingChanges().Keys)
            {
                uint start = this.GetHeader().arqj().kxo()[i];           // start of this entry
                uint end = this.GetHeader().arqj().kxo()[i + 1];         // end of this entry
                resourceId += (uint)Math.Abs((int)(end - start));
            }

            using (MemoryStream ms = new MemoryStream())
            {
                using (BigEndianWriter sw = new BigEndianWriter(ms, true))
                {
                    // The buffer starts at 256 bytes, grows only when an entry is larger, and is
                    // reused across entries.
                    byte[] buffer = new byte[256];
                    for (int i = 0; i < this.GetHeader().arqj().kxo().Count; i++)
                    {
                        if (this.selection.GetPendingChanges().atrn(i))
                        {
                            uint start = this.GetHeader().arqj().kxo()[i];           // start of this entry
                            uint dumpDataLenByEnd = this.GetHeader().arqj().kxo()[i + 1]; // end of this entry

                            // Entry offsets are relative to the block's data offset, so each read
                            // position adds that base.
                            br.SetPosition((long)(this.GetHeader().arqk().GetOffset() + start));
                            int count = Math.Abs((int)(dumpDataLenByEnd - start));
                            if (buffer.Length < count)
                            {
                                buffer = new byte[count];
                            }

                            br.ReadBytesInto(count, buffer, 0);
                            sw.yhe(buffer, count);
                        }
                    }
                    // Selected entries have been written in index order. PadAndFinish then sets
                    // all three out values from the buffered data.
                    this.PadAndFinish(sw, ms, out dataCompressed, out resourceId, out realDataLength);
                }
            }
        }
    }
}
