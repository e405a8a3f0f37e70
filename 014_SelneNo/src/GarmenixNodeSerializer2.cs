/*
 * Serializes a tree of Garmenix nodes to a binary stream and reads it back, writing a presence
 * flag and an assembly-qualified type name before each object. Pages, canvases, groups and paths
 * start with a zero-filled offset table of (offset, end) pairs, which FlushTable patches after the
 * body is written. Readers pass those recorded offsets to the node objects they build and seek to
 * the stored end positions to skip sections. Any other node goes through GarmenixNodeSerializer
 * behind an 8-byte end-position prefix. Each Write method and its Read counterpart consume fields
 * in the same order, so any change must be made to both.
 */
using Aspose.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class GarmenixNodeSerializer2 : ISerializer
{
    /// <summary>
    /// Fallback for node types without a dedicated layout; one instance serves every call.
    /// </summary>
    private readonly GarmenixNodeSerializer _nodeSerializer = new GarmenixNodeSerializer();

    /// <summary>
    /// Layout: a bool presence flag, then the type name, then a type-specific body. For an
    /// IRecordWriter the base type's name is written instead of its own, so the exact type
    /// comparisons in Deserialize match on that base type.
    /// </summary>
    public void Serialize(object a, BinaryWriter b)
    {
        b.Write(a != null);
        if (a == null)
        {
            return;
        }
        Type type = a.GetType();
        if (a is IRecordWriter)
        {
            type = type.BaseType;
        }
        b.Write(type.AssemblyQualifiedName);
        if (a is GarmenixPage)
        {
            this.WritePage((GarmenixPage)a, b);
            return;
        }
        if (a is GarmenixCanvas)
        {
            this.WriteCanvas((GarmenixCanvas)a, b);
            return;
        }
        if (a is GarmenixGroup)
        {
            this.WriteGroup((GarmenixGroup)a, b);
            return;
        }
        if (a is GarmenixPath)
        {
            this.WritePath((GarmenixPath)a, b);
            return;
        }
        // Anything not matched above must be a GarmenixNode for this cast to succeed.
        this.WriteOtherNode((GarmenixNode)a, b);
    }

    /// <summary>
    /// Type.GetType returns null for a name it cannot resolve, so that case, like any subclass
    /// whose name is not equal to one of the four types, falls through to ReadOtherNode.
    /// </summary>
    public object Deserialize(BinaryReader a)
    {
        if (!a.ReadBoolean())
        {
            return null;
        }
        Type type = Type.GetType(a.ReadString());
        if (type == typeof(GarmenixPage))
        {
            return this.ReadPage(a);
        }
        if (type == typeof(GarmenixCanvas))
        {
            return this.ReadCanvas(a);
        }
        if (type == typeof(GarmenixGroup))
        {
            return this.ReadGroup(a);
        }
        if (type == typeof(GarmenixPath))
        {
            return this.ReadPath(a);
        }
        return this.ReadOtherNode(a);
    }

    /// <summary>
    /// Page body: an int that ReadPage takes as the page index, a one-entry table, the children and
    /// node fields, then the page size as SizeF. The table is rewritten last, once its entry is
    /// known.
    /// </summary>
    private void WritePage(GarmenixPage a, BinaryWriter b)
    {
        b.Write(a.dptl());
        OffsetTable table = OffsetTable.CreateTable(b, new string[]
        {
            StringTable.GetString(1522912110)
        });
        this.WriteComposite(a, b, table);
        TypedObjectSerializer.Serialize(a.dpte(), typeof(SizeF), b);
        table.FlushTable();
    }

    private void WriteCanvas(GarmenixCanvas a, BinaryWriter b)
    {
        System.IO.Stream baseStream = b.BaseStream;
        OffsetTable table = OffsetTable.CreateTable(b, new string[]
        {
            StringTable.GetString(1522912110),
            StringTable.GetString(1522912089),
            StringTable.GetString(1522912066)
        });
        this.WriteTransformedPath(a, b, table);
        // Each SetEntryOffset/SetEntryLength pair brackets one value. The "length" actually holds
        // the end position rather than a byte count, and readers seek to that position.
        table.SetEntryOffset(StringTable.GetString(1522912066), baseStream.Position);
        TypedObjectSerializer.Serialize(a.sgi(), typeof(PageLink), b);
        table.SetEntryLength(StringTable.GetString(1522912066), baseStream.Position);
        table.FlushTable();
    }

    private void WriteGroup(GarmenixGroup a, BinaryWriter b)
    {
        OffsetTable table = OffsetTable.CreateTable(b, new string[]
        {
            StringTable.GetString(1522912110)
        });
        this.WriteComposite(a, b, table);
        // The tag is serialized as object, so TypedObjectSerializer picks its layout; ReadGroup
        // reads it back with typeof(object).
        TypedObjectSerializer.Serialize(a.GetTag(), typeof(object), b);
        table.FlushTable();
    }

    /// <summary>
    /// Path body order: the five-entry table, transformed-path data, pen, brush, the fill mode as
    /// int, then PageLink. ReadPath depends on exactly this sequence.
    /// </summary>
    private void WritePath(GarmenixPath a, BinaryWriter b)
    {
        System.IO.Stream baseStream = b.BaseStream;
        OffsetTable table = OffsetTable.CreateTable(b, new string[]
        {
            StringTable.GetString(1522912110),
            StringTable.GetString(1522912089),
            StringTable.GetString(1522912050),
            StringTable.GetString(1522912036),
            StringTable.GetString(1522912066)
        });
        this.WriteTransformedPath(a, b, table);
        table.SetEntryOffset(StringTable.GetString(1522912050), baseStream.Position);
        TypedObjectSerializer.Serialize(a.ayje(), typeof(PenStyle2), b);
        table.SetEntryLength(StringTable.GetString(1522912050), baseStream.Position);
        table.SetEntryOffset(StringTable.GetString(1522912036), baseStream.Position);
        TypedObjectSerializer.Serialize(a.ayjg(), typeof(BrushBase), b);
        table.SetEntryLength(StringTable.GetString(1522912036), baseStream.Position);
        // The fill mode lies outside every table entry, directly after the brush's end, which is
        // where ReadPath seeks before reading it.
        b.Write((int)a.dptr());
        table.SetEntryOffset(StringTable.GetString(1522912066), baseStream.Position);
        TypedObjectSerializer.Serialize(a.sgi(), typeof(PageLink), b);
        table.SetEntryLength(StringTable.GetString(1522912066), baseStream.Position);
        table.FlushTable();
    }

    /// <summary>
    /// Writes composite and node fields, then the transform with no bracket, then a nested
    /// GarmenixPath bracketed by the table's second key. Both the canvas table and the path table
    /// list that key second.
    /// </summary>
    private void WriteTransformedPath(TransformedPath a, BinaryWriter b, OffsetTable c)
    {
        this.WriteComposite(a, b, c);
        TypedObjectSerializer.Serialize(a.GetStyle(), typeof(Transform2D), b);
        c.SetEntryOffset(StringTable.GetString(1522912089), b.BaseStream.Position);
        TypedObjectSerializer.Serialize(a.GetPath(), typeof(GarmenixPath), b);
        c.SetEntryLength(StringTable.GetString(1522912089), b.BaseStream.Position);
    }

    /// <summary>
    /// Children are copied into an array and written as a SerializedList before the node's own
    /// fields, which is why every reader opens the list right after the table.
    /// </summary>
    private void WriteComposite(GarmenixCompositeNode a, BinaryWriter b, OffsetTable c)
    {
        int count = a.ChildCount();
        GarmenixNode[] array = new GarmenixNode[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = a[i];
        }
        SerializedList<GarmenixNode>.Create(array, b, null);
        this.WriteNode(a, b, c);
    }

    /// <summary>
    /// Writes a bool and a string through the registry's string serializer, then an AttributeList
    /// bracketed by the table's first key. Every table built in this class lists that key first, so
    /// the lookup succeeds for all four layouts.
    /// </summary>
    private void WriteNode(GarmenixNode a, BinaryWriter b, OffsetTable c)
    {
        ISerializer serializer = SerializerRegistry2.ResolveSerializer(typeof(string));
        b.Write(a.dpsn());
        serializer.Serialize(a.dpsp(), b);
        c.SetEntryOffset(StringTable.GetString(1522912110), b.BaseStream.Position);
        TypedObjectSerializer.Serialize(a.qou(), typeof(AttributeList), b);
        c.SetEntryLength(StringTable.GetString(1522912110), b.BaseStream.Position);
    }

    /// <summary>
    /// Reserves 8 bytes, saves the node, writes the end position into the reserved bytes and
    /// returns to the end. For example, starting at 100 the placeholder fills 100–107, the node
    /// runs from 108 to 250, 250 is written at 100, and writing resumes at 250.
    /// </summary>
    private void WriteOtherNode(GarmenixNode a, BinaryWriter b)
    {
        System.IO.Stream baseStream = b.BaseStream;
        long position = baseStream.Position;
        b.Write(0L);
        this._nodeSerializer.Save(b.BaseStream, a);
        long position2 = baseStream.Position;
        baseStream.Position = position;
        b.Write(position2);
        baseStream.Position = position2;
    }

    /// <summary>
    /// The table is read first, then the child list. The node object is built with the table's
    /// WriteEntryOffset as its callback and given the attribute record's offset before ReadNode
    /// skips those bytes.
    /// </summary>
    private GarmenixPage ReadPage(BinaryReader a)
    {
        int pageIndex = a.ReadInt32();
        OffsetTable table = OffsetTable.ReadTable(a, new string[]
        {
            StringTable.GetString(1522912110)
        });
        IList<GarmenixNode> collection = SerializedList<GarmenixNode>.Open(a);
        PageNodeCollection page = new PageNodeCollection(a, collection, new OffsetWriteHandler(table.WriteEntryOffset), pageIndex);
        page.WriteRecord(StringTable.GetString(1522912110), table.GetEntryOffset(StringTable.GetString(1522912110)), typeof(AttributeList));
        this.ReadNode(page, a, table);
        page.dptf((SizeF)TypedObjectSerializer.Deserialize(typeof(SizeF), a));
        return page;
    }

    private GarmenixCanvas ReadCanvas(BinaryReader a)
    {
        OffsetTable table = OffsetTable.ReadTable(a, new string[]
        {
            StringTable.GetString(1522912110),
            StringTable.GetString(1522912089),
            StringTable.GetString(1522912066)
        });
        IList<GarmenixNode> collection = SerializedList<GarmenixNode>.Open(a);
        ChannelCanvas canvas = new ChannelCanvas(a, collection, new OffsetWriteHandler(table.WriteEntryOffset));
        canvas.WriteRecord(StringTable.GetString(1522912110), table.GetEntryOffset(StringTable.GetString(1522912110)), typeof(AttributeList));
        canvas.WriteRecord(StringTable.GetString(1522912089), table.GetEntryOffset(StringTable.GetString(1522912089)), typeof(GarmenixPath));
        canvas.WriteRecord(StringTable.GetString(1522912066), table.GetEntryOffset(StringTable.GetString(1522912066)), typeof(PageLink));
        this.ReadTransformedPath(canvas, a, table);
        // Seeking to the link's recorded end skips the PageLink bytes without deserializing them;
        // the canvas was given their offset above.
        a.BaseStream.Position = table.GetEntryLength(StringTable.GetString(1522912066));
        return canvas;
    }

    private GarmenixGroup ReadGroup(BinaryReader a)
    {
        OffsetTable table = OffsetTable.ReadTable(a, new string[]
        {
            StringTable.GetString(1522912110)
        });
        IList<GarmenixNode> collection = SerializedList<GarmenixNode>.Open(a);
        StreamNodeGroup group = new StreamNodeGroup(a, collection, new OffsetWriteHandler(table.WriteEntryOffset));
        group.WriteRecord(StringTable.GetString(1522912110), table.GetEntryOffset(StringTable.GetString(1522912110)), typeof(AttributeList));
        this.ReadNode(group, a, table);
        group.SetTag(TypedObjectSerializer.Deserialize(typeof(object), a));
        return group;
    }

    private GarmenixPath ReadPath(BinaryReader a)
    {
        OffsetTable table = OffsetTable.ReadTable(a, new string[]
        {
            StringTable.GetString(1522912110),
            StringTable.GetString(1522912089),
            StringTable.GetString(1522912050),
            StringTable.GetString(1522912036),
            StringTable.GetString(1522912066)
        });
        IList<GarmenixNode> collection = SerializedList<GarmenixNode>.Open(a);
        LazyGarmenixPath path = new LazyGarmenixPath(a, collection, new OffsetWriteHandler(table.WriteEntryOffset));
        path.WriteRecord(StringTable.GetString(1522912110), table.GetEntryOffset(StringTable.GetString(1522912110)), typeof(AttributeList));
        path.WriteRecord(StringTable.GetString(1522912089), table.GetEntryOffset(StringTable.GetString(1522912089)), typeof(GarmenixPath));
        path.WriteRecord(StringTable.GetString(1522912050), table.GetEntryOffset(StringTable.GetString(1522912050)), typeof(PenStyle2));
        path.WriteRecord(StringTable.GetString(1522912036), table.GetEntryOffset(StringTable.GetString(1522912036)), typeof(BrushBase));
        path.WriteRecord(StringTable.GetString(1522912066), table.GetEntryOffset(StringTable.GetString(1522912066)), typeof(PageLink));
        this.ReadTransformedPath(path, a, table);
        // Leaves the stream at the brush's end, which is where WritePath put the fill-mode int;
        // pen and brush bytes are not deserialized here.
        a.BaseStream.Position = table.GetEntryLength(StringTable.GetString(1522912050));
        a.BaseStream.Position = table.GetEntryLength(StringTable.GetString(1522912036));
        path.dpts((FillMode)a.ReadInt32());
        a.BaseStream.Position = table.GetEntryLength(StringTable.GetString(1522912066));
        return path;
    }

    /// <summary>
    /// The prefix is an absolute end position, so subtracting the position after reading it gives
    /// the body length: with the example above, 250 − 108 = 142 bytes for the SubStream.
    /// </summary>
    private GarmenixNode ReadOtherNode(BinaryReader a)
    {
        System.IO.Stream baseStream = a.BaseStream;
        long num = a.ReadInt64();
        long length = num - baseStream.Position;
        System.IO.Stream stream = new SubStream(baseStream, length);
        GarmenixNode result;
        try
        {
            result = this._nodeSerializer.Load(stream);
        }
        finally
        {
            // Runs even if Load throws or reads less than the body, so the base stream always ends
            // up after this node.
            baseStream.Position = num;
        }
        return result;
    }

    /// <summary>
    /// Reads the node fields and the transform, then seeks to the nested path's recorded end
    /// instead of deserializing it, matching the bracketed write.
    /// </summary>
    private void ReadTransformedPath(TransformedPath a, BinaryReader b, OffsetTable c)
    {
        this.ReadNode(a, b, c);
        a.SetTransform((Transform2D)TypedObjectSerializer.Deserialize(typeof(Transform2D), b));
        b.BaseStream.Position = c.GetEntryLength(StringTable.GetString(1522912089));
    }

    /// <summary>
    /// Reads the bool and the string in WriteNode's order, then seeks past the AttributeList to the
    /// end position stored in the first entry.
    /// </summary>
    private void ReadNode(GarmenixNode a, BinaryReader b, OffsetTable c)
    {
        ISerializer serializer = SerializerRegistry2.ResolveSerializer(typeof(string));
        a.dpso(b.ReadBoolean());
        a.dpsq((string)serializer.Deserialize(b));
        b.BaseStream.Position = c.GetEntryLength(StringTable.GetString(1522912110));
    }

    /// <summary>
    /// A table is a run of (offset, end) long pairs, 16 bytes per key, starting where it was
    /// created or read. Entries are found by key and keep their index so they can be patched in
    /// place.
    /// </summary>
    private sealed class OffsetTable
    {
        private readonly BinaryWriter _writer;

        private readonly long _tableStart;

        private readonly Dictionary<string, OffsetTable.OffsetEntry> _entries = new Dictionary<string, OffsetTable.OffsetEntry>();

        private OffsetTable(BinaryWriter a, long b)
        {
            this._writer = a;
            this._tableStart = b;
        }

        /// <summary>
        /// Keys are bound to pairs by position, so they must be listed in the same order as when
        /// the table was written; a repeated key makes Dictionary.Add throw. A BinaryWriter over
        /// the reader's stream lets WriteEntryOffset patch the table later.
        /// </summary>
        public static OffsetTable ReadTable(BinaryReader a, string[] b)
        {
            OffsetTable table = new OffsetTable(new BinaryWriter(a.BaseStream), a.BaseStream.Position);
            for (int i = 0; i < b.Length; i++)
            {
                long num = a.ReadInt64();
                long num2 = a.ReadInt64();
                Dictionary<string, OffsetTable.OffsetEntry> dictionary = table._entries;
                string key = b[i];
                OffsetTable.OffsetEntry entry = new OffsetTable.OffsetEntry();
                entry.SetIndex(i);
                entry.SetOffset(num);
                entry.SetLength(num2);
                dictionary.Add(key, entry);
            }
            return table;
        }

        /// <summary>
        /// Writes zeroed pairs as placeholders; an entry the caller never sets is flushed as zeros.
        /// </summary>
        public static OffsetTable CreateTable(BinaryWriter a, string[] b)
        {
            OffsetTable table = new OffsetTable(a, a.BaseStream.Position);
            for (int i = 0; i < b.Length; i++)
            {
                a.Write(0L);
                a.Write(0L);
                Dictionary<string, OffsetTable.OffsetEntry> dictionary = table._entries;
                string key = b[i];
                OffsetTable.OffsetEntry value = new OffsetTable.OffsetEntry();
                value.SetIndex(i);
                dictionary.Add(key, value);
            }
            return table;
        }

        public long GetEntryOffset(string a)
        {
            return this._entries[a].GetOffset();
        }

        public void SetEntryOffset(string a, long b)
        {
            this._entries[a].SetOffset(b);
        }

        public long GetEntryLength(string a)
        {
            return this._entries[a].GetLength();
        }

        public void SetEntryLength(string a, long b)
        {
            this._entries[a].SetLength(b);
        }

        public void FlushTable()
        {
            System.IO.Stream baseStream = this._writer.BaseStream;
            long position = baseStream.Position;
            // Dictionary order does not matter, because each entry seeks to its own slot.
            foreach (OffsetTable.OffsetEntry current in this._entries.Values)
            {
                // For example, entry index 2 of a table starting at 500 is written at 500 + 2·2·8
                // = 532.
                baseStream.Position = this._tableStart + (long)current.GetIndex() * 2L * 8L;
                this._writer.Write(current.GetOffset());
                this._writer.Write(current.GetLength());
            }
            // Restores the position so writing continues after the body.
            baseStream.Position = position;
        }

        /// <summary>
        /// Updates one entry's offset both in memory and in the stream, leaving its end value
        /// alone. Readers pass it to the nodes they build as the OffsetWriteHandler.
        /// </summary>
        public void WriteEntryOffset(string a, long b)
        {
            OffsetTable.OffsetEntry entry = this._entries[a];
            entry.SetOffset(b);
            System.IO.Stream baseStream = this._writer.BaseStream;
            long position = baseStream.Position;
            baseStream.Position = this._tableStart + (long)entry.GetIndex() * 2L * 8L;
            this._writer.Write(entry.GetOffset());
            baseStream.Position = position;
        }

        internal sealed class OffsetEntry
        {
            private int _index;

            private long _offset;

            private long _length;

            public OffsetEntry()
            {
            }

            public int GetIndex()
            {
                return this._index;
            }

            public void SetIndex(int a)
            {
                this._index = a;
            }

            public long GetOffset()
            {
                return this._offset;
            }

            public void SetOffset(long a)
            {
                this._offset = a;
            }

            public long GetLength()
            {
                return this._length;
            }

            public void SetLength(long a)
            {
                this._length = a;
            }
        }
    }

    /// <summary>
    /// Signature matched by OffsetTable.WriteEntryOffset.
    /// </summary>
    public delegate void OffsetWriteHandler(string key, long offset);
}
