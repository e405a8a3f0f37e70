/*
 * Small readers, parsers and pixel helpers for an imaging library; the classes share no state with
 * one another. Several of them decode big-endian data, either by reading the bytes in big-endian
 * order or by reversing what BinaryReader returns. Others turn raw values into named notes, plot
 * objects or rescaled pixel bytes. PltCommandHandler and BoundedCollection change settings objects
 * passed in or held by them, so the order of their calls matters. The rest are plain value
 * holders.
 */
using System;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

/// <summary>
/// Accepts a stream by its first 8 bytes, then reads the single length-prefixed block that follows
/// them.
/// </summary>
[StringValue]
internal sealed class ChunkReader5 : IStreamProbe
{
    /// <summary>Reads the header from the stream and checks its signature and tag.</summary>
    /// <param name="stream">The stream.</param>
    /// <param name="length">The length.</param>
    /// <returns><b>true</b> if format is acceptable</returns>
    public bool Probe(StreamContainer stream, int length)
    {
        // Both header values are read big-endian from one 8-byte buffer; any read shorter than 8
        // bytes means the stream is too small, and the probe returns false.
        var bytes = new byte[8];
        if (stream.Read(bytes) == 8)
        {
            // Reading signature of data
            var fileID = BigEndianConverter.ReadInt32BigEndian(bytes, 0);

            // Reading verification tag
            var tag = BigEndianConverter.ReadInt32BigEndian(bytes, 4);

            // Checking signature
            return fileID == 943868237 && 1348564084 == tag;
        }
        return false;
    }

    /// <summary>Creates object depending on loaded data from stream</summary>
    /// <param name="stream">The stream.</param>
    /// <param name="length">The length.</param>
    /// <returns>The block read from the stream.</returns>
    public ChunkDescriptor Open(StreamContainer stream, int length)
    {
        // The seek is absolute, so Open does not depend on where Probe left the stream: the 4-byte
        // size always comes right after the 8-byte header.
        stream.Seek(8, SeekOrigin.Begin);

        var size = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4), 0);
        // The size is checked against the bytes left after the size field itself. For example, a
        // stream of 20 bytes is at position 12 here, so any size above 8 throws.
        if (size < 0 || size > stream.Length - stream.Position)
        {
            throw new FormatException("Block size is out of range of the stream.");
        }

        return new PsdImageBlock(PsdStreamHelper.ReadExactBytes(stream, size));
    }
}
/// <summary>
/// Holds one optional sample array; the getter returns the stored reference, so changes by a caller
/// are seen by every other holder of it.
/// </summary>
internal sealed class SampleSet2 : Element5
{
    private short[]? samples;

    public short[]? GetSamples()
    {
        return samples;
    }

    public void SetSamples(short[]? value)
    {
        samples = value;
    }
}
/// <summary>
/// Holds one optional array of entries by reference, the same way as SampleSet2.
/// </summary>
internal sealed class EntryCollection7 : ContextHolder7
{
    private ChildPair[]? entries;

    public ChildPair[]? GetEntries()
    {
        return entries;
    }

    public void SetEntries(ChildPair[]? value)
    {
        entries = value;
    }
}
internal sealed class ShapeRenderer7 : ProcessorBase2
{
    /// <summary>
    /// Only DimensionStyle nodes are accepted; any other node type throws with both type names in
    /// the message. The width and height come from the pen width and line type, truncated to int.
    /// </summary>
    public override void Process(Element5 node, bool isNodeShape, IRenderState? graphtool)
    {
        DimensionStyle dimensionStyle = node as DimensionStyle;
        if (dimensionStyle == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + node.GetType().Name);
        }

        // In shape mode only a clip rectangle anchored at the end point is set, and nothing is
        // drawn.
        if (isNodeShape)
        {
            graphtool!.SetClipBounds(new Rectangle(dimensionStyle.GetEndPoint(), new Size((int)dimensionStyle.GetPenWidth(), (int)dimensionStyle.GetLineType())));
            return;
        }

        // Otherwise the body bytes are wrapped in a StreamBundle and drawn by the current brush at
        // the end point, with the same truncated size and the node's style.
        StreamBundle streamBundle = new StreamBundle();
        streamBundle.SetHeaderBytes(dimensionStyle.GetBody().ToBytes());
        graphtool!.GetBrush()!.Draw(streamBundle, PointExtensions.ToVector((PointF)dimensionStyle.GetEndPoint()), SizeConverter.ToSizeF(new Size((int)dimensionStyle.GetPenWidth(), (int)dimensionStyle.GetLineType())), dimensionStyle.GetStyle());
    }
}
[Metadata(ConfigKey.TypeRegistration)]
internal sealed class TypeRegistration
{
    static TypeRegistration()
    {
    }

    internal static void RegisterTypes()
    {
        // Each type is registered under a name taken from the resource strings.
        EldeTixLoader.RegisterType(typeof(CadFileWriter), ResourceStrings2.GetString(-923419086));
        EldeTixLoader.RegisterType(typeof(CadDwgStreamReader), ResourceStrings2.GetString(-923419080));
    }
}
/// <summary>
/// Turns indexed values of three short-valued tags (1, 4 and 2) into named maker notes. A tag adds
/// notes only when it is present, so the result can be empty.
/// </summary>
internal sealed class MakerNoteParser : MakerNoteReaderBase
{
    public override ZenviNor.Exif.MakerNote[] GetMakerNotes()
    {
        var list = new System.Collections.Generic.List<ZenviNor.Exif.MakerNote>();
        TiffShortType value;
        if (TryGetDataType(1, out value))
        {
            list.Add(new ZenviNor.Exif.MakerNote(ResourceStrings2.GetString(-923694376), ParseColorMode(value)));
            list.Add(new ZenviNor.Exif.MakerNote(ResourceStrings2.GetString(-923694409), ParseWhiteBalance(value)));
            list.Add(new ZenviNor.Exif.MakerNote(ResourceStrings2.GetString(-923694461), ParseFNumber(value).ToString()));
            list.Add(new ZenviNor.Exif.MakerNote(ResourceStrings2.GetString(-923694448), ParseScale(value).ToString()));
            list.Add(new ZenviNor.Exif.MakerNote(ResourceStrings2.GetString(-923694487), ParseMode(value)));
        }

        if (TryGetDataType(4, out value))
        {
            list.Add(new ZenviNor.Exif.MakerNote(ResourceStrings2.GetString(-923694472), ParseContrast(value).ToString()));
            list.Add(new ZenviNor.Exif.MakerNote(ResourceStrings2.GetString(-923694499), ParseSaturation(value).ToString()));
            list.Add(new ZenviNor.Exif.MakerNote(ResourceStrings2.GetString(-923547648), ParseShutterSpeed(value)));
        }

        if (TryGetDataType(2, out value))
        {
            list.Add(new ZenviNor.Exif.MakerNote(ResourceStrings2.GetString(-923694542), ParseExposureCompensation(value).ToString()));
        }

        return list.ToArray();
    }

    /// <summary>
    /// Index 4 holds the mode. A value of 256 or more is reduced to its high byte, so 512 becomes
    /// 2. Codes that are not listed give an empty string.
    /// </summary>
    public static string ParseMode(TiffShortType makerNote)
    {
        var num = makerNote.Values[4];
        if (num >= 256)
        {
            num /= 256;
        }

        return num switch
        {
            0 => ResourceStrings2.GetString(-923694577),
            1 => ResourceStrings2.GetString(-923694571),
            2 => ResourceStrings2.GetString(-923694566),
            3 => ResourceStrings2.GetString(-923694111),
            4 => ResourceStrings2.GetString(-923694087),
            5 => ResourceStrings2.GetString(-923694135),
            6 => ResourceStrings2.GetString(-923694164),
            16 => ResourceStrings2.GetString(-923694207),
            _ => string.Empty
        };
    }

    public static string ParseColorMode(TiffShortType makerNote)
    {
        // Unlike the other parsers, the raw value at index 16 is used without reduction, and an
        // unlisted code maps to a default string rather than to empty.
        return makerNote.Values[16] switch
        {
            16 => ResourceStrings2.GetString(-923474557),
            17 => ResourceStrings2.GetString(-923402212),
            18 => ResourceStrings2.GetString(-923316910),
            19 => ResourceStrings2.GetString(-923694180),
            20 => ResourceStrings2.GetString(-923694238),
            _ => ResourceStrings2.GetString(-923332216),
        };
    }

    public static string ParseWhiteBalance(TiffShortType makerNote)
    {
        // The value is reduced to its high byte the same way as in ParseMode; 768 becomes 3.
        var num = makerNote.Values[17];
        if (num >= 256)
        {
            num /= 256;
        }

        return num switch
        {
            0 => ResourceStrings2.GetString(-923396490),
            1 => ResourceStrings2.GetString(-923344892),
            2 => ResourceStrings2.GetString(-923694232),
            3 => ResourceStrings2.GetString(-923694214),
            4 => ResourceStrings2.GetString(-923694263),
            5 => ResourceStrings2.GetString(-923694245),
            _ => string.Empty
        };
    }

    public static double ParseFNumber(TiffShortType makerNote)
    {
        // Computes 2^(v/64) and rounds it to one decimal, where v is the value at index 26. For
        // example, v = 64 gives 2.0 and v = 96 gives 2.8.
        return Math.Round(Math.Exp(makerNote.Values[26] / 32.0 * Math.Log(2.0) * 0.5), 1);
    }

    public static double ParseScale(TiffShortType makerNote)
    {
        // A value of 256 or more is reduced to its high byte, then the result is divided by 10: 45
        // gives 4.5 and 512 gives 0.2.
        var num = makerNote.Values[35];
        if (num >= 256)
        {
            num /= 256;
        }

        return num / 10.0;
    }

    public static double ParseContrast(TiffShortType makerNote)
    {
        // Contrast and saturation are the raw values in hundredths, so 150 gives 1.5.
        return makerNote.Values[19] / 100.0;
    }

    public static double ParseSaturation(TiffShortType makerNote)
    {
        return makerNote.Values[20] / 100.0;
    }

    public static string ParseShutterSpeed(TiffShortType makerNote)
    {
        // The exposure time is 2^(-v/32). For v = 96 it is 0.125 seconds.
        var num = Math.Exp(
            -(makerNote.Values[22] / 32.0) *
            Math.Log(2.0));
        // Times of one second or less are shown as a reciprocal through the resource format
        // string; 0.125 gives 8. Longer times are printed directly, so v = -32 gives "2".
        if (!(num > 1.0))
        {
            return string.Format(ResourceStrings2.GetString(-923694275), Math.Round(1.0 / num));
        }

        return num + string.Empty;
    }

    public static double ParseExposureCompensation(TiffShortType makerNote)
    {
        // The value at index 1 is in 1/32 steps; 16 gives 0.5.
        return makerNote.Values[1] / 32.0;
    }
}
/// <summary>
/// A singly linked node: it holds one placed element and the next node, or null at the end of the
/// chain.
/// </summary>
internal sealed class ChainNode
{
    private PlacedElement2 content;

    private ChainNode? nextNode;

    public PlacedElement2 GetContent()
    {
        return content;
    }

    public void SetContent(PlacedElement2 value)
    {
        content = value;
    }

    public ChainNode? GetNextNode()
    {
        return nextNode;
    }

    public void SetNextNode(ChainNode value)
    {
        nextNode = value;
    }
}
internal sealed class PltCommandHandler : KindBase
{
    /// <summary>Gets the command code handled by this parser.</summary>
    internal override OperationCode GetKind()
    {
        return OperationCode.Pr;
    }

    /// <summary>Parses the coordinate pairs into plot objects.</summary>
    /// <param name="plotProps">The plot properties.</param>
    /// <param name="combo">The output combo plot.</param>
    internal override void ParseObject(ref PltPlotProperties plotProps, out PltPlotObject combo)
    {
        if (plotProps == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462038));
        }

        combo = null;
        var x = 0.0f;
        PltPlotCombo? plotCombo = null;
        var num = 0;
        // The counter num goes 1, 2 and is reset to 0 after each pair. An odd trailing argument is
        // read but never used.
        foreach (CacheDescriptorBase localQt in GetObjects())
        {
            num++;
            if (num == 1)
            {
                // A non-numeric argument stops the whole command. The objects built so far are
                // dropped and combo stays null.
                if (localQt is not NumericValue b)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, localQt));
                    return;
                }

                // Offsets are added to the position at the time of each pair, and the position is
                // updated after every pair. From (0,0), the pairs (1,1) and (2,0) reach (1,1) and
                // then (3,1).
                x = (float)(b.GetValue() + plotProps.GetLineProperties().GetPosition().GetX());
            }

            if (num == 2)
            {
                if (localQt is not NumericValue b)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, localQt));
                    return;
                }

                var y = (float)(b.GetValue() + plotProps.GetLineProperties().GetPosition().GetY());
                // With the pen up, only the line position and the brush's current point move, and
                // no object is created.
                if (!plotProps.GetLineProperties().IsPenDown())
                {
                    plotProps.GetLineProperties().SetPosition(new Offset2D(x, y));
                    plotProps.GetBrushSettings().SetCurrentPoint(new Offset2D(x, y));
                }
                else
                {
                    PltPlotObject localObj = null;
                    if (plotProps.GetLineProperties().IsLabelMode())
                    {
                        plotProps.GetLineProperties().SetPosition(new Offset2D(x, y));
                        plotProps.GetBrushSettings().SetCurrentPoint(new Offset2D(x, y));
                        // In label mode a character object is added only when a label character is
                        // set (not -1). Its single byte is decoded as UTF-8.
                        if (plotProps.GetLineProperties().GetLabelChar() != -1)
                        {
                            localObj = new PltPlotChars(
                                plotProps, Encoding.UTF8.GetString(new byte[] { (byte)plotProps.GetLineProperties().GetLabelChar() }));
                        }
                    }
                    else
                    {
                        // The line is built before the position is updated, so its start is the
                        // previous point and its end is the new one.
                        localObj = new PltPlotLine(plotProps, plotProps.GetLineProperties().GetPosition(), new Offset2D(x, y), false);
                        plotProps.GetLineProperties().SetPosition(new Offset2D(x, y));
                        plotProps.GetBrushSettings().SetCurrentPoint(new Offset2D(x, y));
                    }

                    if (localObj != null)
                    {
                        if (plotCombo == null)
                        {
                            plotCombo = new PltPlotCombo(plotProps, localObj);
                        }
                        else
                        {
                            plotCombo.AddObject(localObj);
                        }
                    }
                }

                num = 0;
            }
        }

        if (plotCombo == null)
        {
            return;
        }

        // While the scale settings are collecting, the combo goes to them and combo stays null;
        // otherwise it is returned to the caller.
        if (plotProps.GetScaleSettings().IsCollecting())
        {
            plotProps.GetScaleSettings().AppendObject(plotCombo);
        }
        else
        {
            combo = plotCombo;
        }
    }
}
/// <summary>
/// Wraps a BinaryReader, which reads little-endian, and reverses the bytes of multi-byte numbers so
/// they are read as big-endian. Booleans, single bytes and ReadChars pass through unchanged.
/// </summary>
internal sealed class EndianBinaryReader
{
    private System.IO.BinaryReader reader;

    public EndianBinaryReader(System.IO.Stream inputStream)
    {
        reader = new System.IO.BinaryReader(inputStream);
    }

    public System.IO.Stream GetBaseStream()
    {
        return reader.BaseStream;
    }

    public int ReadInt32()
    {
        return BitUtils.SwapInt32Bytes(reader.ReadInt32());
    }

    [System.CLSCompliantAttribute(false)]
    public uint ReadUInt32()
    {
        return BitUtils.SwapUInt32Bytes(reader.ReadUInt32());
    }

    public short ReadInt16()
    {
        return BitUtils.SwapInt16Bytes(reader.ReadInt16());
    }

    [System.CLSCompliantAttribute(false)]
    public ushort ReadUInt16()
    {
        return BitUtils.SwapUInt16Bytes(reader.ReadUInt16());
    }

    public float ReadSingle()
    {
        // BitConverter uses the machine's byte order, so reversing the 4 bytes gives a big-endian
        // reading on little-endian machines. At end of stream fewer than 4 bytes come back, and
        // BitConverter then throws.
        var bytes = ReadBytes(4);
        Array.Reverse(bytes);

        return BitConverter.ToSingle(bytes, 0);
    }

    public bool ReadBoolean()
    {
        return reader.ReadBoolean();
    }

    public char ReadChar()
    {
        // A char is read as two big-endian bytes, unlike ReadChars, which decodes with the
        // reader's encoding.
        var bytes = ReadBytes(2);
        Array.Reverse(bytes);

        return BitConverter.ToChar(bytes, 0);
    }

    public char[] ReadChars(int chCount)
    {
        return reader.ReadChars(chCount);
    }

    public byte ReadByte()
    {
        return reader.ReadByte();
    }

    public byte[] ReadBytes(int numBytes)
    {
        return reader.ReadBytes(numBytes);
    }

    [System.CLSCompliantAttribute(false)]
    public sbyte ReadSByte()
    {
        return reader.ReadSByte();
    }

    public int ReadInto(byte[] buffer, int index, int count)
    {
        return reader.Read(buffer, index, count);
    }

    /// <summary>
    /// Each byte becomes one char with the same code (0–255); no text encoding is applied.
    /// </summary>
    public char[] ReadByteChars(int count)
    {
        var chars = new char[count];
        for (var index = 0; index < chars.Length; index++)
        {
            chars[index] = (char)reader.ReadByte();
        }

        return chars;
    }
}
/// <summary>
/// Packs 16-bit big-endian source samples as 8-bit values into one channel of packed int pixels.
/// </summary>
[StringValue]
internal sealed class ChannelPacker : PixelPacker, IPixelWriter
{
    public void CopyPixels(int plane, int[] buf, int offset, int num, byte[] srcbuf, int srcoff, int srcstep)
    {
        // A plane index outside ChannelShifts leaves the buffer unchanged.
        if (plane >= 0 && plane < ChannelShifts.Length)
        {
            var rShift = ChannelShifts[plane];
            for (var i = 0; i < num; i++)
            {
                // Dividing by 257 and rounding maps 0–65535 onto 0–255: 65535 gives 255 and 32896
                // gives 128.
                var r = (byte)(BigEndianConverter.ReadUInt16BigEndian(srcbuf, srcoff) / 257.0 + 0.5);
                var nVal = buf[offset];
                // The channel is merged with OR, so its bits in buf must be clear beforehand or
                // the old values will mix with the new ones.
                nVal |= r << rShift;
                buf[offset++] = nVal;
                srcoff += 2;
            }
        }
    }
}
[StringValue]
internal sealed class LevelContext : SettingsBase2
{
    private int level;

    /// <summary>
    /// Starts at level 0, with an empty list stored under a resource-string key.
    /// </summary>
    public LevelContext()
    {
        SetLevel(0);
        SetValue(ResourceStrings2.GetString(-923343856), new System.Collections.Generic.List<object>());
    }

    public int GetLevel()
    {
        return level;
    }

    private void SetLevel(int value)
    {
        level = value;
    }
}
[StringValue]
internal sealed partial class BoundedCollection : SettingsBase2
{
    private int state;

    private SettingsBase2 innerCollection;

    /// <summary>
    /// The inner ProjectionSettings must exist before its properties are stored and before the
    /// change handler is attached. Bounds are set only for a non-empty rectangle, as 0, 0, width,
    /// height.
    /// </summary>
    public BoundedCollection(ZenviNor.Rectangle appWmfBoundsWithoutWindow)
    {
        SetInnerCollection(new ProjectionSettings());
        SetValue(ResourceStrings2.GetString(-923778003), GetInnerCollection().GetProperties());
        if (!appWmfBoundsWithoutWindow.IsEmpty)
        {
            SetBounds(new System.Collections.Generic.List<double>
            {
                0.0, 0.0, (double)appWmfBoundsWithoutWindow.Width, (double)appWmfBoundsWithoutWindow.Height
            });
        }

        SetState(1);
        SubscribeToChanges();
    }

    public int GetState()
    {
        return state;
    }

    private void SetState(int value)
    {
        state = value;
    }

    public SettingsBase2 GetInnerCollection()
    {
        return innerCollection;
    }

    private void SetInnerCollection(SettingsBase2 value)
    {
        innerCollection = value;
    }

    private void SubscribeToChanges()
    {
        GetInnerCollection().AddHandler(OnChanged2);
    }
}
/// <summary>
/// Doubles data in both directions: each input sample yields two output samples per row, and each
/// input row yields two output rows.
/// </summary>
internal sealed class ChromaUpsampler : IBufferTransform
{
    private readonly PngHeader3 imageBand;

    private readonly int predictorIndex;

    public ChromaUpsampler(PngHeader3 imageBand, int predictorIdx)
    {
        this.imageBand = imageBand;
        predictorIndex = predictorIdx;
    }

    public byte[] TransformBytes(byte[] inBuffer, int offset, int length)
    {
        // The output row length is Revision * 16 bytes, and the output size is rounded down to
        // whole rows of that length.
        var num = imageBand.Revision * 8 * 2;
        var num2 = inBuffer.Length / num;
        var array = new byte[num * num2];
        var num3 = 0;
        var num4 = 0;
        // The first input row is blended with itself, because it has no row above; each later call
        // pairs row num3 with the row before it.
        UpsampleRows(inBuffer, num3, num3, num, ref array, num4);
        num3++;
        num4 += 2;
        while (num4 < num2)
        {
            UpsampleRows(inBuffer, num3, num3 - 1, num, ref array, num4);
            num4 += 2;
            num3++;
        }

        return array;
    }

    /// <summary>
    /// Writes two output rows. Each sample is weighted 3:1 vertically (row i against row i2 for the
    /// upper row, the next row for the lower) and then 3:1 horizontally against its neighbour. The
    /// total weight is 16, hence the &gt;&gt; 4.
    /// </summary>
    private void UpsampleRows(byte[] X, int i, int i2, int rowlen, ref byte[] p, int poff)
    {
        // The guard stops writing once the output row index passes the end of p. Integer inputs
        // all equal to 100 give (400*4+8)>>4 = 100, so flat areas keep their value.
        for (var poutOffset = 0; poutOffset < 2 && rowlen * poff < p.Length; poutOffset++)
        {
            var num = 0;
            var num2 = 0;
            var num3 = 3 * X[i * rowlen + num2] + X[i2 * rowlen + num2];
            num2++;
            var num4 = 3 * X[i * rowlen + num2] + X[i2 * rowlen + num2];
            num2++;
            // Edge samples have only one horizontal neighbour, so the sample itself gets the full
            // weight of 4.
            p[rowlen * poff + num] = (byte)((num3 * 4 + 8) >> 4);
            num++;
            // The rounding terms alternate between 8 and 7 across each output pair.
            p[rowlen * poff + num] = (byte)((num3 * 3 + num4 + 7) >> 4);
            num++;
            var num5 = num3;
            num3 = num4;
            for (var j = 1; j < (imageBand.Revision * 8) - 1; j++)
            {
                num4 = 3 * X[i * rowlen + num2] + X[i2 * rowlen + num2];
                num2++;
                p[rowlen * poff + num] = (byte)((num3 * 3 + num5 + 8) >> 4);
                num++;
                p[rowlen * poff + num] = (byte)((num3 * 3 + num4 + 7) >> 4);
                num++;
                num5 = num3;
                num3 = num4;
            }

            p[rowlen * poff + num] = (byte)((num3 * 3 + num5 + 8) >> 4);
            num++;
            p[rowlen * poff + num] = (byte)((num3 * 4 + 7) >> 4);
            poff++;
            // The lower output row blends with the next input row unless that would pass the last
            // output row pair. With 8 output rows and i = 3, i itself is reused.
            i2 = (i + 1) * 2 < p.Length / rowlen ? i + 1 : i;
        }
    }
}
/// <summary>
/// Produces values of a requested bit width from 55 rotating state entries, scaled by scale/256.
/// </summary>
internal sealed class RandomGenerator
{
    private readonly int scale;

    private readonly int[] state;

    private int firstIndex;

    private int secondIndex;

    public int NextBits(int bitsToRead)
    {
        // Bit widths above 23 throw, which leaves 8 bits of room for the multiplication by scale.
        if ((bitsToRead + 8) > 31)
        {
            throw new Exception(ResourceStrings2.GetString(-923759772));
        }

        var num = state[firstIndex] - state[secondIndex];
        if (num < 0)
        {
            // In unchecked int arithmetic, adding int.MinValue to a negative number clears its
            // sign bit: -5 becomes 2147483643.
            num += int.MinValue;
        }

        state[firstIndex] = num;
        var num2 = firstIndex + 1;
        firstIndex = num2;
        // Both indexes move forward and wrap from 55 back to 0, so the lag between them stays
        // fixed.
        if (num2 == 55)
        {
            firstIndex = 0;
        }

        if (++secondIndex == 55)
        {
            secondIndex = 0;
        }

        // Shifting left by 1 and then arithmetically right gives a signed value in [-2^(bits-1),
        // 2^(bits-1)). That value is scaled by scale/256 and shifted up by 2^(bits-1); with scale
        // 256 and 4 bits the result lies in 0–15.
        num = (num << 1) >> (32 - bitsToRead);
        num = (num * scale) >> 8;
        return num + (1 << (bitsToRead - 1));
    }
}
