/*
 * Serializes a tree of Garmenix nodes to a binary stream and reads it back. Each object is written
 * as a presence flag, an assembly-qualified type name and then a type-specific body. Pages,
 * canvases, groups and paths get hand-laid bodies built from shared WriteCore steps, while any
 * other node goes to GarmenixNodeSerializer2 inside an end-position frame. Selected blocks are
 * bracketed by a BlockOffsetTracker that records named start and end positions; on reading, those
 * blocks are handed to the node by offset and type and then skipped. Each Read method must consume
 * fields in exactly the order its matching WriteNode wrote them, and because positions are
 * reassigned, the stream must be seekable.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Aspose.Rendering;
internal sealed partial class GarmenixNodeSerializer : IBinarySerializer
{
    private readonly GarmenixNodeSerializer2 nodeSerializer = new GarmenixNodeSerializer2();
    public GarmenixNodeSerializer() {
    }
    /// <summary>
    /// Layout is a bool that is false for null; for a non-null value, the type name and the body
    /// from the first matching WriteNode overload follow. ReadObject consumes the same sequence.
    /// </summary>
    public void WriteObject(object value, BinaryWriter writer) {
        writer.Write(!(value == null));
        if (value == null) {
            return;
        }
        System.Type type = value.GetType();
        // Values that implement ISchemaRegistry are recorded under their base type's name, so
        // ReadObject resolves and reads them as that base type.
        if (value is ISchemaRegistry) {
            type = type.BaseType;
        }
        writer.Write(type.AssemblyQualifiedName);
        // The type checks run in this order and stop at the first match. Anything that is none of
        // the four falls through to the framed GarmenixNode path.
        if (value is GarmenixPage) {
            WriteNode((GarmenixPage)value, writer);
            return;
        }
        if (value is GarmenixCanvas) {
            WriteNode((GarmenixCanvas)value, writer);
            return;
        }
        if (value is GarmenixGroup) {
            WriteNode((GarmenixGroup)value, writer);
            return;
        }
        if (value is GarmenixPath) {
            WriteNode((GarmenixPath)value, writer);
            return;
        }
        WriteNode((GarmenixNode)value, writer);
    }
    public object ReadObject(BinaryReader reader) {
        bool hasValue = reader.ReadBoolean();
        if (!hasValue) {
            return null;
        }
        string typeName = reader.ReadString();
        // Dispatch here compares exact types. A name that resolves to any other type is read by
        // ReadNode, and so is a name that Type.GetType cannot resolve, because that yields null.
        System.Type type = System.Type.GetType(typeName);
        if (type == typeof(GarmenixPage)) {
            return ReadPage(reader);
        }
        if (type == typeof(GarmenixCanvas)) {
            return ReadCanvas(reader);
        }
        if (type == typeof(GarmenixGroup)) {
            return ReadGroup(reader);
        }
        if (type == typeof(GarmenixPath)) {
            return ReadPath(reader);
        }
        return ReadNode(reader);
    }
    private void WriteNode(GarmenixPage page, BinaryWriter writer) {
        // The page index is written ahead of the tracker because ReadPage reads it with ReadInt32
        // before it creates its own tracker.
        writer.Write(page.aoqw());
        // The tracker is created with the block names this node type brackets, and ReadPage
        // creates its tracker with the same name list.
        BlockOffsetTracker tracker = BlockOffsetTracker.Create(writer, new string[] { StringTable.DecodeString(2109623967) });
        WriteCore((GarmenixCompositeNode)page, writer, tracker);
        ObjectSerializer.aaqh(page.aoqu(), typeof(SizeF), writer);
        tracker.Finish();
    }
    private void WriteNode(GarmenixCanvas canvas, BinaryWriter writer) {
        System.IO.Stream stream = writer.BaseStream;
        BlockOffsetTracker tracker = BlockOffsetTracker.Create(writer, new string[] { StringTable.DecodeString(2109623967), StringTable.DecodeString(2109623948), StringTable.DecodeString(2109623995) });
        WriteCore((CompositeNodeBase)canvas, writer, tracker);
        // Start and end positions around a block let the reader register the block and later jump
        // to its end instead of decoding it in place.
        tracker.SetStart(StringTable.DecodeString(2109623995), stream.Position);
        ObjectSerializer.aaqh(canvas.afpb(), typeof(JumpLink), writer);
        tracker.SetEnd(StringTable.DecodeString(2109623995), stream.Position);
        tracker.Finish();
    }
    private void WriteNode(GarmenixGroup group, BinaryWriter writer) {
        BlockOffsetTracker tracker = BlockOffsetTracker.Create(writer, new string[] { StringTable.DecodeString(2109623967) });
        WriteCore((GarmenixCompositeNode)group, writer, tracker);
        ObjectSerializer.aaqh(group.Tag(), typeof(object), writer);
        tracker.Finish();
    }
    private void WriteNode(GarmenixPath path, BinaryWriter writer) {
        System.IO.Stream stream = writer.BaseStream;
        // A path brackets five blocks: the fill block from the node core, the block written after
        // the transform, then stroke, brush and link. ReadPath lists the same five names.
        BlockOffsetTracker tracker = BlockOffsetTracker.Create(writer, new string[] { StringTable.DecodeString(2109623967), StringTable.DecodeString(2109623948), StringTable.DecodeString(2109623979), StringTable.DecodeString(2109624017), StringTable.DecodeString(2109623995) });
        WriteCore((CompositeNodeBase)path, writer, tracker);

        tracker.SetStart(StringTable.DecodeString(2109623979), stream.Position);
        ObjectSerializer.aaqh(path.abra(), typeof(StrokeStyle), writer);
        tracker.SetEnd(StringTable.DecodeString(2109623979), stream.Position);

        tracker.SetStart(StringTable.DecodeString(2109624017), stream.Position);
        ObjectSerializer.aaqh(path.abra(), typeof(BrushBase), writer);
        tracker.SetEnd(StringTable.DecodeString(2109624017), stream.Position);

        // Fill mode is written as a plain int between the brush and link blocks, and ReadPath
        // reads it at that point after jumping to the brush block's end.
        writer.Write((int)path.avqc());

        tracker.SetStart(StringTable.DecodeString(2109623995), stream.Position);
        ObjectSerializer.aaqh(path.abra(), typeof(JumpLink), writer);
        tracker.SetEnd(StringTable.DecodeString(2109623995), stream.Position);

        tracker.Finish();
    }
    /// <summary>
    /// Composite body: children and node core come first, then the transform is written eagerly,
    /// then a bracketed block follows. ReadCore(CompositeNodeBase) reads the transform back and
    /// skips that block.
    /// </summary>
    private void WriteCore(CompositeNodeBase node, BinaryWriter writer, BlockOffsetTracker tracker) {
        WriteCore((GarmenixCompositeNode)node, writer, tracker);
        ObjectSerializer.aaqh(node.nuh(), typeof(AffineMatrix2), writer);
        tracker.SetStart(StringTable.DecodeString(2109623948), writer.BaseStream.Position);
        ObjectSerializer.aaqh(node.nuh(), typeof(GarmenixPath), writer);
        tracker.SetEnd(StringTable.DecodeString(2109623948), writer.BaseStream.Position);
    }
    /// <summary>
    /// Children are copied through the indexer into an array of jpy() entries and stored through
    /// StreamBackedList ahead of the node's own fields. This is why every reader opens the child
    /// list before it constructs the node.
    /// </summary>
    private void WriteCore(GarmenixCompositeNode node, BinaryWriter writer, BlockOffsetTracker tracker) {
        int count = node.jpy();
        GarmenixNode[] children = new GarmenixNode[count];
        for (int i = 0; i < count; i++) {
            children[i] = node[i];
        }
        StreamBackedList<GarmenixNode>.Create(children, writer, null);
        WriteCore((GarmenixNode)node, writer, tracker);
    }
    /// <summary>
    /// Shared node core: a bool from aoqs, then the string from avpu written by the string
    /// serializer resolved from FormatterRegistry, then the bracketed fill block.
    /// ReadCore(GarmenixNode) reads them back in this order.
    /// </summary>
    private void WriteCore(GarmenixNode node, BinaryWriter writer, BlockOffsetTracker tracker) {
        IBinarySerializer stringSerializer = FormatterRegistry.Resolve(typeof(string));
        writer.Write(node.aoqs());
        stringSerializer.WriteObject(node.avpu(), writer);

        tracker.SetStart(StringTable.DecodeString(2109623967), writer.BaseStream.Position);
        ObjectSerializer.aaqh(node.jpx(), typeof(FillStyle), writer);
        tracker.SetEnd(StringTable.DecodeString(2109623967), writer.BaseStream.Position);
    }
    /// <summary>
    /// Frames a node handled by GarmenixNodeSerializer2. An 8-byte placeholder is written and the
    /// body follows; the placeholder is then overwritten with the absolute end position, and the
    /// stream returns to the end. For example, with the placeholder at 100 and a 60-byte body, 168
    /// is written at 100 and writing resumes at 168.
    /// </summary>
    private void WriteNode(GarmenixNode node, BinaryWriter writer) {
        System.IO.Stream stream = writer.BaseStream;
        long lengthPosition = stream.Position;
        writer.Write((long)0);
        nodeSerializer.Write(writer.BaseStream, node);
        long endPosition = stream.Position;
        stream.Position = lengthPosition;
        writer.Write(endPosition);
        stream.Position = endPosition;
    }
    /// <summary>
    /// Reads in the order WriteNode(GarmenixPage) wrote: index, tracker, child list, then the core.
    /// The fill block is not decoded; the page receives its start offset and the FillStyle type
    /// through Register, and ReadCore then skips to the block's end.
    /// </summary>
    private GarmenixPage ReadPage(BinaryReader reader) {
        int pageIndex = reader.ReadInt32();
        BlockOffsetTracker tracker = BlockOffsetTracker.Create(reader, new string[] { StringTable.DecodeString(2109623967) });
        IList<GarmenixNode> children = StreamBackedList<GarmenixNode>.Open(reader);
        IndexedPage page = new IndexedPage(reader, children, new PositionCallback(tracker.OnPosition), pageIndex);
        page.Register(StringTable.DecodeString(2109623967), tracker.GetStart(StringTable.DecodeString(2109623967)), typeof(FillStyle));
        // The child list is already open, so only the plain node core remains, matching the write
        // side, which writes no transform for pages.
        ReadCore((GarmenixNode)page, reader, tracker);
        page.aoqu((SizeF)ObjectSerializer.aaqh(typeof(SizeF), reader));
        return page;
    }
    private GarmenixCanvas ReadCanvas(BinaryReader reader) {
        BlockOffsetTracker tracker = BlockOffsetTracker.Create(reader, new string[] { StringTable.DecodeString(2109623967), StringTable.DecodeString(2109623948), StringTable.DecodeString(2109623995) });
        IList<GarmenixNode> children = StreamBackedList<GarmenixNode>.Open(reader);
        NodeCanvas canvas = new NodeCanvas(reader, children, new PositionCallback(tracker.OnPosition));
        canvas.Register(StringTable.DecodeString(2109623967), tracker.GetStart(StringTable.DecodeString(2109623967)), typeof(FillStyle));
        canvas.Register(StringTable.DecodeString(2109623948), tracker.GetStart(StringTable.DecodeString(2109623948)), typeof(GarmenixPath));
        canvas.Register(StringTable.DecodeString(2109623995), tracker.GetStart(StringTable.DecodeString(2109623995)), typeof(JumpLink));
        ReadCore((CompositeNodeBase)canvas, reader, tracker);
        // Jumps past the link block, the last bracketed block, so the stream is left just after
        // this canvas's data.
        reader.BaseStream.Position = tracker.GetEnd(StringTable.DecodeString(2109623995));
        return canvas;
    }
    private GarmenixGroup ReadGroup(BinaryReader reader) {
        BlockOffsetTracker tracker = BlockOffsetTracker.Create(reader, new string[] { StringTable.DecodeString(2109623967) });
        IList<GarmenixNode> children = StreamBackedList<GarmenixNode>.Open(reader);
        NodeGroup group = new NodeGroup(reader, children, new PositionCallback(tracker.OnPosition));
        group.Register(StringTable.DecodeString(2109623967), tracker.GetStart(StringTable.DecodeString(2109623967)), typeof(FillStyle));
        ReadCore((GarmenixNode)group, reader, tracker);
        group.SetTag(ObjectSerializer.aaqh(typeof(object), reader));
        return group;
    }
    private GarmenixPath ReadPath(BinaryReader reader) {
        BlockOffsetTracker tracker = BlockOffsetTracker.Create(reader, new string[] { StringTable.DecodeString(2109623967), StringTable.DecodeString(2109623948), StringTable.DecodeString(2109623979), StringTable.DecodeString(2109624017), StringTable.DecodeString(2109623995) });
        IList<GarmenixNode> children = StreamBackedList<GarmenixNode>.Open(reader);
        PropertyBackedPath path = new PropertyBackedPath(reader, children, new PositionCallback(tracker.OnPosition));
        path.Register(StringTable.DecodeString(2109623967), tracker.GetStart(StringTable.DecodeString(2109623967)), typeof(FillStyle));
        path.Register(StringTable.DecodeString(2109623948), tracker.GetStart(StringTable.DecodeString(2109623948)), typeof(GarmenixPath));
        path.Register(StringTable.DecodeString(2109623979), tracker.GetStart(StringTable.DecodeString(2109623979)), typeof(StrokeStyle));
        path.Register(StringTable.DecodeString(2109624017), tracker.GetStart(StringTable.DecodeString(2109624017)), typeof(BrushBase));
        path.Register(StringTable.DecodeString(2109623995), tracker.GetStart(StringTable.DecodeString(2109623995)), typeof(JumpLink));
        ReadCore((CompositeNodeBase)path, reader, tracker);
        // The stroke and brush blocks are skipped in turn so the reader lands on the fill-mode int
        // written between the brush and link blocks.
        reader.BaseStream.Position = tracker.GetEnd(StringTable.DecodeString(2109623979));
        reader.BaseStream.Position = tracker.GetEnd(StringTable.DecodeString(2109624017));
        path.aoqx((System.Drawing.Drawing2D.FillMode)reader.ReadInt32());
        reader.BaseStream.Position = tracker.GetEnd(StringTable.DecodeString(2109623995));
        return path;
    }
    /// <summary>
    /// Reads the frame from WriteNode(GarmenixNode): when 168 is read from position 100, the stream
    /// stands at 108, so length is 60, and GarmenixNodeSerializer2 is handed a BoundedStream of
    /// that length.
    /// </summary>
    private GarmenixNode ReadNode(BinaryReader reader) {
        System.IO.Stream stream = reader.BaseStream;
        long endPosition = reader.ReadInt64();
        long length = endPosition - stream.Position;
        System.IO.Stream boundedStream = new BoundedStream(stream, length);
        try {
            return nodeSerializer.Read(boundedStream);
        }
        finally {
            // Restoring the position in finally leaves the stream at the frame's end even if the
            // inner read stops early or throws, so the next object starts in the right place.
            stream.Position = endPosition;
        }
    }
    /// <summary>
    /// The transform is read eagerly. The block after it was already registered by the caller, and
    /// it is skipped by jumping to its end.
    /// </summary>
    private void ReadCore(CompositeNodeBase node, BinaryReader reader, BlockOffsetTracker tracker) {
        ReadCore((GarmenixNode)node, reader, tracker);
        node.SetTransform((AffineMatrix2)ObjectSerializer.aaqh(typeof(AffineMatrix2), reader));
        reader.BaseStream.Position = tracker.GetEnd(StringTable.DecodeString(2109623948));
    }
    private void ReadCore(GarmenixNode node, BinaryReader reader, BlockOffsetTracker tracker) {
        IBinarySerializer stringSerializer = FormatterRegistry.Resolve(typeof(string));
        node.aoqs(reader.ReadBoolean());
        node.aoqs((string)stringSerializer.ReadObject(reader));
        // Jumps over the fill block, whose offset the caller has already registered, to land on
        // the next field.
        reader.BaseStream.Position = tracker.GetEnd(StringTable.DecodeString(2109623967));
    }
    private sealed partial class BlockOffsetTracker
    {
        private readonly BinaryWriter writer;
        private readonly long origin;
        /// <summary>
        /// Keyed by block name; each entry holds an index and the block's start and end positions.
        /// </summary>
        private readonly Dictionary<string, BlockOffsetEntry> entries = new Dictionary<string, BlockOffsetEntry>();
        private BlockOffsetTracker(BinaryWriter writer, long origin) {
            this.writer = writer;
            this.origin = origin;
        }
        internal sealed class BlockOffsetEntry {
            private int index;
            private long start;
            private long end;
            public BlockOffsetEntry() {
            }
        }
    }
    /// <summary>
    /// Signature of the tracker's OnPosition, which is passed to the reading node types and takes a
    /// block name and a position.
    /// </summary>
    public delegate void PositionCallback(string name, long position);
}
