/*
 * Repacks one byte per pixel into packed rows before handing them to the filtering loader. Each
 * input value is rescaled from 0..maxValue to 0..2^bitDepth−1 and written high bit first, using
 * bitDepth bits. Each row is then padded out to a byte boundary. The rectangle passed on keeps its
 * position and height, but its width becomes the packed row size.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Png;
using System;
using System.IO;

internal sealed partial class PartialIndexedRawLoader : IPartialRawDataLoader
{
    
    /// <summary>
    /// The largest output value for the bit depth; for example, depth 2 gives 3 and depth 8 gives
    /// 255.
    /// </summary>
    private readonly double maxOutValue;
    
    private readonly PngFilteringLoader dataHandler;
    
    private readonly PngEncoderSettings rawDataSettings;
    
    /// <summary>
    /// The largest input value: the last palette index for indexed color, otherwise 255.
    /// </summary>
    private readonly int maxValue = 255;
    public PartialIndexedRawLoader(PngEncoderSettings rawDataSettings, PngFilteringLoader dataHandler)
    {
        this.rawDataSettings = rawDataSettings;
        this.dataHandler = dataHandler;
        maxOutValue = ((1 << rawDataSettings.BitDepth()) - 1);
        if (this.rawDataSettings.ColorType() == PngColorType.IndexedColor)
        {
            maxValue = (this.rawDataSettings.Palette().EntriesCount - 1);
        }
        else
        {
            maxValue = 255;
        }
    }
    
    public void Process(Rectangle rect, byte[] rawData, Point sourcePoint, Point destPoint)
    {
        dataHandler.Process(new Rectangle(rect.X, rect.Y, rawDataSettings.ComputeRowSize(rect.Width), rect.Height), ConvertPixels(rect, rawData), sourcePoint, destPoint);
    }

    public void Process(Rectangle rect, byte[] rawData, Point sourcePoint, Point destPoint, LoadOptions loadOptions)
    {
        Process(rect, rawData, sourcePoint, destPoint);
    }

    public byte[] ConvertPixels(Rectangle rect, byte[] rawData)
    {
        BitWriter encoder = new BitWriter();
        try
        {
            for (int i = 0; i < rect.Height; i++)
            {
                // Input rows are rect.Width bytes apart, one byte per pixel.
                int offset = i * rect.Width;
                for (int j = 0; j < rect.Width; j++)
                {
                    writeByteCode(writeByte((int)rawData[offset + j]), (int)rawDataSettings.BitDepth(), encoder);
                }
                // Ends every row on a byte boundary, so the next row starts on a fresh byte.
                writeByteCodeWithOffset(encoder);
            }
            return encoder.ToArray();
        }
        finally
        {
            ((IDisposable)(encoder)).Dispose();
        }
    }
    
    private int writeByte(int val)
    {
        // Rounds to the nearest step. For example, val 200 with maxOutValue 3 and maxValue 255
        // gives 200·3/255 = 2.35, which floors to 2 after adding 0.5.
        return ((int)(Math.Floor((val * maxOutValue / maxValue) + 0.5)));
    }
    
    private void writeByteCode(int val, int numShiftBits, BitWriter encoder)
    {
        if (numShiftBits == 0)
        {
            // A zero bit depth is rejected, since no bits could be written.
            throw new Exception(StringTable.DecodeString(2109615377));
        }
        int value = val;
        int bitCount = encoder.GetBitCount();
        // Pending bits sit left-aligned in a 24-bit window. The new value is masked to its width
        // and shifted in just after them, and each full byte is then taken from bits 16–23. For
        // example, with nothing pending, depth 2 and val 2, bits 23–22 become 10 and no byte is
        // written yet.
        value &= ((1 << numShiftBits) - 1);
        bitCount += numShiftBits;
        value <<= (24 - bitCount);
        value |= encoder.GetPending();
        for (; bitCount >= 8; bitCount -= 8)
        {
            int high = ((value >> 16) 
                        & 255);
            encoder.WriteByte(((byte)(high)));
            value <<= 8;
        }
        encoder.SetPending(value);
        encoder.SetBitCount(bitCount);
    }
    
    private void writeByteCodeWithOffset(BitWriter encoder)
    {
        // Adding 7 zero bits pushes any 1–7 pending bits past a full byte, which is written out.
        // The reset then discards the leftover zeros. With nothing pending, no byte is written.
        writeByteCode(0, 7, encoder);
        encoder.SetPending(0);
        encoder.SetBitCount(0);
    }
    
    private sealed partial class BitWriter : IDisposable
    {
        
        private readonly MemoryStream memoryStream;
        
        private int code;
        
        private int bitCount;
        public BitWriter()
        {
            memoryStream = new MemoryStream();
        }

        public void Dispose()
        {
            memoryStream.Dispose();
        }
    }
}
