/*
 * Reads a chain of chunk references from a byte stream and shares progress through a
 * ReaderContext. Visit reads a header and sets the next position 48 past its id. It then marks the
 * context pending when the data runs short, or builds a child reader from the header's definition.
 * Empty children queue this reader in the context's pending list, so ReadNext can later replay the
 * child at the header's ValueB offset. Visit and ReadNext share the stored header and child, so
 * ReadNext needs a prior Visit that reached the child.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg;

internal sealed class ReferenceReader2 : EntityVisitor
{
    /// <summary>
    /// Kept from the last Visit, and used by ReadNext and AdvancePastValue.
    /// </summary>
    private ChunkHeader5 currentRef;
    private AppInfoWriterBase nextReader;
    public ChunkHeader5 GetCurrentRef()
    {
        return currentRef;
    }
    private void SetCurrentRef(ChunkHeader5 header)
    {
        currentRef = header;
    }
    public AppInfoWriterBase GetNextReader()
    {
        return nextReader;
    }
    private void SetNextReader(AppInfoWriterBase reader)
    {
        nextReader = reader;
    }
    public override void Visit(ByteStreamReader2 reader, ReaderContext context)
    {
        ChunkHeader5 header = new ChunkHeader5();
        header.ReadFrom(reader);
        // For example, a header id of 60 puts the next position at 108.
        context.SetPosition(header.GetId() + 48ul);
        context.SetTerminal(true);
        SetCurrentRef(header);
        // The reader is marked pending when a header that is not a terminator has no bytes left
        // after it, or when position minus 1 passes the length. With a length of 100 and a
        // position of 108, the check is 107 > 100, so the reader stops here.
        if (!header.IsTerminator() && !reader.HasRemaining() || context.GetPosition() - 1ul > reader.GetLength())
        {
            context.SetPending(true);
            return;
        }
        // A header without a definition skips straight to the computed position and leaves the
        // stored child unchanged.
        if (!header.HasDefinition())
        {
            reader.Seek(context.GetPosition());
            return;
        }
        context.SetCurrentRef(header);
        AppInfoWriterBase child = CadObjectFactory2.CreateCadObject(header.GetDefinition());
        // An empty child is not visited now; this reader is queued instead, so ReadNext can visit
        // the child later.
        if (child.IsEmpty())
        {
            context.GetPendingReaders().Add(this);
        }
        else
        {
            child.Visit(reader, context);
        }
        SetNextReader(child);
        // Only Inline definitions leave the stream where the child stopped. All other definitions,
        // including Delimited after its skip, seek to the computed position.
        if (!AdvancePastValue(reader))
        {
            reader.Seek(context.GetPosition());
        }
        // Each 112 byte and the byte after it are skipped. The loop also consumes the first byte
        // that is not 112, so the bytes 112, x, 5 are all read.
        for (int value = reader.ReadByte(); value == 112; value = reader.ReadByte())
        {
            reader.Skip(1ul);
        }
    }
    public void ReadNext(ByteStreamReader2 reader, ReaderContext context)
    {
        // The position is rebuilt from the stored header as id plus ValueB, not the id plus 48
        // used by Visit.
        context.SetPosition(GetCurrentRef().GetId() + (ulong)GetCurrentRef().GetValueB());
        context.SetCurrentRef(GetCurrentRef());
        GetNextReader().Visit(reader, context);
    }
    private bool AdvancePastValue(ByteStreamReader2 reader)
    {
        EntityCode code = GetCurrentRef().GetDefinition();
        if (code != EntityCode.Inline)
        {
            if (code == EntityCode.Delimited)
            {
                reader.Skip(((DelimitedValueWriter)GetNextReader()).GetStoredValue());
                return false;
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Mutable state shared by every reader in a pass: the current position, pending and terminal
    /// flags, the header in use, and lists of readers and image entries. The constructor creates
    /// empty lists and starts with terminal set to true.
    /// </summary>
    public sealed class ReaderContext
    {
        private FileHeader6 source;
        private ulong offset;
        private bool pending;
        private bool terminal;
        private ChunkHeader5 currentRef;
        private ulong position;
        private System.Collections.Generic.List<ReferenceReader2> childReaders;
        private System.Collections.Generic.List<ReferenceReader2> pendingReaders;
        private System.Collections.Generic.List<ImageDataReader2.ImageDefinitionData> entries;

        public ReaderContext()
        {
            SetChildReaders(new System.Collections.Generic.List<ReferenceReader2>());
            SetPendingReaders(new System.Collections.Generic.List<ReferenceReader2>());
            SetEntries(new System.Collections.Generic.List<ImageDataReader2.ImageDefinitionData>());
            SetTerminal(true);
        }
        public FileHeader6 GetSource()
        {
            return source;
        }
        public void SetSource(FileHeader6 value)
        {
            source = value;
        }
        public ulong GetOffset()
        {
            return offset;
        }
        public void SetOffset(ulong value)
        {
            offset = value;
        }
        public bool IsPending()
        {
            return pending;
        }
        public void SetPending(bool value)
        {
            pending = value;
        }
        public bool IsTerminal()
        {
            return terminal;
        }
        public void SetTerminal(bool value)
        {
            terminal = value;
        }
        public ChunkHeader5 GetCurrentRef()
        {
            return currentRef;
        }
        public void SetCurrentRef(ChunkHeader5 value)
        {
            currentRef = value;
        }
        public ulong GetPosition()
        {
            return position;
        }
        public void SetPosition(ulong value)
        {
            position = value;
        }
        public System.Collections.Generic.List<ReferenceReader2> GetChildReaders()
        {
            return childReaders;
        }
        public void SetChildReaders(System.Collections.Generic.List<ReferenceReader2> value)
        {
            childReaders = value;
        }
        public System.Collections.Generic.List<ReferenceReader2> GetPendingReaders()
        {
            return pendingReaders;
        }
        public void SetPendingReaders(System.Collections.Generic.List<ReferenceReader2> value)
        {
            pendingReaders = value;
        }
        public System.Collections.Generic.List<ImageDataReader2.ImageDefinitionData> GetEntries()
        {
            return entries;
        }
        public void SetEntries(System.Collections.Generic.List<ImageDataReader2.ImageDefinitionData> value)
        {
            entries = value;
        }
    }
}
