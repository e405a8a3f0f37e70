/*
 * Holds plotter object-tag handlers, which read commands into plot properties, along with helpers
 * for item lists, 16-bit TIFF sample inversion, color index chunks, scale mapping and bounds. The
 * SP handler sets the current pen from at most one numeric parameter. SixteenBitInverter inverts
 * each 16-bit sample in place and keeps the file byte order. ShortPropertySerializer reads and
 * writes a color index as a 16-bit value. ScaleMappingFactory pairs a size with a unit ratio.
 */
using System;

#region Object Tag.OT Implementation

internal sealed class FlagRecord2 : DrawingProcessor
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override GuardLevel CreateContext() => GuardLevel.OBJECT_TAG;

    /// <summary>
    /// The flag is true only when both states process as true. Because &amp;&amp; short-circuits,
    /// the Second state is not processed when the First state is false.
    /// </summary>
    internal override void Draw(DrawingExportContext binaryReader, DataSource plotProperties)
    {
        binaryReader.LoadLabelFromStream(plotProperties.GetStream());

        plotProperties.SetFlag(binaryReader.ProcessState(ContextFlag.First) && binaryReader.ProcessState(ContextFlag.Second));
    }
}

#endregion

#region Object Tag.OP Implementation

internal sealed class PlotOperationHandler : EnumNameProvider
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override MessageType GetEnumValue() => MessageType.OperatorMessage;

    /// <summary>
    /// After the null check this handler produces no plot object.
    /// </summary>
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties pltPlotProperties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (pltPlotProperties == null)
        {
            throw new ArgumentNullException("pltPlotProperties");
        }

        plotObject = null;
    }
}

#endregion

#region Object Tag.SP Implementation

internal sealed class PlotSetupHandler : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind() => OperationCode.Sp;

    /// <summary>
    /// Produces no plot object and returns without change while scale settings are enabled. With no
    /// parameters the pen becomes 0. A single numeric parameter sets the pen to its value cut down
    /// to an int, so 3.7 gives pen 3. A non-numeric first parameter, or more than one parameter,
    /// only records a message.
    /// </summary>
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties pltPlotProperties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (pltPlotProperties == null)
        {
            throw new ArgumentNullException("pltPlotProperties");
        }

        plotObject = null;

        if (pltPlotProperties.GetScaleSettings().IsEnabled())
        {
            return;
        }

        int objectCount = this.GetObjectCount();

        if (objectCount == 0)
        {
            pltPlotProperties.GetLineProperties().SetPen(0);

            return;
        }

        int pen = 0;

        int index = 0;

        // The loop counts every parameter but looks only at the first, so two parameters give the
        // message "Unsupported parameter list 2".
        foreach (CacheDescriptorBase item in this.GetObjects())
        {
            index++;

            if (index == 1)
            {
                NumericValue parameter = (object)item as NumericValue;
                if (parameter == null)
                {
                    this.ApplyTitle(string.Format("Unsupported parameter - {0} - '{1}'", index, item));
                    return;
                }

                pen = (int)parameter.GetValue();
            }
        }

        if (index == 1)
        {
            pltPlotProperties.GetLineProperties().SetPen(pen);
        }
        else
        {
            this.ApplyTitle(string.Format("Unsupported parameter list {0}", index));
        }
    }
}

#endregion

#region Item Lists

#region Definitions

/// <summary>
/// Holds a list of items and a list of int indices. The object-typed setters cast their argument,
/// so passing a list of the wrong type throws an InvalidCastException.
/// </summary>
internal sealed class ItemListHolder<T> : ComponentBase2
{
    private System.Collections.Generic.List<ValueHolder16<T>> items;

    private System.Collections.Generic.List<ValueHolder16<int>> indices;

    public System.Collections.Generic.List<ValueHolder16<T>> GetItems()
    {
        return this.items;
    }

    public void SetItems(System.Collections.Generic.List<ValueHolder16<T>> value)
    {
        this.items = value;
    }

    public System.Collections.Generic.List<ValueHolder16<int>> GetIndices()
    {
        return this.indices;
    }

    public void SetIndices(System.Collections.Generic.List<ValueHolder16<int>> value)
    {
        this.indices = value;
    }

    private object GetItemsObject()
    {
        return this.GetItems();
    }

    private void SetItemsObject(object value)
    {
        this.SetItems((System.Collections.Generic.List<ValueHolder16<T>>)value);
    }

    private object GetIndicesObject()
    {
        return this.GetIndices();
    }

    private void SetIndicesObject(object value)
    {
        this.SetIndices((System.Collections.Generic.List<ValueHolder16<int>>)value);
    }
}

#endregion

#endregion

#region Sixteen Bit Inversion

/// <summary>
/// Inverts 16-bit samples in place by replacing each value v with 65535 - v. A 48-bit pixel, for
/// example, gives 6 bytes per pixel and 3 samples.
/// </summary>
internal sealed class SixteenBitInverter : RasterRowWriter
{
    private readonly int bytesPerPixel;

    private readonly int samplesPerPixel;

    private readonly bool isLittleEndian;

    public SixteenBitInverter(int bitsPerPixel, int width, int height, ZenviNor.Rectangle padding, ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder byteOrder)
        : base(bitsPerPixel, width, height, padding)
    {
        this.bytesPerPixel = bitsPerPixel / 8;

        this.isLittleEndian = byteOrder == ZenviNor.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;

        this.samplesPerPixel = this.bytesPerPixel / 2;
    }

    /// <summary>
    /// Each sample is read, inverted and written back in the file's own byte order. Little endian
    /// bytes 0x34, 0x12 are read as 0x1234, become 0xEDCB, and are stored as 0xCB, 0xED.
    /// </summary>
    protected override void WritePixels(ref int offset, System.Collections.Generic.IList<byte> data, int startIndex, int size, int count)
    {
        int z;
        int row;
        System.UInt16 val;
        if (this.isLittleEndian)
        {
            for (z = 0; z < count; z++)
            {
                row = 0;
                while (row < this.samplesPerPixel)
                {
                    // In little endian the low byte comes first.
                    val = (System.UInt16)((data[startIndex + 2 * row + 1] << 8) | data[startIndex + 2 * row]);
                    val = (System.UInt16)(65535 - val);
                    data[startIndex + 2 * row + 1] = (byte)(val >> 8);
                    data[startIndex + 2 * row] = (byte)val;

                    row++;
                }

                startIndex += this.bytesPerPixel;
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                row = 0;
                for (; row < this.samplesPerPixel; row++)
                {
                    // In big endian the high byte comes first.
                    val = (System.UInt16)((data[startIndex + 2 * row] << 8) | data[startIndex + 2 * row + 1]);
                    val = (System.UInt16)(65535 - val);
                    data[startIndex + 2 * row] = (byte)(val >> 8);
                    data[startIndex + 2 * row + 1] = (byte)val;
                }

                startIndex += this.bytesPerPixel;
            }
        }

        // The offset moves on by pixels, not by bytes.
        offset = offset + count;
    }
}

#endregion

#region Color Index Serializer

/// <summary>
/// The tag must be a TargetHolder, or an ArgumentException naming both types is thrown.
/// </summary>
internal sealed class ShortPropertySerializer : ChunkWriterBase
{
    public override void WriteChunk(Element5 tag, BinaryStreamReader2 reader, PositionedRecord descriptor)
    {
        TargetHolder instance = (object)tag as TargetHolder;
        if (!((object)tag is TargetHolder))
        {
            throw new System.ArgumentException(this.GetType().Name + " can't convert TAG of type " + tag.GetType().Name);
        }

        short colorIdx = reader.ReadInt16();

        // A stored 0 becomes 1, so reading and then writing a zero index writes 1.
        colorIdx = ((colorIdx == 0) ? (short)1 : colorIdx);

        instance.SetTarget((ColorIndexValue)colorIdx);
    }

    public override void WriteHeader(Element5 tag, BinaryRecordWriter7 writer)
    {
        TargetHolder instance = (object)tag as TargetHolder;
        if (!((object)tag is TargetHolder))
        {
            throw new System.ArgumentException(this.GetType().Name + " can't convert TAG of type " + tag.GetType().Name);
        }

        writer.WriteInt16((short)instance.GetTarget());
    }
}

#endregion

#region Scale Mapping

internal static class ScaleMappingFactory
{
    /// <summary>
    /// The size is compared with itself, so each ratio is 1 for a non-zero component, while a zero
    /// component gives 0/0, which is NaN in float arithmetic.
    /// </summary>
    public static ContextHolder5 CreateScaleMapping(FloatPoint size)
    {
        return new ContextHolder5(size, CalculateRatio(size, size));
    }

    private static Transform2 CalculateRatio(FloatPoint source, FloatPoint target)
    {
        float ratioX = source.GetX() / target.GetX();
        float ratioY = source.GetY() / target.GetY();

        Transform2 ratio = new Transform2();

        ratio.SetScale(ratioX, ratioY);

        return ratio;
    }
}

#endregion

#region Bounds

/// <summary>
/// Plain storage for an int width and height and short start and end coordinates; the setters do
/// not check how these values relate to each other.
/// </summary>
internal sealed class BoundsRecord5 : ContextBase
{
    private int width;

    private int height;

    private short startX;

    private short startY;

    private short endX;

    private short endY;

    public int Width()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int Height()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public short StartX()
    {
        return this.startX;
    }

    public void SetStartX(short value)
    {
        this.startX = value;
    }

    public short StartY()
    {
        return this.startY;
    }

    public void SetStartY(short value)
    {
        this.startY = value;
    }

    public short EndX()
    {
        return this.endX;
    }

    public void SetEndX(short value)
    {
        this.endX = value;
    }

    public short EndY()
    {
        return this.endY;
    }

    public void SetEndY(short value)
    {
        this.endY = value;
    }
}

#endregion
