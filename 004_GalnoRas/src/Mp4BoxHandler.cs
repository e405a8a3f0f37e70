using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Edits MP4 boxes in place in the active stream. Each box starts with a 4-byte size and a 4-byte
/// type. A size of 1 means a 64-bit size follows the type (HasExtendedSize).
/// </summary>
internal abstract class Mp4BoxHandler<TBox> : ByteOrderedReader
    where TBox : class, IBoxHeader
{
    private static readonly Encoding TextEncoding = new UTF8Encoding(false);

    protected abstract List<string> GetCompatibleBrands();

    protected abstract TBox CreateBox(long position, long size, string type, bool hasExtendedSize);

    internal abstract Stack<TBox> FindBoxes(string[] tags);

    internal abstract List<TBox> FindBoxesInRange(string type, long offset, long size);

    internal abstract TBox CreateEmptyBox();

    /// <summary>
    /// True if the ftyp box lists one of the compatible brands. Otherwise it is true only when a
    /// moov box is found.
    /// </summary>
    public bool HasCompatibleBrand()
    {
        this.ActiveStream().Seek(0, SeekOrigin.Begin);

        Stack<TBox> newChildContainerStack = this.FindBoxes(new string[] { "ftyp" });

        if (newChildContainerStack.Count > 0)
        {
            TBox ftypContainer = newChildContainerStack.Pop();

            // Seek after header
            this.ActiveStream().Seek(GetPayloadOffset(ftypContainer) + 8, SeekOrigin.Begin);
            // The +8 above skips the major brand and minor version, so only the compatible-brand
            // list is compared, 4 bytes at a time.
            long ftypEndPosition = ftypContainer.Offset + ftypContainer.LongSize;

            while (this.ActiveStream().Position < ftypEndPosition)
            {
                string id = this.GetConverter().ReadString(this.ActiveStream(), 4);
                if (this.GetCompatibleBrands().Contains(id))
                {
                    return true;
                }
            }
        }

        // See what we know about this file from any moov box we can find
        newChildContainerStack = FindBoxes(new string[] { "moov" });
        return newChildContainerStack.Count > 0;
    }

    /// <summary>
    /// The stack holds the target box on top with its containing boxes below it. It must not be
    /// empty, so root-level insertion is rejected.
    /// </summary>
    internal void InsertBox(string type, byte[] data, Stack<TBox> childContainerStack, BoxInsertPosition position)
    {
        if (childContainerStack == null || childContainerStack.Count == 0)
        {
            throw new NotSupportedException("Inserting root level boxes is not supported");
        }

        this.ValidateBoxType(type);

        // The box that we will insert new boxes after
        TBox thisBox = childContainerStack.Peek();
        // For a box at offset 100 with size 40 and no extended size, FirstChild inserts at 108.
        // Any other position inserts at 140, right after the box.
        long insertionPoint = position == BoxInsertPosition.FirstChild ? GetPayloadOffset(thisBox) : thisBox.Offset + thisBox.LongSize;

        // What is the size of the new box going to be?
        uint newBoxSize = (uint)data.Length + 4 + 4;

        // Size is the payload plus the 8-byte header: 12 data bytes make a 20-byte box. The 32-bit
        // size field is always used.
        this.GetConverter().InsertSpace(this.ActiveStream(), insertionPoint, insertionPoint + newBoxSize);

        // Update stream ready to write new box data
        this.ActiveStream().Position = insertionPoint;

        // Write box length
        this.GetConverter().Write(this.ActiveStream(), newBoxSize);

        // Write box type
        this.GetConverter().Write(this.ActiveStream(), type);

        // Write box data
        this.GetConverter().Write(this.ActiveStream(), data);

        // Each box left on the stack, top first, has its size field raised by newBoxSize. The
        // stack is empty afterwards.
        this.UpdateParentSizes(childContainerStack, newBoxSize);
    }

    /// <summary>
    /// Writes a complete box at the stream's current position. No container sizes are changed.
    /// </summary>
    internal void WriteBox(Stream stream, string type, byte[] data)
    {
        this.ValidateBoxType(type);

        uint dataSize = (uint)data.Length + 4 + 4;

        this.GetConverter().Write(stream, dataSize);
        this.GetConverter().Write(stream, type);
        this.GetConverter().Write(stream, data);
    }

    /// <summary>
    /// Removes the top box's bytes and shrinks each remaining box on the stack by its size. A null
    /// or empty stack does nothing.
    /// </summary>
    internal void DeleteBox(Stack<TBox> childContainerStack)
    {
        if (childContainerStack != null && childContainerStack.Count > 0)
        {
            // The box that we will delete
            TBox thisBox = childContainerStack.Pop();

            this.GetConverter().RemoveBytes(this.ActiveStream(), thisBox.Offset, thisBox.LongSize);

            this.UpdateParentSizes(childContainerStack, -thisBox.LongSize);
        }
    }

    /// <summary>
    /// Convert a region of the file into a "free" block which is ignored by video/audio players
    /// (Typically used to make a video file smaller without actually changing its overall size)
    /// Does not work if start of selection is in last box and selection does not extend to very end of file
    /// </summary>
    /// <param name="box"></param>
    internal void MoveBoxToEnd(TBox box)
    {
        // Only can do this if not last box in file (not have sufficient data to update all the parent boxes otherwise)
        if (box.Offset + box.LongSize < this.ActiveStream().Length)
        {
            // Read the source data
            this.ActiveStream().Seek(box.Offset, SeekOrigin.Begin);
            // The bytes are read before the type is overwritten, so the appended copy keeps its
            // original type. The region left behind keeps its size, so later offsets stay valid.
            byte[] data = this.GetConverter().ReadBytes(this.ActiveStream(), (int)box.LongSize);

            // Rewrite the box type
            this.ActiveStream().Seek(box.Offset + 4, SeekOrigin.Begin);
            this.GetConverter().Write(this.ActiveStream(), "free");

            // Goto end of current file
            this.ActiveStream().Seek(0, SeekOrigin.End);

            // Write the original data back out
            this.ActiveStream().Write(data, 0, data.Length);
        }
    }

    /// <summary>
    /// Get offset to first byte in container after header
    /// </summary>
    /// <param name="box"></param>
    /// <returns></returns>
    internal static long GetPayloadOffset(IBoxHeader box)
    {
        // A box at offset 100 with an extended size has its payload at 116; without one, at 108.
        return box.Offset + GetHeaderSize(box);
    }

    /// <summary>
    /// Return the length of the container box excluding the header
    /// </summary>
    /// <param name="box"></param>
    /// <returns></returns>
    internal static long GetPayloadSize(IBoxHeader box)
    {
        return box.LongSize - GetHeaderSize(box);
    }

    /// <summary>
    /// Return the size of the header
    /// </summary>
    /// <param name="box"></param>
    /// <returns></returns>
    internal static int GetHeaderSize(IBoxHeader box)
    {
        // The header is 16 bytes with an extended size and 8 bytes otherwise.
        return (box.HasExtendedSize ? 8 : 0) + 8;
    }

    private void UpdateParentSizes(Stack<TBox> childContainerStack, long difference)
    {
        // Process none top level boxes
        while (childContainerStack.Count > 0)
        {
            TBox containerBox = childContainerStack.Pop();

            this.UpdateBoxSize(containerBox, ref difference);
        }
    }

    private void UpdateBoxSize(TBox containerBox, ref long difference)
    {
        // Add the additional bytes (either -ve or +ve) to the box being processed
        long newSize = containerBox.LongSize + difference;

        // The 64-bit field after the type takes the new size. The 32-bit field stays 1.
        if (containerBox.HasExtendedSize)
        {
            // Extended Size
            this.ActiveStream().Position = containerBox.Offset + 4 + 4;
            this.GetConverter().Write(this.ActiveStream(), newSize);
            return; // No further processing required
        }

        // The size no longer fits in 32 bits, so the box switches to the extended form. It writes
        // 1 as the size and inserts a 64-bit size after the type, which makes the box 8 bytes
        // longer.
        if (newSize > 0xFFFFFFFF)
        {
            // Update length indicator to 1
            this.ActiveStream().Position = containerBox.Offset;
            this.GetConverter().Write(this.ActiveStream(), (uint)1);

            // Update difference to include extra 8 bytes for extended size field.
            this.GetConverter().InsertBytes(this.ActiveStream(), this.ActiveStream().Position + 4, this.GetConverter().GetBytes(newSize + 8));

            // difference is passed by ref, so the 8 inserted bytes also reach every outer box
            // processed after this one.
            difference += 8;
            return;
        }

        // Update 32 bit size field
        this.ActiveStream().Position = containerBox.Offset;
        this.GetConverter().Write(this.ActiveStream(), (uint)newSize);
    }

    private void ValidateBoxType(string newBoxType)
    {
        // Box types must be exactly four characters long.
        if (newBoxType.Length != 4)
        {
            throw new InvalidOperationException("Invalid box type length");
        }
    }
}
