using System;
using System.IO;

[StringValue]
internal sealed class SerialContainer : BinaryBlockRecord
{
    /// <summary>
    /// Data
    /// </summary>
    private byte[][] parts;
    /// <summary>
    /// The number of data parts
    /// </summary>
    private int partCount;
    /// <summary>
    /// Indicates data existing
    /// </summary>
    private bool enabled;

    /// <summary>
    /// Table value
    /// </summary>
    private BlockTable tableValue;
    /// <summary>
    /// Contours value
    /// </summary>
    private GlyphContours contoursValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="SerialContainer"/> class.
    /// </summary>
    public SerialContainer(int partCount)
    {
        this.partCount = partCount;
        SetEnabled(true);
        CreateValues();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SerialContainer"/> class.
    /// </summary>
    public SerialContainer(byte[] bytes)
    {
        // Records read from bytes always use four parts.
        partCount = 4;
        SetData(bytes);
        // The first byte is the enabled flag; it decides which payload object LoadPayload fills,
        // so it must be set before LoadPayload runs.
        SetEnabled(Convert.ToBoolean(bytes[0]));
        AllocateParts();
        // Both payload objects must exist before LoadPayload calls SelectPayload.
        CreateValues();
        LoadPayload(bytes);
    }
    #region [  BinaryBlockRecord members  ]
    /// <summary>
    /// Gets the type code.
    /// </summary>
    public override int GetSize()
    {
        // Fixed four-byte type code written in the block header; it must stay unchanged for files
        // to round-trip.
        return 1668641398;
    }
    /// <summary>
    /// Gets the length.
    /// </summary>
    public override int GetCrc()
    {
        // The length is one flag byte plus the concatenated payload, rounded up by the padding
        // helper to match what WriteBody emits.
        var bytes = SelectPayload().ConcatenateParts();
        return StreamPaddingHelper.Align(1 + bytes.Length);
    }
    /// <summary>
    /// Gets the flags.
    /// </summary>
    public override int GetFlags()
    {
        return 4;
    }
    #endregion
    #region [  Base members  ]
    /// <summary>
    /// Checks the available data.
    /// </summary>
    public bool IsEnabled()
    {
        return enabled;
    }
    /// <summary>
    /// Sets the available data.
    /// </summary>
    public void SetEnabled(bool value)
    {
        // Setting the same value again does nothing, so parts is allocated only on a real change.
        if (value == enabled) return;
        enabled = value;
        AllocateParts();
    }
    /// <summary>
    /// Get data part by number
    /// </summary>
    public byte[] GetBlock(int index)
    {
        return parts[index];
    }
    /// <summary>
    /// Gets data
    /// </summary>
    public BitFieldCodec SelectPayload()
    {
        // The enabled flag chooses between the table and the contours payload; reading and writing
        // use the same choice.
        if (IsEnabled())
        {
            return tableValue;
        }
        return contoursValue;
    }
    #endregion

    /// <summary>
    /// Writes the specified writer.
    /// </summary>
    public override void WriteBody(ZenviNor.StreamContainer stream, int mode)
    {
        WriteOwnHeader(stream);

        // Padding is measured from after the header, covering the flag byte and payload only.
        long start = stream.Position;

        // write available data sign
        stream.Write(new byte[] {Convert.ToByte(enabled)});

        byte[] bytes = SelectPayload().ConcatenateParts();
        stream.Write(bytes);

        // Pads the body to the alignment that GetCrc reports as the length.
        StreamPaddingHelper.PadStream(stream, start);
    }

    /// <summary>
    /// Gets the data.
    /// </summary>
    public BitFieldCodec SelectPayloadForRead()
    {
        if (IsEnabled())
        {
            return tableValue;
        }
        return contoursValue;
    }
    /// <summary>
    /// Sets the data.
    /// </summary>
    private void LoadPayload(byte[] bytes)
    {
        // The payload excludes the leading flag byte and the final byte of the input, so the input
        // must hold at least two bytes.
        var payload = new byte[bytes.Length - 2];
        Array.Copy(bytes, 1, payload, 0, payload.Length);
        SelectPayload().SetKeyBytes(payload);
    }
    /// <summary>
    /// Creates the data.
    /// </summary>
    private void AllocateParts()
    {
        // allocate memory
        if (parts == null) parts = new byte[partCount][];
    }
    /// <summary>
    /// Creates available value.
    /// </summary>
    private void CreateValues()
    {
        contoursValue = new GlyphContours(partCount);
        tableValue = new BlockTable(partCount);
    }
}

internal sealed class ArrayFormatter : IBinarySerializer
{
    /// <summary>
    /// Type of the source array.
    /// </summary>
    private readonly Type arrayType;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayFormatter" /> class.
    /// </summary>
    /// <param name="arrayType">The type of the source array.</param>
    public ArrayFormatter(Type arrayType)
    {
        this.arrayType = arrayType;
    }

    /// <summary>
    /// Write of the object.
    /// </summary>
    /// <param name="value">Value for write.</param>
    /// <param name="writer">Instance BinaryWriter.</param>
    public void Write(object value, System.IO.BinaryWriter writer)
    {
        var array = value as System.Array;
        if (array == null)
        {
            // A length of -1 marks a null array, which Read turns back into null; an empty array
            // writes length 0 and no elements.
            writer.Write(-1);
            return;
        }

        var length = array.Length;
        writer.Write(length);

        if (length > 0)
        {
            var elementType = arrayType.GetElementType();
            for (var i = 0; i < length; i++)
            {
                TypedValueSerializer.WriteValue(array.GetValue(i), elementType, writer);
            }
        }
    }

    /// <summary>
    /// Read of the object.
    /// </summary>
    /// <param name="reader">Instance BinaryReader.</param>
    /// <returns>Return readed object.</returns>
    public object Read(System.IO.BinaryReader reader)
    {
        var length = reader.ReadInt32();
        if (length < 0)
            return default(object);

        // The array is created from the stored array type, so Read must use the same type that
        // Write was built with.
        var array = (System.Array)Activator.CreateInstance(arrayType, length);
        if (length > 0)
        {
            var elementType = arrayType.GetElementType();
            for (var i = 0; i < length; i++)
            {
                var element = TypedValueSerializer.ReadValue(elementType, reader);
                array.SetValue(element, i);
            }
        }

        return array;
    }
}

internal sealed class BoundsSerializer : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        #region Write Data

        // The position is taken before the header so the packed transform writer can measure from
        // the start of the record.
        var start = writer.BaseStream.Position;

        #endregion

        BinaryPayloadWriter.WriteHeader(key, writer);

        var style = (BrushStyle3) key;

        new BrushWriter2().WriteTo(writer, style.GetBrush());

        // Field order is brush, pen, scale X, scale Y, then transform; readers depend on this
        // order.
        writer.Write((UInt32)style.GetPen());

        writer.Write((float)style.GetScaleX());

        writer.Write((float)style.GetScaleY());

        new PackedDataWriter(start, true).WriteBinary(writer, style.GetTransform());

        return true;
    }
}

internal sealed class SizeWriter2 : SealedPipelineStage
{
    internal override void Apply(FileCacheKey key, DeviceContext context)
    {
        var itemRef = (ItemRef)key;
        context.GetObjectTable().Translate(itemRef.GetVersion(), itemRef.GetState());
    }
}

internal sealed class BinaryBlock : RecordBase3
{
    /// <summary>
    /// Data
    /// </summary>
    private byte[] data;

    /// <summary>
    /// Gets the data.
    /// </summary>
    internal byte[] GetData()
    {
        return data;
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    internal void SetData(byte[] value)
    {
        data = value;
    }
}

internal sealed class ItemDispatcher : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        var flagsRecord = (FlagsRecord)record;

        // A handle index beyond the table is ignored, leaving the current pen unchanged.
        if (flagsRecord.GetFlags10() < context.GetHandleTable().Length)
        {
            var handle = context.GetPenHandle(flagsRecord.GetFlags10());

            if (handle != null)
            {
                var matrix = bridge.GetTarget();
                // The pen is transformed by the target matrix combined with the context transform
                // before it becomes the default pen.
                matrix.Multiply(context.BuildCombinedTransform());
                handle.Apply(matrix);
                context.SetDefaultPen(handle);
            }
        }
    }
}

internal sealed class ResolverEmitter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        var reference = (ReferenceRecord4)record;

        DisposableResource resource = null;
        // The tertiary reference is either an image block, loaded with the selected bitmap, or a
        // header record that is serialized; any other type fails the cast.
        if (reference.GetTertiary() is ImageBlock)
        {
            resource = new RasterLayer((Canvas2)((ImageBlock)reference.GetTertiary()).LoadImage(context.GetSelectedBitmap()));
        }
        else
        {
            resource = new RasterLayer((Canvas2)((HeaderRecord)reference.GetTertiary()).Serialize());
        }

        context.RegisterHandle(resource);
    }
}

internal sealed class RecordSkipper : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        // A non-zero size means the record body is skipped by seeking forward instead of writing
        // it.
        if (record.GetFlags5() != 0)
        {
            writer.BaseStream.Seek(record.GetFlags5(), SeekOrigin.Current);
        }
        return true;
    }
}

internal sealed class ConfigEntry : ConfigBase
{
    /// <summary>
    /// Identifier
    /// </summary>
    private CompositeId identifier;
    /// <summary>
    /// Revision
    /// </summary>
    private uint revision;
    /// <summary>
    /// Data
    /// </summary>
    private byte[] payload;
    /// <summary>
    /// Tag
    /// </summary>
    private ArrayBase tag;

    /// <summary>
    /// Gets the offset.
    /// </summary>
    internal override short GetOffset()
    {
        return base.GetOffset();
    }

    /// <summary>
    /// Sets the offset.
    /// </summary>
    internal override void SetOffset(short value)
    {
        // Only an offset of zero is accepted for this entry.
        if (value != 0) throw new ArgumentOutOfRangeException("DataType");
        base.SetOffset(value);
    }

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    internal CompositeId GetIdentifier()
    {
        return identifier;
    }

    /// <summary>
    /// Sets the identifier.
    /// </summary>
    internal void SetIdentifier(CompositeId value)
    {
        // The identifier must be a known name; unknown names are rejected before the field
        // changes.
        if (!KnownNameTable.IsKnownName(value.ToString())) throw new ArgumentOutOfRangeException("TypeNumber");
        identifier = value;
    }

    /// <summary>
    /// Gets the revision.
    /// </summary>
    internal uint GetRevision()
    {
        return revision;
    }

    /// <summary>
    /// Sets the revision.
    /// </summary>
    internal void SetRevision(uint value)
    {
        revision = value;
    }

    /// <summary>
    /// Gets the data.
    /// </summary>
    internal byte[] GetPayload()
    {
        return payload;
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    internal void SetPayload(byte[] value)
    {
        payload = value;
    }

    /// <summary>
    /// Gets the tag.
    /// </summary>
    internal ArrayBase GetTag()
    {
        return tag;
    }

    /// <summary>
    /// Sets the tag.
    /// </summary>
    internal void SetTag(ArrayBase value)
    {
        tag = value;
    }

    /// <summary>
    /// Сравнить объекты.
    /// </summary>
    protected bool EqualsCore(ConfigEntry other)
    {
        // Payload arrays are compared by content here, and GetHashCode hashes them by content too.
        return EqualsBase(other)
            && this.identifier.Matches(other.identifier)
            && this.GetRevision() == other.GetRevision()
            && TextLayout2.ArraysEqual<byte>(this.GetPayload(), other.GetPayload())
            && object.Equals(this.GetTag(), other.GetTag());
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return EqualsCore((ConfigEntry) obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            var hash = base.GetHashCode ();
            hash = (hash * 397) ^ this.identifier.GetHashCode();
            hash = (hash * 397) ^ (int)this.GetRevision ();
            hash = (hash * 397) ^ ArrayHelper.GetArrayHashCode (this.GetPayload ());
            hash = (hash * 397) ^ (this.GetTag () != null ? this.GetTag ().GetHashCode () : 0);
            return hash;
        }
    }
}

internal sealed class TripleDecoder : RecordParserBase
{
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader)
    {
        var triple = new ValueTriple();
        // The three integers are read in first, second, third order, matching the record layout.
        triple.SetFirst(reader.ReadInt32());
        triple.SetSecond(reader.ReadInt32());
        triple.SetThird(reader.ReadInt32());
        return triple;
    }
}

internal sealed class CollectionWriter2 : BinaryWritableBase
{
    internal override void WriteTo(KindedBase item, BinaryWriter writer)
    {
        var mesh = (MeshBuffers) item;
        // With no weights nothing is written at all, even if vertices exist.
        if (mesh.GetWeights() == null) return;

        // Weights are written before vertices; empty arrays write nothing for that part.
        if (mesh.GetWeights().Length != 0)
        {
            BinaryArrayHelper.WriteSingleArray(mesh.GetWeights(), writer);
        }

        if (mesh.GetVertices() != null && mesh.GetVertices().Length != 0)
        {
            foreach (ImageSize vertex in mesh.GetVertices())
            {
                new PairWriter4().WriteTo(vertex, writer);
            }
        }
    }
}

/// <summary>
/// Provides a generic base for strongly typed event argument.
/// </summary>
/// <typeparam name="TArgs">The type of the event arguments.</typeparam>
internal sealed class LockedEvent<TArgs> where TArgs : EventArgs
{
    #region [ Private variables ]
    /// <summary>
    /// Locker object.
    /// </summary>
    private object syncRoot = new object();

    /// <summary>
    /// Event.
    /// </summary>
    private EventHandler<TArgs> handlers;
    #endregion

    /// <summary>
    /// Adds a handler.
    /// </summary>
    /// <param name="handler"></param>
    private void CombineHandler(EventHandler<TArgs> handler)
    {
        EventHandler<TArgs> combined;
        EventHandler<TArgs> current;
        do
        {
            current = handlers;
            // Compare-and-swap retries until no other thread has changed the handler list between
            // read and replace.
            combined = (EventHandler<TArgs>)Delegate.Combine(current, handler);
        }
        while (System.Threading.Interlocked.CompareExchange(ref handlers, combined, current) != current);
    }

    /// <summary>
    /// Removes a handler.
    /// </summary>
    /// <param name="handler"></param>
    private void RemoveHandlerCore(EventHandler<TArgs> handler)
    {
        EventHandler<TArgs> remaining;
        EventHandler<TArgs> current;
        do
        {
            current = handlers;
            remaining = (EventHandler<TArgs>)Delegate.Remove(current, handler);
        }
        while (System.Threading.Interlocked.CompareExchange<EventHandler<TArgs>>(ref handlers, remaining, current) != current);
    }

    /// <summary>
    /// Adds a handler.
    /// </summary>
    /// <param name="handler"></param>
    public void AddHandler(EventHandler<TArgs> handler)
    {
        AddHandlerLocked(handler);
    }

    /// <summary>
    /// Removes a handler.
    /// </summary>
    /// <param name="handler"></param>
    public void RemoveHandler(EventHandler<TArgs> handler)
    {
        RemoveHandlerLocked(handler);
    }

    #region [ EventStrong Members ]
    /// <summary>
    /// Invokes the event handlers.
    /// </summary>
    public void Raise(object sender, TArgs args)
    {
        // Handlers run under the same lock used by add and remove, so a handler that blocks also
        // blocks subscription changes.
        lock (syncRoot)
        {
            // The delegate is copied to a local so a null check and call see the same value.
            var handler = handlers;
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }

    /// <summary>
    /// Unregisters an event handler.
    /// </summary>
    /// <param name="handler"></param>
    protected void RemoveHandlerLocked(EventHandler<TArgs> handler)
    {
        lock (syncRoot)
        {
            RemoveHandlerCore(handler);
        }
    }

    /// <summary>
    /// Registers an event handler.
    /// </summary>
    /// <param name="handler"></param>
    protected void AddHandlerLocked(EventHandler<TArgs> handler)
    {
        lock (syncRoot)
        {
            CombineHandler(handler);
        }
    }
    #endregion

}

internal sealed class PseudoClassConverter : EnumConverterBase<PseudoClassKind>
{
    public override string Encode(PseudoClassKind value)
    {
        switch (value)
        {
            case PseudoClassKind.FirstLine:
                return "firstLine";
            case PseudoClassKind.FirstLetter:
                return "firstLetter";
            case PseudoClassKind.After:
                return "after";
            case PseudoClassKind.Before:
                return "before";
            case PseudoClassKind.First:
                // The First kind maps to "first-child", not "first"; TryParse uses the same string
                // so the two stay symmetric.
                return "first-child";
            case PseudoClassKind.Left:
                return "left";
            case PseudoClassKind.Right:
                return "right";
            case PseudoClassKind.Link:
                return "link";
            case PseudoClassKind.Visited:
                return "visited";
            case PseudoClassKind.Focus:
                return "focus";
            case PseudoClassKind.Active:
                return "active";
            case PseudoClassKind.Hover:
                return "hover";
            case PseudoClassKind.Target:
                return "target";
            case PseudoClassKind.Default:
                return "default";
            case PseudoClassKind.Selection:
                return "selection";
            case PseudoClassKind.Marker:
                return "marker";
            default:
                // Undefined and any unlisted kind cannot be encoded.
                throw new ArgumentException("Value is incorrect");
        }
    }

    public override bool TryParse(string text, out PseudoClassKind value)
    {
        switch (text)
        {
            case "firstLine":
                value = PseudoClassKind.FirstLine;
                return true;
            case "firstLetter":
                value = PseudoClassKind.FirstLetter;
                return true;
            case "before":
                value = PseudoClassKind.Before;
                return true;
            case "after":
                value = PseudoClassKind.After;
                return true;
            case "first-child":
                value = PseudoClassKind.First;
                return true;
            case "left":
                value = PseudoClassKind.Left;
                return true;
            case "right":
                value = PseudoClassKind.Right;
                return true;
            case "link":
                value = PseudoClassKind.Link;
                return true;
            case "visited":
                value = PseudoClassKind.Visited;
                return true;
            case "focus":
                value = PseudoClassKind.Focus;
                return true;
            case "active":
                value = PseudoClassKind.Active;
                return true;
            case "hover":
                value = PseudoClassKind.Hover;
                return true;
            case "target":
                value = PseudoClassKind.Target;
                return true;
            case "default":
                value = PseudoClassKind.Default;
                return true;
            case "selection":
                value = PseudoClassKind.Selection;
                return true;
            case "marker":
                value = PseudoClassKind.Marker;
                return true;
            default:
                // Unrecognised text yields Undefined and false; matching is case-sensitive.
                value = PseudoClassKind.Undefined;
                return false;
        }
    }
}

/// <summary>
/// Helper class for types.
/// </summary>
internal static class TypeHelper
{
    #region [  Public members  ]
    /// <summary>
    /// Список Nullable типов.
    /// </summary>
    public static readonly Type[] nullableTypes = new[]
        {
            typeof (byte),
            typeof (sbyte),
            typeof (short),
            typeof (int),
            typeof (long),
            typeof (ushort),
            typeof (uint),
            typeof (ulong),
            typeof (char),
            typeof (float),
            typeof (double),
            typeof (decimal),
            typeof (bool),
        };

    /// <summary>
    /// Проверка типа на Nullable.
    /// </summary>
    /// <param name="type">Проверяемый тип.</param>
    public static bool IsNullableType(Type type)
    {
        ArgumentGuard2.ThrowIfNull(type, "type");
        // True only for a closed Nullable<T>; the nullableTypes list is not consulted here.
        return TypeExtensions3.IsGeneric(type) && (type.GetGenericTypeDefinition() == typeof(Nullable<>));
    }
    #endregion
}

/// <summary>
/// Распаковка данных, сжатых методом RLE.
/// </summary>
internal sealed class RleDecoder
{
    /// <summary>
    /// Распаковывает данные, сжатые методом RLE.
    /// </summary>
    /// <param name="image">Приемник данных.</param>
    /// <param name="input">Входные данные.</param>
    /// <param name="count">Количество сжатых данных.</param>
    /// <param name="writer">Выходной поток.</param>
    /// <returns>Возвращает количество распакованных данных.</returns>
    public static int DecodeRle(IImageData image, byte[] input, int count, BinaryWriterBase writer)
    {
        return DecodeRle(image, input, 0, count, writer);
    }

    /// <summary>
    /// Распаковывает данные, сжатые методом RLE.
    /// </summary>
    /// <param name="image">Приемник данных.</param>
    /// <param name="input">Входные данные.</param>
    /// <param name="offset">Смещение.</param>
    /// <param name="count">Количество сжатых данных.</param>
    /// <param name="writer">Выходной поток.</param>
    /// <returns>Возвращает количество распакованных данных.</returns>
    public static int DecodeRle(IImageData image, byte[] input, int offset, int count, BinaryWriterBase writer)
    {
        // Input shorter than two bytes cannot hold even one repeat run, so nothing is decoded and
        // no row is added.
        if (input.Length < 2)
            return 0;
        if (offset > input.Length)
            throw new SystemException("Invalid offset.");
        // A count reaching past the array is trimmed to the bytes actually present after offset.
        if (offset + count > input.Length)
            count = input.Length - offset;

        int written, position;
        var output = new byte[image.GetRowLength()];
        // выходные данные.
        written = 0;
        // Позиция во входных данных.
        position = 0;
        // Распаковывает данные
        while ((position < count) && (written < image.GetRowLength()))
        {
            int repeat;
            int literal;
            // The header byte is read as signed: 0..127 means a literal run of header+1 bytes,
            // -1..-127 means the next byte repeated 1-header times, and -128 is skipped as a
            // no-op. The check against 255 can never fail after the sbyte cast.
            int header = (sbyte) input[offset + position];
            if (header > -1 && header <= 255)
            {
                literal = header + 1;
                // The literal is clamped so it never reads past the compressed block; count - 1
                // leaves room for the header byte itself. Example: count 10, position 6, header 5
                // gives literal 6, clamped to 3.
                if (position + literal > count - 1)
                    // Идет чтение за пределы
                    literal = count - position - 1;
                // Clamped again so a malformed run cannot overflow the row buffer; excess input
                // bytes in the run are still skipped only as far as the clamped length.
                if (written + literal > image.GetRowLength())
                    // Идет запись за пределы
                    literal = image.GetRowLength() - written;

                // Step over the header before copying, so the copy starts at the first literal
                // byte.
                position++;
                // Копирует данные
                Array.Copy(input, offset + position, output, written, literal);
                position += literal;
                written += literal;
                continue;
            }
            // A header of -128 falls through to the else branch and advances one byte without
            // writing anything.
            if ((header > -128) && (header < 0))
            {
                // Example: header byte 0xFD is -3 as sbyte, so the following byte is repeated 4
                // times.
                repeat = -(sbyte) input[offset + position] + 1;
                // A repeat run needs the header plus one value byte; if the value byte lies
                // outside the block, decoding stops rather than reading past it.
                if (position + 1 > count - 1)
                    // Идет чтение за пределы
                    break;
                if (written + repeat > image.GetRowLength())
                    // Идет запись за пределы
                    repeat = image.GetRowLength() - written;

                // Копирование данных
                ArrayHelpers3.Fill(output, written, written + repeat, input[offset + position + 1]);
                position += 2;
                written += repeat;
            }
            else position++;
        }

        // Any part of the row not produced by the input is zero-filled so short or truncated data
        // still yields a full row.
        if (written < image.GetRowLength())
        {
            ArrayHelpers3.Fill(output, written, output.Length-1, (byte)0);
        }

        // The sample count reports only the decoded bytes, not the zero padding.
        image.SetSamples(written);

        // The row handed to AddRow gets its own copy, so later changes to the buffer passed to
        // SetData do not alter the stored row.
        var copy = new byte[output.Length];
        Array.Copy(output, copy, output.Length);
        image.AddRow(new RowEncoder.EncodedRow(image, copy));
        image.SetData(output);

        return written;
    }
}
