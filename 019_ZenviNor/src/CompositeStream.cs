/*
 * Presents an ordered list of pieces, each mapped onto a window of some StreamContainer, as one
 * stream. While only one piece exists, members forward to the base container. Once InsertStream
 * splits a piece, position, length, reads and writes are handled against the piece list and the
 * position field. FindPiece locates the piece covering an offset, and Read and Write walk from
 * there to the piece covering the end offset, seeking each source first. Containers taken with
 * ownership are disposed together in DisposeStream.
 */
#pragma warning disable CS1718, CS1720, CS0169, CS8601, CS8602, CS8604, CS8618, CS0162, CS0414, CS8321, CS8625, CS8632, CS1591, CS8622, CS8524, CS8509, CS8600, CS1570, CS1571
#pragma warning disable 1591
internal sealed partial class CompositeStream : ZenviNor.StreamContainer
{
    /// <summary>
    /// The composite read/write offset, used only with more than one piece; with one piece the base
    /// position is used directly.
    /// </summary>
    private int position = 0;

    /// <summary>
    /// Pieces are kept in offset order, each one starting where the previous one ends, so the last
    /// piece's end is the composite length.
    /// </summary>
    private System.Collections.Generic.List<CompositeStream.StreamPiece> pieces = new System.Collections.Generic.List<CompositeStream.StreamPiece>();

    /// <summary>
    /// Containers that DisposeStream disposes; containers not added here are left to their callers.
    /// </summary>
    private System.Collections.Generic.List<ZenviNor.StreamContainer> ownedContainers = new System.Collections.Generic.List<ZenviNor.StreamContainer>();
    /// <summary>
    /// Index of the piece FindPiece last returned, or -1, so the next search starts there; a failed
    /// search sets it to -1.
    /// </summary>
    private int lastPieceIndex = -1;
    /// <summary>
    /// Wraps the stream a second time in its own container for the initial piece; this class
    /// disposes that container only when disposeStream is true.
    /// </summary>
    public CompositeStream(System.IO.Stream stream, bool disposeStream)
    : base(stream, disposeStream)
    {
        ZenviNor.StreamContainer container = new ZenviNor.StreamContainer(stream, disposeStream);
        if (disposeStream)
        {
            ownedContainers.Add(container);
        }

        CompositeStream.StreamPiece piece = new CompositeStream.StreamPiece(0, (int)stream.Length, new CompositeStream.BackingRange(container, 0, (int)container.Length));
        pieces.Add(piece);
    }

    /// <summary>
    /// Builds the base over the container's underlying stream, so single-piece calls act on the
    /// same data the piece maps.
    /// </summary>
    public CompositeStream(ZenviNor.StreamContainer container, bool takeOwnership)
    : base(container.Stream)
    {
        if (takeOwnership)
        {
            ownedContainers.Add(container);
        }

        CompositeStream.StreamPiece piece = new CompositeStream.StreamPiece(0, (int)container.Length, new CompositeStream.BackingRange(container, 0, (int)container.Length));
        pieces.Add(piece);
    }

    /// <summary>
    /// Returns the sync root of the source that backs the current position, so the lock object can
    /// change as Position moves between pieces.
    /// </summary>
    public object GetSyncRoot()
    {
        VerifyNotDisposed();
        CompositeStream.StreamPiece piece = null;
        if (FindPiece((int)Position, out piece) == -1 || piece == null)
        {
            throw new ZenviNor.CadExceptions.FrameworkException(string.Format(ResourceStrings2.GetString(-923739190), (object)Position));
        }

        return piece.GetRange().GetSource().SyncRoot;
    }

    private int GetPieceCount()
    {
        return pieces.Count;
    }

    public override long Position
    {
        get
        {
            if (GetPieceCount() == 1)
            {
                return base.Position;
            }

            return position;
        }

        set
        {
            if (GetPieceCount() == 1)
            {
                base.Position = value;
                return;
            }

            // The cast keeps only an int, and there is no range check here, so the position can be
            // set past Length.
            position = (int)value;
        }
    }

    public override System.IO.Stream Stream
    {
        get
        {
            return base.Stream;
        }
    }

    public override long Length
    {
        get
        {
            if (GetPieceCount() == 1)
            {
                return base.Length;
            }

            // Because pieces are contiguous from 0, the last piece's end is the total length.
            return pieces[GetPieceCount() - 1].GetEnd();
        }

        set
        {
            if (GetPieceCount() == 1)
            {
                base.Length = value;
                return;
            }

            CompositeStream.StreamPiece last = pieces[pieces.Count - 1];
            int end = last.GetEnd();
            // Growing: the last piece, its source's length and its range end all grow by the same
            // amount. E.g. end 100 and value 120 give growth 20: the piece ends at 120, and the
            // source length and range end each rise by 20.
            if (end <= value)
            {
                int growth = (int)value - end;
                last.SetEnd((int)value);
                last.GetRange().GetSource().Length += growth;
                CompositeStream.BackingRange lastRange = last.GetRange();
                lastRange.SetSourceEnd(lastRange.GetSourceEnd() + growth);
                return;
            }

            // Shrinking: find the piece containing the new end, drop every piece after it, then
            // cut that piece and its source back.
            CompositeStream.StreamPiece target = null;
            int newLength = (int)value;
            int index = FindPiece(newLength, out target);
            if (index == -1 || target == null)
            {
                throw new ZenviNor.CadExceptions.FrameworkException(string.Format(ResourceStrings2.GetString(-923739190), (object)newLength));
            }

            if (index < GetPieceCount() - 1)
            {
                pieces.RemoveRange(index + 1, pieces.Count - index - 1);
            }

            int newEnd = (int)value;
            end = target.GetEnd();
            // E.g. target 50..80 and value 60 give shrink 20: the piece becomes 50..60, and the
            // source's length and range end each drop by 20.
            int shrink = end - newEnd;
            target.SetEnd(newEnd);
            target.GetRange().GetSource().Length -= shrink;
            CompositeStream.BackingRange targetRange = target.GetRange();
            targetRange.SetSourceEnd(targetRange.GetSourceEnd() - shrink);
        }
    }

    public override bool CanRead
    {
        get
        {
            if (GetPieceCount() == 1)
            {
                return base.CanRead;
            }

            // With several pieces, the stream can read only if every backing source can read;
            // CanSeek and CanWrite below apply the same all-pieces rule.
            foreach (CompositeStream.StreamPiece piece in pieces)
            {
                if (!piece.GetRange().GetSource().CanRead)
                {
                    return false;
                }
            }

            return true;
        }
    }

    public override bool CanSeek
    {
        get
        {
            if (GetPieceCount() == 1)
            {
                return base.CanSeek;
            }

            foreach (CompositeStream.StreamPiece piece in pieces)
            {
                if (!piece.GetRange().GetSource().CanSeek)
                {
                    return false;
                }
            }

            return true;
        }
    }

    public override bool CanWrite
    {
        get
        {
            if (GetPieceCount() == 1)
            {
                return base.CanWrite;
            }

            foreach (CompositeStream.StreamPiece piece in pieces)
            {
                if (!piece.GetRange().GetSource().CanWrite)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Splices in a container's full content at a composite offset. The piece there is split into a
    /// shortened head, the inserted piece and a tail that reuses the rest of the head's source
    /// window, and later pieces shift by the inserted length. E.g. one piece 0..100 with 30 bytes
    /// inserted at 40 gives head 0..40, inserted 40..70 and tail 70..130.
    /// </summary>
    public void InsertStream(int offset, ZenviNor.StreamContainer container, bool takeOwnership)
    {
        CompositeStream.StreamPiece piece = null;
        int index = FindPiece(offset, out piece);
        if (index == -1 || piece == null)
        {
            throw new ZenviNor.CadExceptions.FrameworkException(string.Format(ResourceStrings2.GetString(-923739259), (object)offset));
        }

        if (takeOwnership)
        {
            ownedContainers.Add(container);
        }

        int headLength = offset - piece.GetStart();
        int tailLength = piece.GetEnd() - offset;
        int insertedLength = (int)container.Length;
        piece.SetEnd(piece.GetStart() + headLength);
        // The head's source range is cut to the same length, and the tail's range then starts at
        // this new source end.
        piece.GetRange().SetSourceEnd(piece.GetRange().GetSourceStart() + headLength);
        CompositeStream.StreamPiece inserted = new CompositeStream.StreamPiece(offset, offset + (int)container.Length, new CompositeStream.BackingRange(container, 0, (int)container.Length));
        CompositeStream.StreamPiece tail = new CompositeStream.StreamPiece(inserted.GetEnd(), inserted.GetEnd() + tailLength, new CompositeStream.BackingRange(piece.GetRange().GetSource(), piece.GetRange().GetSourceEnd(), piece.GetRange().GetSourceEnd() + tailLength));
        System.Collections.Generic.List<CompositeStream.StreamPiece> newPieces = new System.Collections.Generic.List<CompositeStream.StreamPiece>();
        newPieces.Add(inserted);
        newPieces.Add(tail);
        // Followers move up by the inserted length; this runs before the new pieces are inserted,
        // so only the original followers shift.
        for (int i = index + 1; i < pieces.Count; i++)
        {
            CompositeStream.StreamPiece following = pieces[i];
            following.SetStart(following.GetStart() + insertedLength);
            CompositeStream.StreamPiece shifted = pieces[i];
            shifted.SetEnd(shifted.GetEnd() + insertedLength);
        }

        // Copies the base position into the field just before the piece count rises above one, so
        // the position survives the switch out of single-piece mode.
        if (GetPieceCount() == 1)
        {
            position = (int)base.Position;
        }

        pieces.InsertRange(index + 1, (System.Collections.Generic.IEnumerable<CompositeStream.StreamPiece>)newPieces);
    }

    /// <summary>
    /// Returns the index of the first piece whose start..end contains the offset, ends inclusive,
    /// scanning from lastPieceIndex to the end and then wrapping round to the start. With inclusive
    /// ends, a boundary offset matches whichever adjacent piece is reached first: with pieces 0..40
    /// and 40..70 and a cached index of 1, offset 40 gives piece 1. Returns -1 and a null piece
    /// when nothing matches.
    /// </summary>
    private int FindPiece(int offset, out CompositeStream.StreamPiece piece)
    {
        piece = null;
        int found = -1;
        // Clamps the cached index into 0..Count, so a stale index left after pieces were removed
        // only changes where the scan begins.
        int startIndex = System.Math.Min(pieces.Count, System.Math.Max(0, lastPieceIndex == -1 ? 0 : lastPieceIndex));
        for (int i = startIndex; i < pieces.Count; i++)
        {
            CompositeStream.StreamPiece candidate = pieces[i];
            if (offset >= candidate.GetStart() && offset <= candidate.GetEnd())
            {
                piece = candidate;
                found = i;
                break;
            }
        }

        if (found == -1)
        {
            for (int i = 0; i < startIndex; i++)
            {
                CompositeStream.StreamPiece candidate = pieces[i];
                if (offset >= candidate.GetStart() && offset <= candidate.GetEnd())
                {
                    piece = candidate;
                    found = i;
                    break;
                }
            }
        }

        lastPieceIndex = found;
        return found;
    }

    /// <summary>
    /// Flushes the source of each piece, so a source shared by several pieces is flushed more than
    /// once.
    /// </summary>
    public override void Flush()
    {
        if (GetPieceCount() == 1)
        {
            base.Flush();
            return;
        }

        foreach (CompositeStream.StreamPiece piece in pieces)
        {
            piece.GetRange().GetSource().Flush();
        }
    }

    public override void Write(byte[] buffer)
    {
        if (GetPieceCount() == 1)
        {
            base.Write(buffer);
            return;
        }

        Write(buffer, 0, buffer.Length);
    }

    public override void WriteByte(byte value)
    {
        if (GetPieceCount() == 1)
        {
            base.WriteByte(value);
            return;
        }

        VerifyNotDisposed();
        byte[] buffer = new byte[] { value };
        Write(buffer);
    }

    public override int Read(byte[] buffer)
    {
        if (GetPieceCount() == 1)
        {
            return base.Read(buffer);
        }

        return Read(buffer, 0, buffer.Length);
    }

    public override byte[] ToBytes()
    {
        if (GetPieceCount() == 1)
        {
            return base.ToBytes();
        }

        VerifyNotDisposed();
        return ToBytes(0L, Length);
    }

    public override byte[] ToBytes(long offset, long count)
    {
        if (GetPieceCount() == 1)
        {
            return base.ToBytes(offset, count);
        }

        VerifyNotDisposed();
        if (offset >= Length || offset < 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923739311), ResourceStrings2.GetString(-923411183));
        }

        if (count > Length)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923739354), ResourceStrings2.GetString(-923410735));
        }

        // Rejects a range running past the end; a count of 0 is let through.
        if (count + offset > Length && count > 0)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923410816));
        }

        // A non-seekable stream can serve only a request that starts at the current position.
        if (CanSeek)
        {
            Position = offset;
        }
        else if (Position != offset)
        {
            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923410879));
        }

        byte[] result = new byte[count];
        Read(result);
        return result;
    }

    /// <summary>
    /// Copies from the piece holding Position through the piece holding the clamped end, seeking
    /// each source to the matching offset in its window. The first piece is entered partway in, and
    /// the others at their range start. E.g. pieces 0..40 and 40..70 with Position 30 and count 20
    /// give stop 50: 10 bytes come from piece 0 at its range start plus 30, then 10 from piece 1.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (GetPieceCount() == 1)
        {
            return base.Read(buffer, offset, count);
        }

        CompositeStream.StreamPiece piece = null;
        int current = (int)Position;
        int first = -1;
        // The end offset is clamped to Length, so reads stop at the last piece.
        int stop = System.Math.Min(current + count, (int)Length);
        first = FindPiece(current, out piece);
        int sourcePosition;
        int remaining;
        int last = FindPiece(stop, out piece);
        int total;
        int skip = current - pieces[first].GetStart();
        sourcePosition = pieces[first].GetRange().GetSourceStart() + skip;
        remaining = stop - current;
        total = 0;
        for (int i = first; i <= last; i++)
        {
            piece = pieces[i];
            ZenviNor.StreamContainer source = piece.GetRange().GetSource();
            sourcePosition = i == first ? sourcePosition : piece.GetRange().GetSourceStart();
            current = i == first ? current : piece.GetStart();
            source.Position = sourcePosition;
            int chunk = System.Math.Min(piece.GetEnd() - current, remaining);
            int read = source.Read(buffer, offset + total, chunk);
            total += read;
            remaining -= read;
        }

        // Position advances by the bytes actually read, which may be fewer than requested if a
        // source returns short.
        Position = Position + total;
        return total;
    }

    public override int ReadByte()
    {
        if (GetPieceCount() == 1)
        {
            return base.ReadByte();
        }

        VerifyNotDisposed();
        byte[] buffer = new byte[1];
        // A zero-byte read means end of stream and is reported as -1.
        if (Read(buffer) == 0)
        {
            return -1;
        }

        byte value = buffer[0];
        return value;
    }

    public override long Seek(long offset, ZenviNor.SeekOrigin origin)
    {
        if (GetPieceCount() == 1)
        {
            return base.Seek(offset, origin);
        }

        VerifyNotDisposed();
        // Seeking only sets Position; no source moves until the next Read or Write, which seeks
        // each source itself. Unknown origins leave Position unchanged.
        switch (origin)
        {
            default:
                break;
            case ZenviNor.SeekOrigin.Begin:
                {
                    Position = offset;
                    break;
                }

            case ZenviNor.SeekOrigin.Current:
                {
                    Position = Position + offset;
                    break;
                }

            case ZenviNor.SeekOrigin.End:
                {
                    Position = Length + offset;
                    break;
                }
        }

        return Position;
    }

    public override void SeekBegin()
    {
        if (GetPieceCount() == 1)
        {
            base.SeekBegin();
            return;
        }

        Seek(0L, ZenviNor.SeekOrigin.Begin);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (GetPieceCount() == 1)
        {
            base.Write(buffer, offset, count);
            return;
        }

        CompositeStream.StreamPiece piece = null;
        int current = (int)Position;
        int first = -1;
        int stop = current + count;
        // Writing past the end first grows the last piece and its source through the Length
        // setter, so FindPiece below finds a piece for the end offset.
        if (stop > Length)
        {
            Length = stop;
        }

        first = FindPiece(current, out piece);
        int chunk;
        int last = FindPiece(stop, out piece);
        int sourcePosition;
        // As in Read, only the first piece is entered partway, at its range start plus the
        // distance from its composite start.
        int skip = current - pieces[first].GetStart();
        sourcePosition = pieces[first].GetRange().GetSourceStart() + skip;
        int remaining;
        remaining = stop - current;
        int total;
        total = 0;
        for (int i = first; i <= last; i++)
        {
            piece = pieces[i];
            ZenviNor.StreamContainer source = piece.GetRange().GetSource();
            sourcePosition = i == first ? sourcePosition : piece.GetRange().GetSourceStart();
            current = i == first ? current : piece.GetStart();
            source.Position = sourcePosition;
            // Writes stay inside the pieces, which were grown above to cover the whole range.
            chunk = System.Math.Min(piece.GetEnd() - current, remaining);
            source.Write(buffer, offset + total, chunk);
            total += chunk;
            remaining -= chunk;
        }

        // Position advances by the full count, because the source writes report no byte count.
        Position = Position + total;
    }

    public override void Save(System.IO.Stream stream, int bufferSize, long length)
    {
        if (GetPieceCount() == 1)
        {
            base.Save(stream, bufferSize, length);
            return;
        }

        VerifyNotDisposed();
        if (stream == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923739349));
        }

        foreach (CompositeStream.StreamPiece piece in pieces)
        {
            // Saving into a stream that backs any piece is refused with FrameworkException.
            if ((object)stream == (object)piece.GetRange().GetSource().Stream)
            {
                throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923423187));
            }
        }

        if (bufferSize <= 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923739344), ResourceStrings2.GetString(-923410518));
        }

        BeforeSave(stream);
        {
            // The buffer holds the smaller of bufferSize and length, and copying runs in
            // buffer-sized chunks until length bytes are written or Read returns 0.
            byte[] buffer = new byte[System.Math.Min(bufferSize, length)];
            {
                int read;
                while (length > 0 && (read = Read(buffer, 0, (int)System.Math.Min(buffer.Length, length))) > 0)
                {
                    stream.Write(buffer, 0, read);
                    length -= read;
                }
            }
        }
    }

    protected override void DisposeStream()
    {
        BeforeStreamDisposed();
        try
        {
            if (ownedContainers != null)
            {
                // Containers already disposed are skipped, so one added twice or disposed
                // elsewhere is not disposed again.
                foreach (ZenviNor.StreamContainer container in ownedContainers)
                {
                    if (container.Disposed)
                    {
                        continue;
                    }

                    container.Dispose();
                }
            }

            // With the list cleared, a second call skips the loop through the null check.
            ownedContainers = null;
        }
        finally
        {
            // AfterStreamDisposed runs even if a container's Dispose throws.
            AfterStreamDisposed();
        }
    }
}
