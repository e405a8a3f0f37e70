/*
 * Holds a gradient brush's settings and serializes them big-endian into a StreamContainer;
 * ReadFields writes rather than reads. It emits the signature, the gradient type, a six-value
 * matrix, the wrap mode, the counted color stops and path points, the bounds block, the counted
 * elements, and finally the raw tail patched with the channel scales. GetFlags adds up sizes along
 * the same sequence, so any change to what is written needs a matching change there.
 */
using System.Runtime.CompilerServices;
using SelneNo;

[Configuration(FormatKind.Serializable)]
[Label]
internal sealed class GradientBrushRecord : ImageHeaderBase
{
    private short gradientType;

    /// <summary>
    /// Written only when it holds exactly six values; otherwise 48 zero bytes take its place.
    /// </summary>
    private double[] transformMatrix;

    private short wrapMode;

    /// <summary>
    /// Each stop writes itself and reports its own size through GetByteSize, which GetFlags adds
    /// up.
    /// </summary>
    private ResourceEntry2[] colorStops;

    /// <summary>
    /// Each point is written by WriteHeader with the write mode and is counted as 26 bytes in
    /// GetFlags.
    /// </summary>
    private SectionHeader[] pathPoints;

    private short padding;

    private int left;

    private int top;

    private int right;

    private int bottom;

    private int width;

    private int height;

    /// <summary>
    /// Each element is written with the write mode and counted as 4 bytes in GetFlags.
    /// </summary>
    private CharRecord[] elements;

    private short opacity;

    /// <summary>
    /// Only the low byte of each scale reaches RawBytes, so 300 becomes 44.
    /// </summary>
    private short redScale;

    private short greenScale;

    private short blueScale;

    private short alphaScale;

    /// <summary>
    /// Written last. ReadFields overwrites bytes 0 to 9 and 25 to 32 in place before writing, so
    /// the array must hold at least 33 bytes.
    /// </summary>
    private byte[] rawBytes;

    public GradientBrushRecord()
    {
    }

    [SpecialName]
    public override int GetSignature()
    {
        return 943868237;
    }

    [SpecialName]
    public override int GetVersion()
    {
        return 1954108264;
    }

    /// <summary>
    /// The sum adds 54 fixed bytes, each color stop's own size, 2 plus 26 per path point, 28 for
    /// the bounds block, and 4 plus 4 per element, then the raw tail. For example, with no stops, 1
    /// point, 2 elements and 40 raw bytes, the total is 54+28+28+12+40 = 162. Null color stops or
    /// elements count as none, as in the writer; RawBytes must not be null.
    /// </summary>
    [SpecialName]
    public override int GetFlags()
    {
        int size = 54;
        for (int i = 0; i < this.GetColorStopCount(); i++)
        {
            size = size + this.ColorStops[i].GetByteSize();
        }
        size = size + (2 + this.GetPathPointCount() * 26);
        size = size + 28;
        size = size + (4 + 4 * this.GetElementCount());
        size = size + this.RawBytes.Length;
        return size;
    }

    [SpecialName]
    public override int GetReserved()
    {
        return 5;
    }

    [Serialized]
    public short GradientType
    {
        get
        {
            return this.gradientType;
        }
        set
        {
            this.gradientType = value;
        }
    }

    [Serialized]
    public double[] TransformMatrix
    {
        get
        {
            return this.transformMatrix;
        }
        set
        {
            this.transformMatrix = value;
        }
    }

    [Serialized]
    public short WrapMode
    {
        get
        {
            return this.wrapMode;
        }
        set
        {
            this.wrapMode = value;
        }
    }

    /// <summary>
    /// A null array counts as zero. The length is cast to short, the same 16-bit width the count is
    /// written with.
    /// </summary>
    public short GetColorStopCount()
    {
        short count = 0;
        if (this.ColorStops != null)
        {
            count = (short)this.ColorStops.Length;
        }
        return count;
    }

    [Serialized]
    public ResourceEntry2[] ColorStops
    {
        get
        {
            return this.colorStops;
        }
        set
        {
            this.colorStops = value;
        }
    }

    public short GetPathPointCount()
    {
        short count = 0;
        if (this.PathPoints != null)
        {
            count = (short)this.PathPoints.Length;
        }
        return count;
    }

    [Serialized]
    public SectionHeader[] PathPoints
    {
        get
        {
            return this.pathPoints;
        }
        set
        {
            this.pathPoints = value;
        }
    }

    [Serialized]
    public short Padding
    {
        get
        {
            return this.padding;
        }
        set
        {
            this.padding = value;
        }
    }

    [Serialized]
    public int Left
    {
        get
        {
            return this.left;
        }
        set
        {
            this.left = value;
        }
    }

    [Serialized]
    public int Top
    {
        get
        {
            return this.top;
        }
        set
        {
            this.top = value;
        }
    }

    [Serialized]
    public int Right
    {
        get
        {
            return this.right;
        }
        set
        {
            this.right = value;
        }
    }

    [Serialized]
    public int Bottom
    {
        get
        {
            return this.bottom;
        }
        set
        {
            this.bottom = value;
        }
    }

    [Serialized]
    public int Width
    {
        get
        {
            return this.width;
        }
        set
        {
            this.width = value;
        }
    }

    [Serialized]
    public int Height
    {
        get
        {
            return this.height;
        }
        set
        {
            this.height = value;
        }
    }

    public short GetElementCount()
    {
        short count = 0;
        if (this.Elements != null)
        {
            count = (short)this.Elements.Length;
        }
        return count;
    }

    [Serialized]
    public CharRecord[] Elements
    {
        get
        {
            return this.elements;
        }
        set
        {
            this.elements = value;
        }
    }

    [Serialized]
    public short Opacity
    {
        get
        {
            return this.opacity;
        }
        set
        {
            this.opacity = value;
        }
    }

    [Serialized]
    public short RedScale
    {
        get
        {
            return this.redScale;
        }
        set
        {
            this.redScale = value;
        }
    }

    [Serialized]
    public short GreenScale
    {
        get
        {
            return this.greenScale;
        }
        set
        {
            this.greenScale = value;
        }
    }

    [Serialized]
    public short BlueScale
    {
        get
        {
            return this.blueScale;
        }
        set
        {
            this.blueScale = value;
        }
    }

    [Serialized]
    public short AlphaScale
    {
        get
        {
            return this.alphaScale;
        }
        set
        {
            this.alphaScale = value;
        }
    }

    [Serialized]
    internal byte[] RawBytes
    {
        get
        {
            return this.rawBytes;
        }
        set
        {
            this.rawBytes = value;
        }
    }

    public override void ReadFields(StreamContainer stream, int mode)
    {
        this.WriteSignature(stream);
        // Every multi-byte value goes through BigEndianConverter, so the most significant byte
        // comes first.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.GradientType));
        // A null matrix, or one with any length other than six, is replaced by 48 zero bytes (six
        // 8-byte doubles), so the fields after it keep their offsets.
        if (this.TransformMatrix == null || this.TransformMatrix.Length != 6)
        {
            stream.Write(new byte[48]);
        }
        else
        {
            double[] matrix = this.TransformMatrix;
            for (int i = 0; i < matrix.Length; i++)
            {
                stream.Write(BigEndianConverter.GetBytesBigEndianDouble(matrix[i]));
            }
        }
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.WrapMode));
        // Each array is preceded by its 16-bit count; a null array writes count 0 and no items.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.GetColorStopCount()));
        for (int j = 0; j < this.GetColorStopCount(); j++)
        {
            this.ColorStops[j].WriteTo(stream);
        }
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.GetPathPointCount()));
        for (int k = 0; k < this.GetPathPointCount(); k++)
        {
            this.PathPoints[k].WriteHeader(stream, mode);
        }
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.Padding));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.Left));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.Top));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.Right));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.Bottom));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.Width));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.Height));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.GetElementCount()));
        // Four zero bytes follow the element count, matching the 4 that GetFlags adds before the
        // per-element sizes.
        stream.Write(new byte[4]);
        for (int l = 0; l < this.GetElementCount(); l++)
        {
            this.Elements[l].Write(stream, mode);
        }
        // Each scale is stored as a duplicated low byte in two places, bytes 2 to 9 and bytes 25
        // to 32, and bytes 0 and 1 are cleared. For example, RedScale 255 sets bytes 2, 3, 25 and
        // 26 to 0xFF.
        byte[] rawBytes = this.RawBytes;
        rawBytes[25] = (byte)this.RedScale;
        rawBytes[26] = (byte)this.RedScale;
        rawBytes[27] = (byte)this.GreenScale;
        rawBytes[28] = (byte)this.GreenScale;
        rawBytes[29] = (byte)this.BlueScale;
        rawBytes[30] = (byte)this.BlueScale;
        rawBytes[31] = (byte)this.AlphaScale;
        rawBytes[32] = (byte)this.AlphaScale;
        rawBytes[0] = 0;
        rawBytes[1] = 0;
        rawBytes[2] = (byte)this.RedScale;
        rawBytes[3] = (byte)this.RedScale;
        rawBytes[4] = (byte)this.GreenScale;
        rawBytes[5] = (byte)this.GreenScale;
        rawBytes[6] = (byte)this.BlueScale;
        rawBytes[7] = (byte)this.BlueScale;
        rawBytes[8] = (byte)this.AlphaScale;
        rawBytes[9] = (byte)this.AlphaScale;
        stream.Write(rawBytes);
    }
}
