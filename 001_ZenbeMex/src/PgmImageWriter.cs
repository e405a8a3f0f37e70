/*
 * Writes one image component as a binary 8-bit grayscale PGM file. The constructor validates the
 * component, deletes any existing file, opens the stream and writes the header, and mHeaderLength
 * records the header's byte length. WriteTile pulls sample blocks from the source, scales each
 * sample to a byte and writes every row at its own computed offset. WriteAll covers the current
 * tile in 64-row strips, and Close pads the file to its full size before releasing the stream.
 */
using System;
using System.IO;
using System.Text;

internal sealed class PgmImageWriter : ImageWriterBase
{
    public PgmImageWriter(FileEntry file, BlockImageSource source, int component)
    {
        if (component < 0 || component >= source.GetNumComps())
            throw new ArgumentException(StringTable.Get(1247527672));

        // Depths above 8 bits are only logged; WriteTile later shifts them down to 8 bits.
        if (source.GetNomRangeBits(component) > 8)
        {
            Diagnostics2.GetLogger().WriteLine(
                StringTable.Get(1247527645) + component.ToString() +
                StringTable.Get(1247527611) + source.GetNomRangeBits(component).ToString() +
                StringTable.Get(1247527590), 8, 8);
        }

        if (file.Exists() && !file.Delete())
            throw new IOException(StringTable.Get(1247527506));

        mStream = ByteConversion.UnusedHelper.OpenStream(file, StringTable.Get(1247423543));
        mSource = source;
        mComponent = component;
        mWidth = source.GetImgWidth();
        mHeight = source.GetImgHeight();
        mFractionBits = source.GetFixedPoint(component);
        // Half the nominal range, because subtraction binds before the shift: 8 bits gives 1 << 7
        // = 128.
        mLevelShift = 1 << source.GetNomRangeBits(component) - 1;

        WriteHeader();
    }

    public PgmImageWriter(string fileName, BlockImageSource source, int component)
        : this(FileEntries.FromPath(fileName), source, component)
    {
    }

    public override void Close()
    {
        // Pads with zero bytes up to header plus width times height. For a 10 by 10 image with a
        // 13-byte header and 60 bytes written, 53 zeros are appended. The writer is unusable
        // afterwards because the stream is null.
        if (mStream.Length != mWidth * mHeight + mHeaderLength)
        {
            mStream.Seek(mStream.Length, SeekOrigin.Begin);
            for (int i = mHeaderLength + mWidth * mHeight - (int)mStream.Length; i > 0; i--)
                mStream.WriteByte(0);
        }

        mStream.Dispose();
        mSource = null;
        mStream = null;
        mBlock = null;
    }

    public override void ReleaseBuffer()
    {
        mLineBuffer = null;
    }

    public override void WriteTile(int left, int top, int width, int height)
    {
        int fractionBits = mFractionBits;

        mBlock.Channels = left;
        mBlock.Precision = top;
        mBlock.Rank = width;
        mBlock.Scale = height;

        // Component origin minus the image origin divided by the subsampling, rounded up. With
        // image ulx 5, subsampling 2 and component ulx 3, ceil(2.5) is 3, so the offset is 0.
        int offsetX = mSource.GetCompUlx(mComponent) -
            (int)Math.Ceiling((double)mSource.GetImgUlx() / mSource.GetCompSubsX(mComponent));
        int offsetY = mSource.GetCompUly(mComponent) -
            (int)Math.Ceiling((double)mSource.GetImgUly() / mSource.GetCompSubsY(mComponent));

        // A data buffer smaller than the tile is cleared so that it is not reused.
        if (mBlock.Data != null && mBlock.Data.Length < width * height)
            mBlock.Data = null;

        do
        {
            mBlock = (IntRasterBuffer)mSource.GetInternCompData(mBlock, mComponent);
        }
        while (mBlock.IsSigned);

        // For 10-bit data maxValue is 1023 and downShift is 2. A sample of -100 with no fraction
        // bits becomes -100 + 512 = 412, then 412 >> 2 = 103.
        int maxValue = (1 << mSource.GetNomRangeBits(mComponent)) - 1;
        int downShift = mSource.GetNomRangeBits(mComponent) - 8;
        if (downShift < 0)
            downShift = 0;

        if (mLineBuffer == null || mLineBuffer.Length < width)
            mLineBuffer = new byte[width];

        for (int row = 0; row < height; row++)
        {
            // Each row is positioned independently, so tiles may be written in any order.
            mStream.Seek(mHeaderLength + mWidth * (top + offsetY + row) + left + offsetX, SeekOrigin.Begin);

            // LowerBound is used as the offset of the first sample and UpperBound as the row
            // stride; each row is filled from its last column back to its first.
            int index = mBlock.LowerBound + row * mBlock.UpperBound + width - 1;
            for (int column = width - 1; column >= 0; column--, index--)
            {
                int value = (mBlock.Data[index] >> fractionBits) + mLevelShift;
                int clamped = value < 0 ? 0 : value > maxValue ? maxValue : value;
                mLineBuffer[column] = (byte)(clamped >> downShift);
            }

            mStream.Write(mLineBuffer, 0, width);
        }
    }

    public override void WriteAll()
    {
        int tileIndex = mSource.GetTileIdx();
        int tileWidth = mSource.GetTileCompWidth(tileIndex, mComponent);
        int tileHeight = mSource.GetTileCompHeight(tileIndex, mComponent);

        // A height of 150 is written as strips of 64, 64 and 22 rows.
        for (int y = 0; y < tileHeight; y += 64)
            WriteTile(0, y, tileWidth, tileHeight - y < 64 ? tileHeight - y : 64);
    }

    /// <summary>
    /// Writes "P5", the width and height in decimal separated by a space, and a maximum value of
    /// 255, each line ended by a newline, counting every byte.
    /// </summary>
    private void WriteHeader()
    {
        mStream.WriteByte((byte)'P');
        mStream.WriteByte((byte)'5');
        mStream.WriteByte((byte)'\n');
        mHeaderLength = 3;

        byte[] widthBytes = Encoding.UTF8.GetBytes(Convert.ToString(mWidth));
        foreach (byte b in widthBytes)
        {
            mStream.WriteByte(b);
            mHeaderLength++;
        }

        mStream.WriteByte((byte)' ');
        mHeaderLength++;

        byte[] heightBytes = Encoding.UTF8.GetBytes(Convert.ToString(mHeight));
        foreach (byte b in heightBytes)
        {
            mStream.WriteByte(b);
            mHeaderLength++;
        }

        mStream.WriteByte((byte)'\n');
        mStream.WriteByte((byte)'2');
        mStream.WriteByte((byte)'5');
        mStream.WriteByte((byte)'5');
        mStream.WriteByte((byte)'\n');
        mHeaderLength += 5;
    }

    public override string ToString()
    {
        return StringTable.Get(1247527487) + mWidth.ToString() +
            StringTable.Get(1247031777) + mHeight.ToString() +
            StringTable.Get(1247527460) + mComponent.ToString() +
            StringTable.Get(1247527433) + mStream.ToString();
    }

    private int mLevelShift;
    private Stream mStream;
    private int mComponent;
    private int mFractionBits;
    private int mHeaderLength;
    private byte[] mLineBuffer;
    private IntRasterBuffer mBlock = new IntRasterBuffer();
}
