/*
 * Models an animated PNG frame control chunk: frame bounds, sequence number, a delay kept as a
 * 16-bit numerator and denominator, and dispose and blend modes, written by GetPayload as a fixed
 * 30-byte big-endian payload. Bounds are validated on every assignment, including the one in the
 * constructor.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff;

internal sealed class FrameControlChunk : SerializableBlock
{
    private ushort delayDen;
    private Rectangle bounds;
    private int sequenceNumber;
    private ushort delayNum;
    private DisposeMode disposeOperation;
    private BlendMode2 blendOperation;

    public FrameControlChunk(Rectangle bounds)
    {
        Bounds = bounds;
    }

    public int Milliseconds
    {
        get
        {
            // Integer division; e.g. DelayNum 3 with a stored denominator of 0 reads DelayDen as
            // 100, giving 3 * 1000 / 100 = 30.
            return DelayNum * 1000 / DelayDen;
        }
        set
        {
            // Seconds are approximated by a TiffRational, and both parts are cast to ushort for
            // the two delay fields.
            TiffRational fraction = TiffRational.ApproximateFraction(value / 1000d);
            DelayNum = (ushort)fraction.Nominator;
            DelayDen = (ushort)fraction.Denominator;
        }
    }

    public int SequenceNumber
    {
        get { return sequenceNumber; }
        set { sequenceNumber = value; }
    }

    public int Width
    {
        get { return Bounds.Width; }
    }

    public int Height
    {
        get { return Bounds.Height; }
    }

    public int OffsetX
    {
        get { return Bounds.X; }
    }

    public int OffsetY
    {
        get { return Bounds.Y; }
    }

    public Rectangle Bounds
    {
        get
        {
            return bounds;
        }
        set
        {
            // Passing true makes an invalid rectangle throw, so bounds never holds a negative
            // offset or an empty area.
            ValidateBounds(value, true);
            bounds = value;
        }
    }

    public ushort DelayNum
    {
        get { return delayNum; }
        set { delayNum = value; }
    }

    /// <summary>
    /// Gets or sets the delay denominator; a zero value reads as 100.
    /// </summary>
    public ushort DelayDen
    {
        get
        {
            if (delayDen > 0)
            {
                return delayDen;
            }
            return 100;
        }
        set
        {
            delayDen = value;
        }
    }

    public DisposeMode DisposeOperation
    {
        get { return disposeOperation; }
        set { disposeOperation = value; }
    }

    public BlendMode2 BlendOperation
    {
        get { return blendOperation; }
        set { blendOperation = value; }
    }

    public static bool ValidateBounds(Rectangle bounds, bool throwOnError)
    {
        // Fails on a negative X or Y or a rectangle without area; with throwOnError false the
        // caller gets false instead of an exception.
        if (bounds.X < 0 || bounds.Y < 0 || !bounds.HasArea)
        {
            if (throwOnError)
            {
                throw new ArgumentException(string.Empty, StringDecoder.DecodeString(312537609));
            }
            return false;
        }
        return true;
    }

    protected override byte[] GetPayload()
    {
        // Four type bytes plus 26 bytes of fields: sequence at 4, width 8, height 12, x 16, y 20,
        // delay numerator 24, denominator 26, dispose 28, blend 29.
        byte[] data = new byte[30];
        // "fcTL"
        ByteOrderConverter.WriteUInt32BigEndian(0x6663544Cu, data, 0);
        ByteOrderConverter.WriteUInt32BigEndian((uint)SequenceNumber, data, 4);
        ByteOrderConverter.WriteUInt32BigEndian((uint)Width, data, 8);
        ByteOrderConverter.WriteUInt32BigEndian((uint)Height, data, 12);
        ByteOrderConverter.WriteUInt32BigEndian((uint)OffsetX, data, 16);
        ByteOrderConverter.WriteUInt32BigEndian((uint)OffsetY, data, 20);
        ByteOrderConverter.WriteUInt16BigEndian(DelayNum, data, 24);
        // Goes through the property, so a stored zero denominator is written as 100.
        ByteOrderConverter.WriteUInt16BigEndian(DelayDen, data, 26);
        data[28] = (byte)DisposeOperation;
        data[29] = (byte)BlendOperation;
        return data;
    }
}
