/*
 * Converts rows of 3-byte luma and chroma samples into RGB pixels with lookup tables. Red adds a
 * Cr term to luma, blue adds a Cb term, and green adds the sum of a Cb and a Cr term shifted right
 * 16 bits. Every result goes through clampTable at clampOffset so it stays a byte.
 * SetChannelOffsets, run from OnInitialized with outputFormat, decides where each channel lands.
 */
using SelneNo;

internal sealed partial class PixelFormatRowConverter : YCbCrConverter2
{
    public PixelFormatRowConverter() : base()
    {
    }

    public PixelDataFormat GetSourceFormat()
    {
        return sourceFormat;
    }

    public void ApplySourceFormat(PixelDataFormat format)
    {
        SetChannelOffsets(format);
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex, destinationIndex, row, clampOffset;
        byte[] clampTable;
        int column;
        byte luma, cb, cr;
        int alphaIndex = alphaOffset;
        int firstIndex = firstChannelOffset;
        int secondIndex = secondChannelOffset;
        int thirdIndex = thirdChannelOffset;
        clampOffset = canvas.ClampOffset;
        clampTable = canvas.ClampTable;
        for (row = 0; row < rows; row++)
        {
            sourceIndex = sourceOffset + sourceStride * row;
            destinationIndex = destinationOffset + destinationStride * row;
            for (column = 0; column < width; column++)
            {
                luma = source[sourceIndex++];
                cb = source[sourceIndex++];
                cr = source[sourceIndex++];
                destination[destinationIndex + firstIndex] = clampTable[clampOffset + luma + CrRedTable[(int) cr]];
                // + binds tighter than >>, so the two table terms are summed before the 16-bit
                // shift.
                destination[destinationIndex + secondIndex] = clampTable[clampOffset + luma + (CbGreenTable[(int) cb] + CrGreenTable[(int) cr] >> 16)];
                destination[destinationIndex + thirdIndex] = clampTable[clampOffset + luma + CbBlueTable[(int) cb]];
                if (hasAlpha)
                    destination[destinationIndex + alphaIndex] = 255;
                // Steps by the format's channel count, so the alpha slot is skipped over when
                // there is no alpha.
                destinationIndex += channelCount;
            }
        }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        ApplySourceFormat(outputFormat);
    }

    void SetChannelOffsets(PixelDataFormat format)
    {
        sourceFormat = format;
        int offset = -1;
        int step = 1;
        // For Bgr the offsets come out 2, 1, 0, putting red last; otherwise they are 0, 1, 2.
        // Alpha is always at 3.
        if (format.PixelFormat == PixelFormat.Bgr)
        {
            offset = 3;
            step = -1;
        }
        alphaOffset = 3;
        firstChannelOffset = offset = offset + step;
        secondChannelOffset = offset = offset + step;
        thirdChannelOffset = offset = offset + step;
        hasAlpha = format.ChannelsCount == 4;
        channelCount = format.ChannelsCount;
    }
}
