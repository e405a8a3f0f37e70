/*
 * Gathers unrelated helpers that share only this file: a Newtonsoft.Json wrapper that builds a
 * fresh serializer per call with a resolver limiting which types may appear, a filter that
 * upsamples rows of 16-bit-wide sample blocks, handlers that move WMF polylines, string formats
 * and EMF+ pens between objects and binary streams, a loader feeding 64-bit pixels row by row into
 * a raw data loader, a filtered child enumerator, ARGB packing helpers, and an async task that
 * creates a masker on first use and drives it through progress stages.
 */
using System;
using System.IO;

internal sealed class JsonHelper
{
    /// <summary>
    /// Read only by JsonSerializer(), which copies these values into each new serializer.
    /// TypeNameHandling.All writes a $type entry for every object, and
    /// PreserveReferencesHandling.Objects writes $id/$ref pairs so shared references and cycles
    /// round-trip. TraceWriter is never set here, so null is copied.
    /// </summary>
    private static readonly Newtonsoft.Json.JsonSerializerSettings defaultSettings = new Newtonsoft.Json.JsonSerializerSettings { TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All, Formatting = Newtonsoft.Json.Formatting.Indented, PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects };
    /// <summary>
    /// The JSON goes into an in-memory stream, and its bytes are decoded as UTF-8, the encoding
    /// StreamWriter uses when none is given.
    /// </summary>
    public static string SerializeToString(object obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // Start offset of the JSON, handed to Trace with the stream once writing is done.
            long position = stream.Position;
            // The writer chain is disposed at the end of the using block, which flushes buffered
            // text into the stream before ToArray reads it.
            using (NonClosingStream fs = new NonClosingStream(stream))
            using (StreamWriter sw = new StreamWriter(fs))
            using (Newtonsoft.Json.JsonTextWriter jsonTextWriter = new Newtonsoft.Json.JsonTextWriter(sw))
            {
                JsonSerializer().Serialize(jsonTextWriter, obj);
            }
            Trace(obj, stream, position);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    /// <summary>
    /// Writes from the stream's current position. The text reaches the stream when the writer chain
    /// is disposed, so it is complete only after the using block ends.
    /// </summary>
    public static void SerializeToStream(object obj, System.IO.Stream stream)
    {
        long position = stream.Position;
        using (NonClosingStream fs = new NonClosingStream(stream))
        using (StreamWriter sw = new StreamWriter(fs))
        using (Newtonsoft.Json.JsonTextWriter jsonTextWriter = new Newtonsoft.Json.JsonTextWriter(sw))
        {
            JsonSerializer().Serialize(jsonTextWriter, obj);
        }
        Trace(obj, stream, position);
    }

    /// <summary>
    /// Passes T as the declared root type, so the root is written with T's contract rather than the
    /// one chosen from obj's runtime type.
    /// </summary>
    public static void SerializeToStream<T>(object obj, System.IO.Stream stream)
    {
        long position = stream.Position;
        using (NonClosingStream fs = new NonClosingStream(stream))
        using (StreamWriter sw = new StreamWriter(fs))
        using (Newtonsoft.Json.JsonTextWriter jsonTextWriter = new Newtonsoft.Json.JsonTextWriter(sw))
        {
            JsonSerializer().Serialize(jsonTextWriter, obj, typeof(T));
        }
        Trace(obj, stream, position);
    }

    /// <summary>
    /// This FileStream constructor opens with read-write access, so the file must exist (or
    /// FileNotFoundException is thrown) and must be writable.
    /// </summary>
    public static T DeserializeFromFile<T>(string path)
    {
        Validate(path);
        using (FileStream fs = new FileStream(path, System.IO.FileMode.Open))
        using (StreamReader sr = new StreamReader(fs))
        using (Newtonsoft.Json.JsonReader jreader = new Newtonsoft.Json.JsonTextReader(sr))
        {
            return JsonSerializer().Deserialize<T>(jreader);
        }
    }

    /// <summary>
    /// Reads from the stream's current position. StreamReader buffers ahead, so afterwards the
    /// position may lie past the end of the JSON text.
    /// </summary>
    public static T DeserializeFromStream<T>(System.IO.Stream input)
    {
        Validate(input);
        using (NonClosingStream fs = new NonClosingStream(input))
        using (StreamReader sr = new StreamReader(fs))
        using (Newtonsoft.Json.JsonReader jreader = new Newtonsoft.Json.JsonTextReader(sr))
        {
            return JsonSerializer().Deserialize<T>(jreader);
        }
    }

    public static object DeserializeFromStream(System.IO.Stream input, Type type)
    {
        Validate(input);
        using (NonClosingStream fs = new NonClosingStream(input))
        using (StreamReader sr = new StreamReader(fs))
        using (Newtonsoft.Json.JsonReader jreader = new Newtonsoft.Json.JsonTextReader(sr))
        {
            return JsonSerializer().Deserialize(jreader, type);
        }
    }

    /// <summary>
    /// With no target type, the object built comes from the $type metadata in the input, and each
    /// such type still has to pass the resolver's assembly check.
    /// </summary>
    public static object DeserializeFromStream(System.IO.Stream input)
    {
        Validate(input);
        using (NonClosingStream fs = new NonClosingStream(input))
        using (StreamReader sr = new StreamReader(fs))
        using (Newtonsoft.Json.JsonReader jreader = new Newtonsoft.Json.JsonTextReader(sr))
        {
            return JsonSerializer().Deserialize(jreader);
        }
    }

    /// <summary>
    /// Returns a shallow copy, or null for null input. Struct elements are copied by value, but
    /// reference fields inside them stay shared.
    /// </summary>
    public static T[] CloneArray<T>(T[] data)
        where T : struct
    {
        if (data == null)
        {
            return null;
        }
        return (T[])data.Clone();
    }

    /// <summary>
    /// Each row is cloned separately, so the copy shares no row arrays with the input; a null row
    /// throws NullReferenceException. GetLength(0) equals Length for a jagged array.
    /// </summary>
    public static T[][] CloneJaggedArray<T>(T[][] data)
        where T : struct
    {
        if (data == null)
        {
            return null;
        }

        int outerLen = data.GetLength(0);
        T[][] result = new T[outerLen][];

        for (int i = 0; i < outerLen; i++)
        {
            result[i] = (T[])data[i].Clone();
        }

        return result;
    }

    /// <summary>
    /// Installed on every serializer made by JsonSerializer(). It hides one named property of
    /// RawDataSettings when writing and rejects contracts for types outside two assemblies.
    /// </summary>
    internal sealed class RawDataSettingsResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
    {
        protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);

            if (property.PropertyType == typeof(SelneNo.RawDataSettings))
            {
                // Only the property whose name matches the decoded constant is skipped, and only
                // on output; other RawDataSettings properties are written normally.
                if (property.PropertyName == StringDecoder.DecodeString(312513405))
                {
                    property.ShouldSerialize = _ => false;
                }
            }

            return property;
        }

        /// <summary>
        /// Called for every type the serializer needs a contract for, whether root, nested member
        /// or type named by $type. A type that fails the check aborts the whole operation with a
        /// JsonSerializationException giving its full name.
        /// </summary>
        protected override Newtonsoft.Json.Serialization.JsonContract CreateContract(Type objectType)
        {
            if (!IsLibraryType(objectType))
            {
                throw new Newtonsoft.Json.JsonSerializationException("Type is not supported: " + objectType.FullName);
            }

            return base.CreateContract(objectType);
        }

        /// <summary>
        /// Recursive check. An array, pointer or by-ref type is judged by its element type. A
        /// closed generic passes only if every argument passes and its definition does:
        /// List&lt;int&gt; passes because both List&lt;&gt; and int live in the core library
        /// assembly, while a Dictionary whose value type comes from a third assembly fails. Open
        /// definitions skip the argument check.
        /// </summary>
        private static bool IsLibraryType(Type type)
        {
            if (type.HasElementType)
            {
                return IsLibraryType(type.GetElementType());
            }

            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsLibraryType(argument))
                    {
                        return false;
                    }
                }

                type = type.GetGenericTypeDefinition();
            }

            System.Reflection.Assembly assembly = type.Assembly;
            return assembly == typeof(JsonHelper).Assembly || assembly == typeof(object).Assembly;
        }
    }

    /// <summary>
    /// A new serializer and resolver are built on each call, so no serializer state is kept between
    /// calls.
    /// </summary>
    private static Newtonsoft.Json.JsonSerializer JsonSerializer()
    {
        return new Newtonsoft.Json.JsonSerializer
        {
            TypeNameHandling = defaultSettings.TypeNameHandling,
            Formatting = defaultSettings.Formatting,
            PreserveReferencesHandling = defaultSettings.PreserveReferencesHandling,
            TraceWriter = defaultSettings.TraceWriter,
            ContractResolver = new RawDataSettingsResolver()
        };
    }

    private static void Trace(object obj, System.IO.Stream stream, long initialPosition)
    {
    }

    private static void Validate(System.IO.Stream stream)
    {
    }

    private static void Validate(string path)
    {
    }
}
/// <summary>
/// Upsamples a buffer of rows, each stride bytes wide, by blending each source row with the one
/// before it vertically and neighbouring samples horizontally.
/// </summary>
internal sealed class RowDecoder2 : IByteFilter
{
    private readonly ComponentInfo _block;
    private readonly int _paletteBitsCount;
    public RowDecoder2(ComponentInfo block, int paletteBitsCount)
    {
        _block = block;
        _paletteBitsCount = paletteBitsCount;
    }

    public byte[] Filter(byte[] data, int width, int height)
    {
        // Each row holds WidthInBlocks*8 samples but takes twice that many bytes, because every
        // input sample produces two output bytes.
        int stride = _block.WidthInBlocks * 8 * sizeof(short);
        int heightInBlocks = data.Length / stride;
        byte[] result = new byte[stride * heightInBlocks];
        {
            int resultIndex = 0;
            int index = 0;
            // The first row is blended with itself (src1 == src2), which gives it weight 4 and no
            // row above.
            Decompress(data, index, index, stride, ref result, resultIndex);
            index++;
            resultIndex = resultIndex + (sizeof(short));
            // After the first call, each call blends source row index with row index-1 and moves
            // the output index on by two rows.
            while (resultIndex < heightInBlocks)
            {
                Decompress(data, index, index - 1, stride, ref result, resultIndex);
                resultIndex = resultIndex + (sizeof(short));
                index++;
            }
        }
        return result;
    }

    /// <summary>
    /// Writes up to two output rows from source rows src1 and src2 with the same values. The
    /// stride*resultIndex bound stops at the last row: for a four-row result, a call starting at
    /// row 3 writes row 3, then quits.
    /// </summary>
    private void Decompress(byte[] data, int src1, int src2, int stride, ref byte[] result, int resultIndex)
    {
        for (int i = 0; i < sizeof(short) && stride * resultIndex < result.Length; i++)
        {
            int source;
            int dest;
            dest = 0;
            source = 0;
            int value1;
            int value3;
            // Vertical blend gives 3:1 weights: with 100 in src1 and 60 in src2, value1 = 100*3 +
            // 60 = 360.
            value1 = data[src1 * stride + source] * 3 + data[src2 * stride + source];
            source++;
            value3 = data[src1 * stride + source] * 3 + data[src2 * stride + source];

            source++;

            // The left edge has no neighbour, so the column is weighted 4; vertical and horizontal
            // weights total 16, which >>4 divides out. With value1 360: (1440 + 8) >> 4 = 90.
            result[stride * resultIndex + dest] = (byte)(((value1 * 4) + 8) >> 4);
            dest++;
            // Right half of the first sample mixes 3:1 with the next column, and the bias 7
            // differs from the 8 used for the left half. With value3 440: (1080 + 440 + 7) >> 4 =
            // 95.
            result[stride * resultIndex + dest] = (byte)(((value1 * 3) + value3 + 7) >> 4);
            dest++;
            int prevVal = value1;
            value1 = value3;
            // Runs for the WidthInBlocks*8 - 2 inner samples, so with the two edge samples exactly
            // WidthInBlocks*8 source bytes are read and 2*WidthInBlocks*8 bytes (one stride) are
            // written.
            for (int j = 1; j < _block.WidthInBlocks * 8 - 1; j++)
            {
                value3 = data[src1 * stride + source] * 3 + data[src2 * stride + source];
                source++;
                result[stride * resultIndex + dest] = (byte)(((value1 * 3) + prevVal + 8) >> 4);
                dest++;
                result[stride * resultIndex + dest] = (byte)(((value1 * 3) + value3 + 7) >> 4);
                dest++;
                prevVal = value1;
                value1 = value3;
            }

            result[stride * resultIndex + dest] = (byte)(((value1 * 3) + prevVal + 8) >> 4);
            dest++;
            // The right edge mirrors the left: weight 4 on the last column with bias 7.
            result[stride * resultIndex + dest] = (byte)(((value1 * 4) + 7) >> 4);
            resultIndex++;
        }
    }
}
internal sealed class WmfPolyLineHandler : WmfRecordHandler
{
    /// <summary>
    /// Throws ArgumentException when record is not a WmfPolyLine; a null record instead gives
    /// NullReferenceException from record.GetType() while the message is built.
    /// </summary>
    public override void ProcessPolyLine(SelneNo.FileFormats.Wmf.Objects.WmfObject record, bool decodePen, IPositionable stream)
    {
        var polyLine = record as SelneNo.FileFormats.Wmf.Objects.WmfPolyLine;
        if (polyLine == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }

        if (decodePen)
        {
            // Sets the position once per point in order, so the position finally holds the last
            // point. This branch adds nothing to the path.
            foreach (var point in polyLine.APoints)
            {
                stream.SetPosition(point);
            }
        }
        else
        {
            stream.GetPathBuilder().AddPolyline(GeometryConverter.ToPointFArray(polyLine.APoints));
        }
    }
}
/// <summary>
/// Writes a presence flag, then the StringFormat fields in a fixed order. ReadObject must read the
/// same fields in exactly this order and with the same sizes.
/// </summary>
internal sealed class StringFormatSerializer : IBinarySerializer
{
    public void WriteObject(object obj, System.IO.BinaryWriter writer)
    {
        writer.Write(obj != null);
        if (obj == null)
        {
            return;
        }

        // An object that is not a StringFormat throws InvalidCastException, after the presence
        // flag has already been written.
        var stringFormat = (SelneNo.StringFormat)obj;

        writer.Write((int)stringFormat.FormatFlags);

        writer.Write((int)stringFormat.Alignment);
        writer.Write((int)stringFormat.LineAlignment);

        writer.Write((int)stringFormat.HotkeyPrefix);
        writer.Write((int)stringFormat.Trimming);

        writer.Write((int)stringFormat.DigitSubstitutionMethod);
        writer.Write(stringFormat.DigitSubstitutionLanguage);

        writer.Write(stringFormat.FirstTabOffset);

        // Tab stops go through whichever serializer the registry gives for float[], so their
        // format is set there.
        ConverterRegistry.Resolve(typeof(float[])).WriteObject(stringFormat.TabStops, writer);
    }

    public object ReadObject(System.IO.BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        // Field order mirrors WriteObject: six 32-bit enum values, the 32-bit language, the
        // single-precision offset, then the tab-stop array.
        var sfFormatFlags = (SelneNo.StringFormatFlags)reader.ReadInt32();
        var sfAlignment = (SelneNo.StringAlignment)reader.ReadInt32();
        var sfLineAlignment = (SelneNo.StringAlignment)reader.ReadInt32();
        var sfHotkeyPrefix = (SelneNo.HotkeyPrefix)reader.ReadInt32();
        var sfTrimming = (SelneNo.StringTrimming)reader.ReadInt32();
        var sfDigitSubstitutionMethod = (SelneNo.StringDigitSubstitute)reader.ReadInt32();
        var sfDigitSubstitutionLanguage = reader.ReadInt32();
        var firstTabOffset = reader.ReadSingle();
        var tabStop = (float[])ConverterRegistry.Resolve(typeof(float[])).ReadObject(reader);

        var result = new SelneNo.StringFormat(sfFormatFlags)
        {
            Alignment = sfAlignment,
            LineAlignment = sfLineAlignment,
            HotkeyPrefix = sfHotkeyPrefix,
            Trimming = sfTrimming,
            DigitSubstitutionMethod = sfDigitSubstitutionMethod,
            DigitSubstitutionLanguage = sfDigitSubstitutionLanguage
        };

        // Tab stops are applied only when the offset is zero or more and the array is present. A
        // negative offset or a null array leaves the format's default tab stops.
        if (firstTabOffset >= 0f)
        {
            if (tabStop != null)
            {
                result.SetTabStops(firstTabOffset, tabStop);
            }
        }

        return result;
    }
}
internal static class EmfPlusPenSerializer2
{
    /// <summary>
    /// recordDataSize is the byte count of the whole pen record. The brush gets whatever is left
    /// after the header and pen data.
    /// </summary>
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPen ReadPen(int recordDataSize, System.IO.BinaryReader reader)
    {
        var emfPlusPen = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPen();

        var streamStartPos = reader.BaseStream.Position;
        emfPlusPen.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
        emfPlusPen.Type = reader.ReadInt32();
        emfPlusPen.PenData = EmfPlusPenSerializer.ReadPenData(reader);

        // Bytes used so far are measured from the stream: with recordDataSize 48 and 20 bytes
        // consumed, the brush reader gets 28.
        var remainingBytes = recordDataSize - (int)(reader.BaseStream.Position - streamStartPos);
        emfPlusPen.BrushObject = EmfPlusBrushSerializer.ReadBrush(remainingBytes, reader);

        return emfPlusPen;
    }


    /// <summary>
    /// Writes fields in the order ReadPen reads them. No size is written here, so any record length
    /// has to be set by the caller.
    /// </summary>
    public static void WritePen(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPen pen, System.IO.BinaryWriter writer, ConfigHolder memoryContext)
    {
        EmfPlusVersionCodec.WriteGraphicsVersion(pen.Version, writer);
        writer.Write(pen.Type);
        EmfPlusPenSerializer.WritePenData(pen.PenData, writer);
        EmfPlusBrushSerializer.WriteBrush(pen.BrushObject, writer, memoryContext);
    }
}
internal abstract class PartialPixelLoader7 : PixelLoaderBase2, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
    public abstract void CopyRow(long[] argb64Pixels, int srcOffset, byte[] dest, int destOffset, int count);

    protected abstract byte[] ConvertLongsToBytes(long[] argb64Pixels);

    /// <summary>
    /// argb64Pixels is row-major with the rectangle's width, so row i starts at i*Width. Each row
    /// is converted into one pooled buffer and passed on as a one-row rectangle, whose Y advances
    /// by one per row.
    /// </summary>
    public void Process64(SelneNo.Rectangle pixelsRectangle, long[] argb64Pixels, SelneNo.Point destPosition, SelneNo.Point srcPosition)
    {
        var codecBufferStride = GetStride(pixelsRectangle.Width);

        var buffer = BufferPool.Rent(codecBufferStride);
        var codecRectangle = new SelneNo.Rectangle(pixelsRectangle.Location, new SelneNo.Size(pixelsRectangle.Width, 1));

        try
        {
            for (int i = 0; i < pixelsRectangle.Height; i++)
            {
                CopyRow(argb64Pixels, i * pixelsRectangle.Width, buffer, 0, pixelsRectangle.Width);
                RawDataLoader.Process(codecRectangle, buffer, codecRectangle.Location, codecRectangle.GetEndPoint());
                codecRectangle.Y = codecRectangle.Y + 1;
            }
        }
        finally
        {
            // The buffer goes back to the pool even if a row conversion or the loader throws.
            BufferPool.Return(buffer);
        }
    }

    /// <summary>
    /// The 32-bit int row path is not supported by this loader.
    /// </summary>
    protected override byte[] ConvertRow(int[] pixels)
    {
        throw new NotSupportedException();
    }
}
/// <summary>
/// Goes through a node's children by index and yields only those the filter does not exclude, or
/// every child when there is no filter.
/// </summary>
internal sealed class FilteredEnumerator : System.Collections.Generic.IEnumerator<ITreeNode>
{
    private ITreeNode _container;
    private int _index;
    private ValueFilter2 _validityPredicate;
    private ITreeNode _current;

    public FilteredEnumerator(ITreeNode container, ValueFilter2 validityPredicate)
    {
        _container = container;
        _validityPredicate = validityPredicate;
    }

    public void Dispose()
    {
        _container = null;
    }

    public bool MoveNext()
    {
        // GetDepth() is called again on each pass, so a change in the child count during
        // enumeration changes where the walk ends. After Dispose the container is null, and
        // MoveNext throws NullReferenceException.
        while (_index < _container.GetDepth())
        {
            // The index moves on before the filter test, so a skipped child is never looked at
            // again.
            var item = _container.GetChild(_index++);
            if (_validityPredicate != null)
            {
                if (!_validityPredicate.IsExcluded(item))
                {
                    _current = item;
                    return true;
                }
                
                continue;
            }

            _current = item;
            return true;
        }

        return false;
    }

    public void Reset()
    {
        // Only the index is reset; Current keeps the last item until the next MoveNext.
        _index = 0;
    }

    public ITreeNode Current { get { return _current; } }

    object System.Collections.IEnumerator.Current { get { return Current; } }
}
internal sealed class FloatValue5 : ItemBase
{
    private readonly float _angle;
    public FloatValue5(float angle)
        : base(PrimitiveKind.IDirectionInstruction)
    {
        _angle = angle;
    }

    public float GetValue()
    {
        return _angle;
    }

    public override string ToString()
    {
        // Formatted with the culture from SizedStyleKey, so the decimal separator follows that
        // culture rather than the thread's.
        return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638145), _angle);
    }
}
internal static class ColorConversion4
{
    /// <summary>
    /// Computed once when the class is first used and returned by the getters below.
    /// </summary>
    static readonly int WhiteColorAsArgb = SelneNo.Color.White.ToArgb();
    static readonly int BlackColorAsArgb = SelneNo.Color.Black.ToArgb();

    public static int GetWhiteArgb()
    {
        return WhiteColorAsArgb;
    }

    public static int GetBlackArgb()
    {
        return BlackColorAsArgb;
    }

    /// <summary>
    /// Null input gives null; otherwise each packed int maps to the Color at the same index.
    /// </summary>
    public static SelneNo.Color[] ToColors(int[] argbColors)
    {
        if (argbColors == null)
        {
            return null;
        }

        SelneNo.Color[] result = new SelneNo.Color[argbColors.Length];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = SelneNo.Color.FromArgb(argbColors[i]);
        }

        return result;
    }

    public static int[] ToArgbArray(SelneNo.Color[] colors)
    {
        if (colors == null)
        {
            return null;
        }

        int[] result = new int[colors.Length];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = colors[i].ToArgb();
        }

        return result;
    }

    /// <summary>
    /// Widens each 8-bit channel to 16 bits by repeating the byte (multiplying by 257), so 0x80
    /// becomes 0x8080 and 0xFF becomes 0xFFFF. Full range maps onto full range.
    /// </summary>
    public static long ToArgb64(int argb)
    {
        int a = (argb >> 24) & 0xff;
        int r = (argb >> 16) & 0xff;
        int g = (argb >> 8) & 0xff;
        int b = (argb >> 0) & 0xff;

        long ax = ((long)a << 8) | a;
        long rx = ((long)r << 8) | r;
        long gx = ((long)g << 8) | g;
        long bx = ((long)b << 8) | b;

        return (ax << 48) | (rx << 32) | (gx << 16) | bx;
    }

    /// <summary>
    /// Reverses ToArgb64: each 16-bit channel is scaled by about 255/65535 and rounded half up.
    /// 0xFFFF: 65535*0.003891 + 0.5 = 255.497, floored to 255; 0x8080: 32896*0.003891 + 0.5 =
    /// 128.498, giving 128.
    /// </summary>
    public static int ToArgb32(long argb64)
    {
        int a, r, g, b;
        byte[] unpackedBytes = new byte[8];

        unpackedBytes[7] = (byte)(argb64 >> 0);
        unpackedBytes[6] = (byte)(argb64 >> 8);
        unpackedBytes[5] = (byte)(argb64 >> 16);
        unpackedBytes[4] = (byte)(argb64 >> 24);
        unpackedBytes[3] = (byte)(argb64 >> 32);
        unpackedBytes[2] = (byte)(argb64 >> 40);
        unpackedBytes[1] = (byte)(argb64 >> 48);
        unpackedBytes[0] = (byte)(argb64 >> 56);
        a = (byte)System.Math.Floor(((unpackedBytes[0] << 8) + unpackedBytes[1]) * 0.003891 + 0.5);
        r = (byte)System.Math.Floor(((unpackedBytes[2] << 8) + unpackedBytes[3]) * 0.003891 + 0.5);
        g = (byte)System.Math.Floor(((unpackedBytes[4] << 8) + unpackedBytes[5]) * 0.003891 + 0.5);
        b = (byte)System.Math.Floor(((unpackedBytes[6] << 8) + unpackedBytes[7]) * 0.003891 + 0.5);

        // An alpha of 128 or more sets the sign bit, so opaque colours come back as negative ints,
        // the same form Color.ToArgb gives.
        return (a << 24) | (r << 16) | (g << 8) | b;
    }

    /// <summary>
    /// Same per-channel widening as ToArgb64, applied to each element. There is no null check here,
    /// so null input throws NullReferenceException.
    /// </summary>
    public static long[] ToArgb64Array(int[] argb)
    {
        long[] argb64 = new long[argb.Length];
        for (int i = 0; i < argb.Length; i++)
        {
            int a = (argb[i] >> 24) & 0xff;
            long ax = ((long)(a << 8) | a);
            argb64[i] = ax << 48;

            a = (argb[i] >> 16) & 0xff;
            ax = ((long)(a << 8) | a);
            argb64[i] |= ax << 32;

            a = (argb[i] >> 8) & 0xff;
            ax = ((long)(a << 8) | a);
            argb64[i] |= ax << 16;

            a = (argb[i] >> 0) & 0xff;
            ax = ((long)(a << 8) | a);
            argb64[i] |= ax;
        }

        return argb64;
    }
}
internal sealed class MaskingAsyncTask : AsyncTaskBase, SelneNo.Masking.IMaskingAsyncTask
{
    private readonly SelneNo.RasterImage _image;
    private readonly SelneNo.Masking.Options.MaskingOptions _options;

    private object _mutex = new object();

    private MaskingTask _imageManager = null;

    /// <summary>
    /// This constructor takes a ready masker, so the progress range grows by the three events
    /// raised later: PreProcessing and Processing in ExecuteTask and Finalization in ComputeResult.
    /// </summary>
    public MaskingAsyncTask(MaskingTask imageManager)
    {
        this._imageManager = imageManager;
        ProgressTracker.TryExtendProgressRange((IProgressSource)imageManager.Image, 3);
    }

    /// <summary>
    /// Here the masker is built lazily, and PerformInitialLoading raises one more PreProcessing
    /// event, so the range grows by four.
    /// </summary>
    public MaskingAsyncTask(SelneNo.RasterImage image, SelneNo.Masking.Options.MaskingOptions options)
    {
        this._image = image;
        this._options = options;
        ProgressTracker.TryExtendProgressRange((IProgressSource)image, 4);
    }

    /// <summary>
    /// Calls PerformInitialLoading too, so a result can be computed even if ExecuteTask never
    /// created the masker.
    /// </summary>
    protected override object ComputeResult()
    {
        PerformInitialLoading();
        ProgressTracker.TryRaiseProgressEvent((IProgressSource)_imageManager.Image, SelneNo.ProgressManagement.EventType.Finalization);
        return _imageManager.CreateResult();
    }

    protected override void ExecuteTask(SelneNo.AsyncTask.IAsyncTaskState state)
    {
        PerformInitialLoading();
        ProgressTracker.TryRaiseProgressEvent((IProgressSource)_imageManager.Image, SelneNo.ProgressManagement.EventType.PreProcessing);
        _imageManager.PrepareImage();
        // Cancellation is checked only between preparation and the run. Once RunAsync starts,
        // stopping depends on the state object passed to it.
        if (state.IsCanceled)
        {
            return;
        }

        ProgressTracker.TryRaiseProgressEvent((IProgressSource)_imageManager.Image, SelneNo.ProgressManagement.EventType.Processing);
        _imageManager.RunAsync(state, true);
    }

    /// <summary>
    /// The masker is disposed whether it was passed in or built here, so this task owns it in both
    /// cases.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // clear managed resources
        if (_imageManager != null)
        {
            _imageManager.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Double-checked locking: the unlocked test avoids the lock once a masker exists, and the
    /// second test inside the lock makes sure that concurrent callers create only one masker.
    /// </summary>
    private void PerformInitialLoading()
    {
        if (_imageManager == null && _image != null && _options != null)
        {
            lock (_mutex)
            {
                if (_imageManager == null && _image != null && _options != null)
                {
                    // Graph-cut options build their arguments from the image before the factory
                    // reads them.
                    if (_options is SelneNo.Masking.Options.AutoMaskingGraphCutOptions)
                        (_options as SelneNo.Masking.Options.AutoMaskingGraphCutOptions).BuildMaskingArgs(_image);

                    _imageManager = MaskingFactory.CreateMasker(_image, _options);
                    ProgressTracker.TryRaiseProgressEvent((IProgressSource)_imageManager.Image, SelneNo.ProgressManagement.EventType.PreProcessing);
                }
            }
        }
    }

    /// <summary>
    /// Casts whatever ComputeResult stored; it is a MaskingResult only if CreateResult returned
    /// one.
    /// </summary>
    public SelneNo.Masking.Result.MaskingResult GetMaskingResult()
    {
        return (SelneNo.Masking.Result.MaskingResult)Result;
    }

    /// <summary>
    /// Error must be set, or ToString throws NullReferenceException.
    /// </summary>
    public string GetError()
    {
        return Error.ToString();
    }
}
