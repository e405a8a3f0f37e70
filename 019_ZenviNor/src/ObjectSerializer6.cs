/*
 * Serializes scene nodes to a seekable binary stream and reads them back. Write emits a presence
 * flag and an assembly-qualified type name, then picks a layout by runtime type; Read resolves the
 * name and picks the matching reader by exact type, falling back to a raw block saved by
 * StreamImageIO. The structured layouts open with an OffsetTable of zeroed start/end pairs, one
 * per named section, which Finish patches once the sections are written. Readers use those ends to
 * skip sections they do not decode. Each Write and Read pair must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ObjectSerializer6 : IBinarySerializer
{
    /// <summary>
    /// The same StreamImageIO instance serves both WriteRaw and ReadRaw.
    /// </summary>
    private readonly StreamImageIO rawSerializer = new StreamImageIO();
    
    /// <summary>
    /// Matches the signature of OffsetTable.RecordOffset: a section name and a stream offset.
    /// </summary>
    public delegate void OffsetSetHandler(string pathToOffset, long offsetValue);

    public void Write(object objToWrite, BinaryWriter writer)
    {
        // A single bool comes first; null writes only this false flag, and Read returns null on it
        // without reading a type name.
        writer.Write(objToWrite != null);
        if (objToWrite == null)
        {
            return;
        }

        Type objType = objToWrite.GetType();
        // Collections are recorded under their base type's name, so Read resolves and compares
        // that base type.
        if (objToWrite is IElementCollection)
        {
            objType = objType.BaseType;
        }

        writer.Write(objType.AssemblyQualifiedName);

        // The tests run in this order using `is`, so the first match wins. An object matching none
        // is cast to NodeBase5 and written raw, and the cast throws InvalidCastException for any
        // other type.
        if (objToWrite is ToleranceValue)
        {
            WriteTolerance((ToleranceValue)objToWrite, writer);
            return;
        }

        if (objToWrite is VisitableNode2)
        {
            WriteVisitable((VisitableNode2)objToWrite, writer);
            return;
        }

        if (objToWrite is VisitableNode3)
        {
            WritePayloadNode((VisitableNode3)objToWrite, writer);
            return;
        }

        if (objToWrite is ShapeGroup)
        {
            WriteShapeGroup((ShapeGroup)objToWrite, writer);
            return;
        }

        WriteRaw((NodeBase5)objToWrite, writer);
    }

    public object Read(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        // Type.GetType returns null for a name it cannot resolve; every comparison then fails and
        // the data is read as a raw block. Matches here use exact type equality.
        Type objType = Type.GetType(reader.ReadString());

        if (objType == typeof(ToleranceValue))
        {
            return ReadTolerance(reader);
        }

        if (objType == typeof(VisitableNode2))
        {
            return ReadVisitable(reader);
        }

        if (objType == typeof(VisitableNode3))
        {
            return ReadPayloadNode(reader);
        }

        if (objType == typeof(ShapeGroup))
        {
            return ReadShapeGroup(reader);
        }

        return ReadRaw(reader);
    }
    private void WriteTolerance(ToleranceValue cADobject, BinaryWriter writer)
    {
        // ReadTolerance reads this leading value back with ReadInt32, before the offset table.
        writer.Write(cADobject.GetPrecision());
        // Layout: the precision value, a one-entry table, the child list, the node header (whose
        // extended data is the only section), then the unit. Finish must run last so the table
        // holds real positions.
        OffsetTable pathsOffset = OffsetTable.CreateTable(writer, new string[1] { ResourceStrings2.GetString(-923341776) });

        WriteContainer(cADobject, writer, pathsOffset);
        TypedValueSerializer.WriteValue(cADobject.GetUnit(), typeof(FloatPoint), writer);
        pathsOffset.Finish();
    }

    private void WriteVisitable(VisitableNode2 hatch, BinaryWriter writer)
    {
        Stream stream = writer.BaseStream;
        // Three sections: extended data, the shape group written by WriteClipped, and the link
        // target written below.
        OffsetTable pathsOffsets = OffsetTable.CreateTable(writer, new string[3] { ResourceStrings2.GetString(-923341776), ResourceStrings2.GetString(-923395526), ResourceStrings2.GetString(-923689178) });

        WriteClipped(hatch, writer, pathsOffsets);

        pathsOffsets.SetStart(ResourceStrings2.GetString(-923689178), stream.Position);
        TypedValueSerializer.WriteValue(hatch.GetValue(), typeof(LinkTarget), writer);
        pathsOffsets.SetEnd(ResourceStrings2.GetString(-923689178), stream.Position);
        // Until Finish runs, all three pairs on the stream are still zero.
        pathsOffsets.Finish();
    }

    private void WritePayloadNode(VisitableNode3 graphicalObject, BinaryWriter writer)
    {
        // Same shape as the tolerance layout without the leading precision: table, children,
        // header, then the payload written as object.
        OffsetTable pathsOffset = OffsetTable.CreateTable(writer, new string[1] { ResourceStrings2.GetString(-923341776) });

        WriteContainer(graphicalObject, writer, pathsOffset);
        TypedValueSerializer.WriteValue(graphicalObject.GetPayload(), typeof(object), writer);
        pathsOffset.Finish();
    }

    private void WriteShapeGroup(ShapeGroup objectWithText, BinaryWriter writer)
    {
        Stream stream = writer.BaseStream;
        // Five sections: those of WriteVisitable plus a start/end pair each for pen and paint.
        OffsetTable pathsOffsets = OffsetTable.CreateTable(writer, new string[5]
        {
            ResourceStrings2.GetString(-923341776),
            ResourceStrings2.GetString(-923395526),
            ResourceStrings2.GetString(-923564251),
            ResourceStrings2.GetString(-923453373),
            ResourceStrings2.GetString(-923689178)
        });

        WriteClipped((ClippedDrawable)objectWithText, writer, pathsOffsets);
        pathsOffsets.SetStart(ResourceStrings2.GetString(-923564251), stream.Position);
        TypedValueSerializer.WriteValue(objectWithText.GetPen(), typeof(PenSettings), writer);
        pathsOffsets.SetEnd(ResourceStrings2.GetString(-923564251), stream.Position);
        pathsOffsets.SetStart(ResourceStrings2.GetString(-923453373), stream.Position);
        TypedValueSerializer.WriteValue(objectWithText.GetPaint(), typeof(Brush3), writer);
        pathsOffsets.SetEnd(ResourceStrings2.GetString(-923453373), stream.Position);
        // The clip mode is a bare Int32 between the paint and link-target sections, with no table
        // entry; ReadShapeGroup reads it right after seeking to the paint section's end.
        writer.Write((int)objectWithText.GetClip());
        pathsOffsets.SetStart(ResourceStrings2.GetString(-923689178), stream.Position);
        TypedValueSerializer.WriteValue(objectWithText.GetValue(), typeof(LinkTarget), writer);
        pathsOffsets.SetEnd(ResourceStrings2.GetString(-923689178), stream.Position);
        pathsOffsets.Finish();
    }

    private void WriteClipped(ClippedDrawable objWithTextStyleAndLabel, BinaryWriter writer, OffsetTable pathsOffset)
    {
        // The order (children, header, transform, shape group section) must match ReadClipped; the
        // transform has no table entry and is read inline.
        WriteContainer(objWithTextStyleAndLabel, writer, pathsOffset);
        TypedValueSerializer.WriteValue(objWithTextStyleAndLabel.GetCurrent(), typeof(Transform2), writer);
        pathsOffset.SetStart(ResourceStrings2.GetString(-923395526), writer.BaseStream.Position);
        TypedValueSerializer.WriteValue(objWithTextStyleAndLabel.GetShapeGroup(), typeof(ShapeGroup), writer);
        pathsOffset.SetEnd(ResourceStrings2.GetString(-923395526), writer.BaseStream.Position);
    }

    private void WriteContainer(ContainerElement graphicalObject, BinaryWriter writer, OffsetTable pathsOffset)
    {
        // Children are copied by index into an array, which BinaryStreamList writes ahead of the
        // node's own header.
        int pathsCount = graphicalObject.ChildCount();
        NodeBase5[] paths = new NodeBase5[pathsCount];
        for (int pathIndex = 0; pathIndex < pathsCount; pathIndex++)
        {
            paths[pathIndex] = graphicalObject[pathIndex];
        }

        BinaryStreamList<NodeBase5>.Create(paths, writer);
        // The cast requires every ContainerElement passed here to also be a NodeBase5.
        WriteNodeHeader((NodeBase5)graphicalObject, writer, pathsOffset);
    }
    private void WriteNodeHeader(NodeBase5 path, BinaryWriter writer, OffsetTable pathsOffset)
    {
        // The label goes through the converter registered for string, and ReadNodeHeader uses the
        // same lookup, so both sides encode it alike.
        IBinarySerializer serializerForHeader = SerializerRegistry3.GetConverter(typeof(string));

        writer.Write(path.IsEnabled());
        serializerForHeader.Write(path.GetLabel(), writer);
        // In every structured layout this key names the extended-data section; readers jump past
        // it using its end offset instead of decoding it.
        pathsOffset.SetStart(ResourceStrings2.GetString(-923341776), writer.BaseStream.Position);
        TypedValueSerializer.WriteValue(path.GetExtendedData(), typeof(KeyValueList), writer);
        pathsOffset.SetEnd(ResourceStrings2.GetString(-923341776), writer.BaseStream.Position);
    }

    private void WriteRaw(NodeBase5 node, BinaryWriter writer)
    {
        Stream stream = writer.BaseStream;
        // Layout: an Int64 holding the absolute end position, then the saved bytes. Patching the
        // marker needs a seekable stream. For example, if the marker is written at 100, the
        // payload starts at 108, and a 50-byte save stores 158.
        long resetPositionOffset = stream.Position;

        // write value position marker
        writer.Write((long)0);

        // save object
        rawSerializer.Save(writer.BaseStream, node);
        long saveStreamPos = stream.Position;

        // save object offset
        stream.Position = resetPositionOffset;
        writer.Write(saveStreamPos);

        // restore stream position
        stream.Position = saveStreamPos;
    }
    private ToleranceValue ReadTolerance(BinaryReader reader)
    {
        // This Int32 is the leading value that WriteTolerance wrote.
        int pathsCount = reader.ReadInt32();
        OffsetTable paths = OffsetTable.ReadTable(reader, new string[1] { ResourceStrings2.GetString(-923341776) });

        IList<NodeBase5> paths1 = BinaryStreamList<NodeBase5>.Open(reader);

        // The list receives the table's RecordOffset, which rewrites a section's start on the
        // underlying stream.
        var objMemento = new SceneNodeList(reader, paths1, paths.RecordOffset, pathsCount);

        // Only the extended-data start is registered; the value is not read here, and
        // ReadNodeHeader jumps past it.
        objMemento.SetSectionValue(ResourceStrings2.GetString(-923341776), paths.GetStart(ResourceStrings2.GetString(-923341776)), typeof(KeyValueList));

        ReadNodeHeader((NodeBase5)objMemento, reader, paths);

        // After the header the stream sits at the extended-data end, where WriteTolerance put the
        // unit.
        objMemento.SetUnit((FloatPoint)TypedValueSerializer.ReadValue(typeof(FloatPoint), reader));
        return objMemento;
    }

    private VisitableNode2 ReadVisitable(BinaryReader reader)
    {
        OffsetTable hatch = OffsetTable.ReadTable(reader, new string[3] { ResourceStrings2.GetString(-923341776), ResourceStrings2.GetString(-923395526), ResourceStrings2.GetString(-923689178) });

        IList<NodeBase5> paths = BinaryStreamList<NodeBase5>.Open(reader);

        var objMemento = new StreamBlockList(reader, paths, hatch.RecordOffset);
        objMemento.SetValue(ResourceStrings2.GetString(-923341776), hatch.GetStart(ResourceStrings2.GetString(-923341776)), typeof(KeyValueList));
        objMemento.SetValue(ResourceStrings2.GetString(-923395526), hatch.GetStart(ResourceStrings2.GetString(-923395526)), typeof(ShapeGroup));
        objMemento.SetValue(ResourceStrings2.GetString(-923689178), hatch.GetStart(ResourceStrings2.GetString(-923689178)), typeof(LinkTarget));

        // ReadClipped leaves the stream at the shape group section's end; the seek below then
        // skips the link-target section, whose start was only registered.
        ReadClipped((ClippedDrawable)objMemento, reader, hatch);

        reader.BaseStream.Position = hatch.GetEnd(ResourceStrings2.GetString(-923689178));

        return objMemento;
    }

    private VisitableNode3 ReadPayloadNode(BinaryReader reader)
    {
        OffsetTable obj = OffsetTable.ReadTable(reader, new string[1] { ResourceStrings2.GetString(-923341776) });

        IList<NodeBase5> paths = BinaryStreamList<NodeBase5>.Open(reader);

        var objMemento = new EventedList(reader, paths, obj.RecordOffset);
        objMemento.SetTypedValue(ResourceStrings2.GetString(-923341776), obj.GetStart(ResourceStrings2.GetString(-923341776)), typeof(KeyValueList));

        ReadNodeHeader((NodeBase5)objMemento, reader, obj);
        objMemento.SetPayload(TypedValueSerializer.ReadValue(typeof(object), reader));

        return objMemento;
    }

    private ShapeGroup ReadShapeGroup(BinaryReader reader)
    {
        OffsetTable objectWithText = OffsetTable.ReadTable(reader, new string[5]
        {
            ResourceStrings2.GetString(-923341776),
            ResourceStrings2.GetString(-923395526),
            ResourceStrings2.GetString(-923564251),
            ResourceStrings2.GetString(-923453373),
            ResourceStrings2.GetString(-923689178)
        });

        IList<NodeBase5> paths = BinaryStreamList<NodeBase5>.Open(reader);

        var objMemento = new TypedItemList(reader, paths, objectWithText.RecordOffset);
        objMemento.RegisterHandler(ResourceStrings2.GetString(-923341776), objectWithText.GetStart(ResourceStrings2.GetString(-923341776)), typeof(KeyValueList));
        objMemento.RegisterHandler(ResourceStrings2.GetString(-923395526), objectWithText.GetStart(ResourceStrings2.GetString(-923395526)), typeof(ShapeGroup));
        objMemento.RegisterHandler(ResourceStrings2.GetString(-923564251), objectWithText.GetStart(ResourceStrings2.GetString(-923564251)), typeof(PenSettings));
        objMemento.RegisterHandler(ResourceStrings2.GetString(-923453373), objectWithText.GetStart(ResourceStrings2.GetString(-923453373)), typeof(Brush3));
        objMemento.RegisterHandler(ResourceStrings2.GetString(-923689178), objectWithText.GetStart(ResourceStrings2.GetString(-923689178)), typeof(LinkTarget));

        ReadClipped((ClippedDrawable)objMemento, reader, objectWithText);
        
        // Pen and paint values are only registered with their starts, so the reader seeks past
        // them instead of decoding them.
        reader.BaseStream.Position = objectWithText.GetEnd(ResourceStrings2.GetString(-923564251));
        // The paint section ends right before the clip mode Int32 that WriteShapeGroup placed
        // there.
        reader.BaseStream.Position = objectWithText.GetEnd(ResourceStrings2.GetString(-923453373));
        objMemento.SetClip((PolygonFillMode)reader.ReadInt32());
        // Skips the link-target section so the stream ends after the whole record.
        reader.BaseStream.Position = objectWithText.GetEnd(ResourceStrings2.GetString(-923689178));
        
        return objMemento;
    }

    private NodeBase5 ReadRaw(BinaryReader reader)
    {
        Stream stream = reader.BaseStream;

        // The Int64 is the absolute end written by WriteRaw; subtracting the current position,
        // just past the marker, gives the payload length, e.g. 158 - 108 = 50.
        long position = reader.ReadInt64();
        long length = position - stream.Position;

        var memStream = new OffsetStream(stream, length);

        try
        {
            return rawSerializer.Load(memStream);
        }
        finally
        {
            // The finally block moves the stream to the end position even when Load throws, so the
            // next read starts after this block.
            stream.Position = position;
        }
    }
    private void ReadClipped(ClippedDrawable objWithTextStyleAndLabel, BinaryReader reader, OffsetTable offsets)
    {
        ReadNodeHeader((NodeBase5)objWithTextStyleAndLabel, reader, offsets);
        // The transform is read inline right after the header, mirroring WriteClipped; the shape
        // group section after it is skipped by the seek below.
        objWithTextStyleAndLabel.SetCurrent((Transform2)TypedValueSerializer.ReadValue(typeof(Transform2), reader));

        reader.BaseStream.Position = offsets.GetEnd(ResourceStrings2.GetString(-923395526));
    }

    private void ReadNodeHeader(NodeBase5 node, BinaryReader reader, OffsetTable offsets)
    {
        IBinarySerializer serializerForHeader = SerializerRegistry3.GetConverter(typeof(string));

        // The enabled flag and label are read directly; the extended data that follows is skipped
        // by seeking to its recorded end.
        node.SetEnabled(reader.ReadBoolean());
        node.SetLabel((string)serializerForHeader.Read(reader));
        reader.BaseStream.Position = offsets.GetEnd(ResourceStrings2.GetString(-923341776));
    }

    /// <summary>
    /// A block of 16-byte slots at a fixed stream position, where slot i holds the absolute start
    /// and then the absolute end of the i-th named section. With three names the table spans 48
    /// bytes, and the third slot sits at startPosition + 32.
    /// </summary>
    private sealed class OffsetTable
    {
        private readonly BinaryWriter writer;
        private readonly long startPosition;
        private readonly Dictionary<string, OffsetEntry> entries;
        private OffsetTable(BinaryWriter writer, long offsetStartPoint)
        {
            this.writer = writer;
            startPosition = offsetStartPoint;
            entries = new Dictionary<string, OffsetEntry>();
        }

        /// <summary>
        /// Creates object pathsOffset instance
        /// </summary>
        public static OffsetTable ReadTable(BinaryReader reader, string[] names)
        {
            // A writer wraps the reader's stream so RecordOffset can patch slots while reading;
            // startPosition is taken before any slot is read.
            OffsetTable obj = new OffsetTable(new BinaryWriter(reader.BaseStream), reader.BaseStream.Position);

            for (int pathOrdinal = 0; pathOrdinal < names.Length; pathOrdinal++)
            {
                var offset = reader.ReadInt64();
                // Despite its name, this second value is the absolute end position recorded by
                // SetEnd, not a length.
                var size = reader.ReadInt64();

                var entry = new OffsetEntry();
                entry.SetIndex(pathOrdinal);
                entry.SetStart(offset);
                entry.SetEnd(size);
                // Dictionary.Add throws on a repeated name, so the names in one table must be
                // distinct.
                obj.entries.Add(names[pathOrdinal], entry);
            }

            return obj;
        }

        /// <summary>
        /// Creates object pathsOffset instance
        /// </summary>
        public static OffsetTable CreateTable(BinaryWriter writer, string[] names)
        {
            // Slots are reserved as zero pairs, and a section never given SetStart or SetEnd still
            // holds zeros after Finish.
            OffsetTable offsets = new OffsetTable(writer, writer.BaseStream.Position);

            for (int pathOrdinal = 0; pathOrdinal < names.Length; pathOrdinal++)
            {
                // offset placeholder
                writer.Write((long)0);

                // size placeholder
                writer.Write((long)0);

                var entry = new OffsetEntry();
                entry.SetIndex(pathOrdinal);
                offsets.entries.Add(names[pathOrdinal], entry);
            }

            return offsets;
        }

        public long GetStart(string name)
        {
            // Unknown names throw KeyNotFoundException here and in the other accessors.
            return entries[name].GetStart();
        }

        public void SetStart(string name, long offset)
        {
            entries[name].SetStart(offset);
        }
        public long GetEnd(string name)
        {
            return entries[name].GetEnd();
        }

        public void SetEnd(string name, long size)
        {
            entries[name].SetEnd(size);
        }

        /// <summary>
        /// Apply collected offset and size for all objects
        /// </summary>
        public void Finish()
        {
            // Writes each entry into its slot by index, then returns to the saved position so
            // writing continues after the last section.
            Stream stream = writer.BaseStream;
            long positionSaved = stream.Position;

            foreach (var info in entries.Values)
            {
                stream.Position = startPosition + (info.GetIndex() * 2 * sizeof(long));
                writer.Write(info.GetStart());
                writer.Write(info.GetEnd());
            }

            stream.Position = positionSaved;
        }

        public void RecordOffset(string name, long value)
        {
            // Updates only the start, both in memory and in the slot's first eight bytes; the
            // stored end is left as it was, and the stream position is restored afterwards.
            OffsetEntry valueAndPos = entries[name];
            valueAndPos.SetStart(value);

            Stream stream = writer.BaseStream;
            long currentStreamPos = stream.Position;

            stream.Position = startPosition + (valueAndPos.GetIndex() * 2 * sizeof(long));
            writer.Write(valueAndPos.GetStart());

            stream.Position = currentStreamPos;
        }

        /// <summary>
        /// In-memory copy of one slot: its index in the table plus the start and end positions.
        /// </summary>
        internal sealed class OffsetEntry
        {
            private int index;
            private long start;
            private long end;

            public int GetIndex()
            {
                return this.index;
            }

            public void SetIndex(int value)
            {
                this.index = value;
            }

            public long GetStart()
            {
                return this.start;
            }

            public void SetStart(long value)
            {
                this.start = value;
            }

            public long GetEnd()
            {
                return this.end;
            }

            public void SetEnd(long value)
            {
                this.end = value;
            }
        }
    }
}
