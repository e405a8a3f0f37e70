/*
 * Writes scene objects to a BinaryWriter and reads them back. Each object begins with a presence
 * flag and an assembly-qualified type name. WriteObject and ReadObject then dispatch on type to
 * matching Write/Read pairs, and anything unmatched is stored as an opaque blob through
 * ImageSerializer2. Structured nodes begin with an OffsetTable of start/end slots: it is written
 * as zeros, filled by MarkStart/MarkEnd as fields are written, and back-patched by Flush. On
 * reading, bracketed fields are not deserialized. Their offsets go to proxy objects together with
 * PatchStart, and the reader seeks past them, so read order must mirror write order exactly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class DrawingSerializer : IBinarySerializer
    {
        /// <summary>
        /// Handles every node that the type dispatch does not recognise, in both directions.
        /// </summary>
        private readonly ImageSerializer2 imageSerializer = new ImageSerializer2();

        public void WriteObject(object instance, BinaryWriter writer)
        {
            // The presence flag comes first. A null instance writes only this false flag, and
            // ReadObject returns null when it reads it.
            writer.Write(instance != null);
            if (instance == null)
            {
                return;
            }

            var type = instance.GetType();

            if (instance is IElementContainer)
            {
                // A container is recorded under its base type. ReadObject matches names by exact
                // type equality, so a derived name would fall through to ReadRawNode.
                type = type.BaseType;
            }

            writer.Write(type.AssemblyQualifiedName);

            if (instance is PaperSettings)
            {
                WritePaperSettings((PaperSettings)instance, writer);
            }
            else if (instance is ShapeGroup2)
            {
                WriteShapeGroup((ShapeGroup2)instance, writer);
            }
            else if (instance is TaggedNode)
            {
                WriteTaggedNode((TaggedNode)instance, writer);
            }
            else if (instance is CompositeShape)
            {
                WriteCompositeShape((CompositeShape)instance, writer);
            }
            else
            {
                // Any other instance must be a SceneNode; otherwise this cast throws
                // InvalidCastException.
                WriteRawNode((SceneNode)instance, writer);
            }
        }

        public object ReadObject(BinaryReader reader)
        {
            if (!reader.ReadBoolean())
            {
                return null;
            }

            // A name that Type.GetType cannot resolve gives null, which matches no branch, so the
            // data is read as a raw blob.
            var type = Type.GetType(reader.ReadString());

            if (type == typeof(PaperSettings))
            {
                return ReadPaperSettings(reader);
            }

            if (type == typeof(ShapeGroup2))
            {
                return ReadShapeGroup(reader);
            }

            if (type == typeof(TaggedNode))
            {
                return ReadTaggedNode(reader);
            }

            if (type == typeof(CompositeShape))
            {
                return ReadCompositeShape(reader);
            }

            return ReadRawNode(reader);
        }

        private void WritePaperSettings(PaperSettings chunked, BinaryWriter writer)
        {
            // The tray value comes before the table. ReadPaperSettings reads it back as the Int32
            // that it passes to ProxyNodeList2 as flags.
            writer.Write(chunked.GetTray());
            var metainfo = OffsetTable.CreateTable(writer, new[] { StringDecoder.DecodeString(312513250) });

            WriteCompositeNode(chunked, writer, metainfo);
            // The size is written after the bracketed attributes, has no mark and is read eagerly.
            ObjectSerializer.WriteObject(chunked.GetSize(), typeof(SizeF), writer);

            metainfo.Flush();
        }

        private void WriteShapeGroup(ShapeGroup2 elements, BinaryWriter writer)
        {
            var stream = writer.BaseStream;
            var metainfo = OffsetTable.CreateTable(writer, new[] { StringDecoder.DecodeString(312513250), StringDecoder.DecodeString(312513267), StringDecoder.DecodeString(312513158) });

            WriteVisualElement(elements, writer, metainfo);
            // These marks bracket the hyperlink with absolute stream positions, so the reader can
            // skip it and hand its start to the proxy.
            metainfo.MarkStart(StringDecoder.DecodeString(312513158), stream.Position);
            ObjectSerializer.WriteObject(elements.GetHyperlink(), typeof(Hyperlink2), writer);
            metainfo.MarkEnd(StringDecoder.DecodeString(312513158), stream.Position);

            metainfo.Flush();
        }

        private void WriteTaggedNode(TaggedNode result, BinaryWriter writer)
        {
            var metainfo = OffsetTable.CreateTable(writer, new[] { StringDecoder.DecodeString(312513250) });

            WriteCompositeNode(result, writer, metainfo);
            ObjectSerializer.WriteObject(result.GetTag(), typeof(object), writer);

            metainfo.Flush();
        }

        private void WriteCompositeShape(CompositeShape element, BinaryWriter writer)
        {
            var stream = writer.BaseStream;
            // The slot order must match ReadCompositeShape, because a slot's index fixes its place
            // in the stream at origin + index*16.
            var metainfo = OffsetTable.CreateTable(writer, new[]
            {
                StringDecoder.DecodeString(312513250),
                StringDecoder.DecodeString(312513267),
                StringDecoder.DecodeString(312513174),
                StringDecoder.DecodeString(312513196),
                StringDecoder.DecodeString(312513158),
            });

            WriteVisualElement(element, writer, metainfo);
            metainfo.MarkStart(StringDecoder.DecodeString(312513174), stream.Position);
            ObjectSerializer.WriteObject(element.GetPen(), typeof(StrokeStyle), writer);
            metainfo.MarkEnd(StringDecoder.DecodeString(312513174), stream.Position);

            metainfo.MarkStart(StringDecoder.DecodeString(312513196), stream.Position);
            ObjectSerializer.WriteObject(element.GetBrush(), typeof(BrushDescriptor), writer);
            metainfo.MarkEnd(StringDecoder.DecodeString(312513196), stream.Position);

            // The fill mode sits between the brush and hyperlink regions and has no mark of its
            // own. The reader finds it by seeking to the brush's end.
            writer.Write((int)element.GetFillMode());

            metainfo.MarkStart(StringDecoder.DecodeString(312513158), stream.Position);
            ObjectSerializer.WriteObject(element.GetHyperlink(), typeof(Hyperlink2), writer);
            metainfo.MarkEnd(StringDecoder.DecodeString(312513158), stream.Position);

            metainfo.Flush();
        }

        private void WriteVisualElement(VisualElement element, BinaryWriter writer, OffsetTable metainfo)
        {
            WriteCompositeNode(element, writer, metainfo);
            // The transform is written without marks and read eagerly. The clip is bracketed so
            // the reader can jump over it.
            ObjectSerializer.WriteObject(element.RenderTransform, typeof(TransformMatrix), writer);
            metainfo.MarkStart(StringDecoder.DecodeString(312513267), writer.BaseStream.Position);
            ObjectSerializer.WriteObject(element.Clip, typeof(CompositeShape), writer);
            metainfo.MarkEnd(StringDecoder.DecodeString(312513267), writer.BaseStream.Position);
        }

        private void WriteCompositeNode(CompositeNode elements, BinaryWriter writer, OffsetTable metainfo)
        {
            var count = elements.ChildCount();
            // Children are copied out through the indexer into an array, which BinaryStreamList
            // writes before any scene-node fields.
            var copy = new SceneNode[count];
            for (var i = 0; i < count; i++)
            {
                copy[i] = elements[i];
            }

            BinaryStreamList<SceneNode>.CreateFrom(copy, writer, null);

            WriteSceneNode(elements, writer, metainfo);
        }

        private void WriteSceneNode(SceneNode element, BinaryWriter writer, OffsetTable metainfo)
        {
            // The id is written by the converter registered for string, which ReadSceneNode
            // resolves the same way.
            var provider = ConverterRegistry.Resolve(typeof(string));

            writer.Write(element.IsDisplayed());

            provider.WriteObject(element.GetId(), writer);

            // Only the attributes are bracketed; the flag and id before them are read eagerly.
            metainfo.MarkStart(StringDecoder.DecodeString(312513250), writer.BaseStream.Position);
            ObjectSerializer.WriteObject(element.GetAttributes(), typeof(HeaderCollection), writer);
            metainfo.MarkEnd(StringDecoder.DecodeString(312513250), writer.BaseStream.Position);
        }

        private void WriteRawNode(SceneNode node, BinaryWriter writer)
        {
            var stream = writer.BaseStream;
            // An 8-byte placeholder is reserved. After the blob is saved, the placeholder is
            // overwritten with the absolute stream position just past the blob, not with a length.
            // For example, with the placeholder at 100 and the blob from 108 to 500, the value 500
            // is stored.
            var lengthPosition = stream.Position;
            writer.Write((long)0);

            imageSerializer.Save(writer.BaseStream, node);

            var position = stream.Position;
            stream.Position = lengthPosition;
            writer.Write(position);
            stream.Position = position;
        }

        private PaperSettings ReadPaperSettings(BinaryReader reader)
        {
            var flags = reader.ReadInt32();
            var metainfo = OffsetTable.ReadTable(reader, new[] { StringDecoder.DecodeString(312513250) });

            var index = BinaryStreamList<SceneNode>.ReadFrom(reader);

            // The proxy receives the reader, the child list and PatchStart. It also receives the
            // attributes' start offset and type in place of a deserialized value.
            var chunked = new ProxyNodeList2(reader, index, new SetPositionHandler(metainfo.PatchStart), flags);
            chunked.SetProxyProperty(StringDecoder.DecodeString(312513250), metainfo.GetStartOf(StringDecoder.DecodeString(312513250)), typeof(HeaderCollection));

            // ReadSceneNode leaves the stream at the end of the attributes, which is exactly where
            // the size was written.
            ReadSceneNode(chunked, reader, metainfo);
            chunked.SetSize((SizeF)ObjectSerializer.ReadObject(typeof(SizeF), reader));

            return chunked;
        }

        private ShapeGroup2 ReadShapeGroup(BinaryReader reader)
        {
            var metainfo = OffsetTable.ReadTable(reader, new[] { StringDecoder.DecodeString(312513250), StringDecoder.DecodeString(312513267), StringDecoder.DecodeString(312513158) });

            var array = BinaryStreamList<SceneNode>.ReadFrom(reader);

            var eve = new NodeProxyList(reader, array, new SetPositionHandler(metainfo.PatchStart));
            eve.SetProxyValue(StringDecoder.DecodeString(312513250), metainfo.GetStartOf(StringDecoder.DecodeString(312513250)), typeof(HeaderCollection));
            eve.SetProxyValue(StringDecoder.DecodeString(312513267), metainfo.GetStartOf(StringDecoder.DecodeString(312513267)), typeof(CompositeShape));
            eve.SetProxyValue(StringDecoder.DecodeString(312513158), metainfo.GetStartOf(StringDecoder.DecodeString(312513158)), typeof(Hyperlink2));

            ReadVisualElement(eve, reader, metainfo);

            // Seeking to the hyperlink's end leaves the stream after this object, even though the
            // hyperlink itself was never read.
            reader.BaseStream.Position = metainfo.GetEndOf(StringDecoder.DecodeString(312513158));

            return eve;
        }

        private TaggedNode ReadTaggedNode(BinaryReader reader)
        {
            var metainfo = OffsetTable.ReadTable(reader, new[] { StringDecoder.DecodeString(312513250) });

            var array = BinaryStreamList<SceneNode>.ReadFrom(reader);
            var result = new ProxyNodeList(reader, array, new SetPositionHandler(metainfo.PatchStart));
            result.UpdateProxy(StringDecoder.DecodeString(312513250), metainfo.GetStartOf(StringDecoder.DecodeString(312513250)), typeof(HeaderCollection));

            ReadSceneNode(result, reader, metainfo);
            result.SetTag(ObjectSerializer.ReadObject(typeof(object), reader));

            return result;
        }

        private CompositeShape ReadCompositeShape(BinaryReader reader)
        {
            var metainfo = OffsetTable.ReadTable(reader, new[]
            {
                StringDecoder.DecodeString(312513250),
                StringDecoder.DecodeString(312513267),
                StringDecoder.DecodeString(312513174),
                StringDecoder.DecodeString(312513196),
                StringDecoder.DecodeString(312513158),
            });

            var array = BinaryStreamList<SceneNode>.ReadFrom(reader);

            var element = new ResourceProxyCollection(reader, array, new SetPositionHandler(metainfo.PatchStart));
            element.SetProxyValue(StringDecoder.DecodeString(312513250), metainfo.GetStartOf(StringDecoder.DecodeString(312513250)), typeof(HeaderCollection));
            element.SetProxyValue(StringDecoder.DecodeString(312513267), metainfo.GetStartOf(StringDecoder.DecodeString(312513267)), typeof(CompositeShape));
            element.SetProxyValue(StringDecoder.DecodeString(312513174), metainfo.GetStartOf(StringDecoder.DecodeString(312513174)), typeof(StrokeStyle));
            element.SetProxyValue(StringDecoder.DecodeString(312513196), metainfo.GetStartOf(StringDecoder.DecodeString(312513196)), typeof(BrushDescriptor));
            element.SetProxyValue(StringDecoder.DecodeString(312513158), metainfo.GetStartOf(StringDecoder.DecodeString(312513158)), typeof(Hyperlink2));

            ReadVisualElement(element, reader, metainfo);

            // Pen and brush were written back to back, so after these seeks the stream sits at the
            // brush's end, where the fill-mode Int32 begins.
            reader.BaseStream.Position = metainfo.GetEndOf(StringDecoder.DecodeString(312513174));
            reader.BaseStream.Position = metainfo.GetEndOf(StringDecoder.DecodeString(312513196));
            element.SetFillMode((FillMode)reader.ReadInt32());
            reader.BaseStream.Position = metainfo.GetEndOf(StringDecoder.DecodeString(312513158));

            return element;
        }

        private SceneNode ReadRawNode(BinaryReader reader)
        {
            var stream = reader.BaseStream;
            var length = reader.ReadInt64();
            // The stored value is the absolute end, so subtracting the current position gives the
            // blob size: 500 - 108 = 392 in the example above.
            var available = length - stream.Position;

            Stream hosted = new SubStream2(stream, available);

            try
            {
                return imageSerializer.Load(hosted);
            }
            finally
            {
                // This runs even when Load throws or reads less than the whole blob, and it leaves
                // the stream just past the blob.
                stream.Position = length;
            }
        }

        private void ReadVisualElement(VisualElement element, BinaryReader reader, OffsetTable metainfo)
        {
            ReadSceneNode(element, reader, metainfo);

            element.SetRenderTransform((TransformMatrix)ObjectSerializer.ReadObject(typeof(TransformMatrix), reader));

            // Skips the clip, which follows the transform directly.
            reader.BaseStream.Position = metainfo.GetEndOf(StringDecoder.DecodeString(312513267));
        }

        private void ReadSceneNode(SceneNode node, BinaryReader reader, OffsetTable metainfo)
        {
            var provider = ConverterRegistry.Resolve(typeof(string));

            node.SetDisplayed(reader.ReadBoolean());
            node.SetId((string)provider.ReadObject(reader));

            // Jumps over the attributes, which are not read here.
            reader.BaseStream.Position = metainfo.GetEndOf(StringDecoder.DecodeString(312513250));
        }

        /// <summary>
        /// Matches OffsetTable.PatchStart, which the Read methods pass to each proxy.
        /// </summary>
        public delegate void SetPositionHandler(string name, long position);

        /// <summary>
        /// Holds one start/end pair per named region. On the stream each name has two Int64 slots
        /// at origin + index*16, in the order the names were given.
        /// </summary>
        private sealed class OffsetTable
        {
            private readonly BinaryWriter writer;

            private readonly long origin;

            /// <summary>
            /// Keyed by region name. A duplicate name makes Dictionary.Add throw ArgumentException,
            /// and an unknown name in the accessors throws KeyNotFoundException.
            /// </summary>
            private readonly Dictionary<string, PositionEntry> entries = new Dictionary<string, PositionEntry>();

            private OffsetTable(BinaryWriter writer, long position)
            {
                this.writer = writer;
                this.origin = position;
            }

            public static OffsetTable ReadTable(BinaryReader reader, string[] names)
            {
                // A BinaryWriter over the same stream lets PatchStart write into the stream being
                // read. origin is the position where the table begins.
                var sink = new OffsetTable(new BinaryWriter(reader.BaseStream), reader.BaseStream.Position);

                for (var i = 0; i < names.Length; i++)
                {
                    // Each slot stores the region's absolute start, then its absolute end.
                    var bot = reader.ReadInt64();
                    var top = reader.ReadInt64();

                    var entry = new PositionEntry();
                    entry.SetIndex(i);
                    entry.SetStart(bot);
                    entry.SetEnd(top);
                    sink.entries.Add(names[i], entry);
                }

                return sink;
            }

            public static OffsetTable CreateTable(BinaryWriter writer, string[] names)
            {
                var sink = new OffsetTable(writer, writer.BaseStream.Position);

                for (var i = 0; i < names.Length; i++)
                {
                    // Two zero Int64 values per name reserve the slot. A region that is never
                    // marked is still flushed as zeros.
                    writer.Write((long)0);
                    writer.Write((long)0);

                    var entry = new PositionEntry();
                    entry.SetIndex(i);
                    sink.entries.Add(names[i], entry);
                }

                return sink;
            }

            public long GetStartOf(string name) { return entries[name].GetStart(); }

            public void MarkStart(string name, long offset) { entries[name].SetStart(offset); }

            public long GetEndOf(string name) { return entries[name].GetEnd(); }

            public void MarkEnd(string name, long offset) { entries[name].SetEnd(offset); }

            public void Flush()
            {
                var stream = writer.BaseStream;
                var p = stream.Position;

                foreach (var entry in entries.Values)
                {
                    // With origin 200, slot index 2 lands at 232: the start is written there and
                    // the end at 240. The prior position is restored afterwards, so writing
                    // continues where it stopped.
                    stream.Position = origin + (entry.GetIndex() * 2 * 8);

                    writer.Write(entry.GetStart());
                    writer.Write(entry.GetEnd());
                }

                stream.Position = p;
            }

            public void PatchStart(string name, long offset)
            {
                var entry = entries[name];
                entry.SetStart(offset);

                var stream = writer.BaseStream;
                var p = stream.Position;

                // Only the start half of the slot is rewritten; the end keeps its stored value.
                stream.Position = origin + (entry.GetIndex() * 2 * 8);
                writer.Write(entry.GetStart());

                stream.Position = p;
            }

            /// <summary>
            /// The index fixes the slot. Start and end are absolute stream positions, taken from
            /// MarkStart/MarkEnd or read from the table.
            /// </summary>
            internal sealed class PositionEntry
            {
                private int index;

                private long start;

                private long end;

                public int GetIndex() { return this.index; }

                public void SetIndex(int index) { this.index = index; }

                public long GetStart() { return this.start; }

                public void SetStart(long value) { this.start = value; }

                public long GetEnd() { return this.end; }

                public void SetEnd(long value) { this.end = value; }
            }
        }
    }
