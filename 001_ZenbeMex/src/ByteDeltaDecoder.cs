/*
 * Reverses a byte-delta predictor: each output sample is the stored value plus the previous
 * decoded sample of the same channel within a row. Initialize picks the output width from dxsi:
 * one byte per sample for 8, two for 16. Any other width still writes one byte per sample and
 * exposes a fallback parameter collection built from dxsk with a single integer entry of 8. Decode
 * reads bytes directly when dxsi is 8 and through ChunkReader2 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ByteDeltaDecoder : StreamCodec2
{
    private int bytesPerSample;
    private bool hasFallback;
    private Collection2 fallback;
    
    internal ByteDeltaDecoder(Collection2 parameters, DocumentContext5 context) : base(parameters, context)
    {
        Initialize();
    }
    
    internal override bool HasFallback()
    {
        return hasFallback;
    }
    
    internal override Collection2 Fallback()
    {
        if (hasFallback)
            return fallback;
        // Asking for a fallback when Initialize set none is an error.
        throw new InvalidOperationException(StringTable.cgza(1246954013));
    }
    
    internal override Stream Decode(Stream input)
    {
        // The capacity is only a size hint: input length times the bytes written per sample.
        MemoryStream output = new MemoryStream((int) input.Length * bytesPerSample);
        ChunkReader2 reader = null;
        if (dxsi() != 8)
            reader = new ChunkReader2(input, (byte) dxsi());
        else
            input.Position = 0L;
        int[] previous = new int[this.dxsg()];
        int[] current = new int[this.dxsg()];
        int rowIndex = 0;
        // The 8-bit path ends on stream position, while the other path asks the reader whether it
        // is exhausted.
        while (dxsi() == 8 ? input.Position < input.Length : !reader.avqo())
        {
            for (byte channel = 0; channel < this.dxsg(); ++channel)
            {
                // At the start of a row the predictor resets, so the row's first group of samples
                // passes through unchanged; stored values 10, 5, 3 in one channel decode to 10,
                // 15, 18.
                if (rowIndex == 0)
                    previous[channel] = 0;
                current[channel] = dxsi() == 8 ? input.ReadByte() : reader.avqq();
            }

            ++rowIndex;
            for (byte channel = 0; channel < this.dxsg(); ++channel)
            {
                int sample = current[channel] + previous[channel];
                WriteSample(output, sample);
                previous[channel] = sample;
            }

            // After dxsj groups the counter wraps to 0, starting a new row.
            if (rowIndex == dxsj())
                rowIndex = 0;
        }
        return output;
    }
    
    private void WriteSample(Stream output, int sample)
    {
        if (bytesPerSample == 1)
        {
            output.WriteByte(ByteSplitter.eulr(sample));
        }
        else
        {
            output.WriteByte(ByteSplitter.eulq(sample));
            output.WriteByte(ByteSplitter.eulr(sample));
        }
    }

    private void Initialize()
    {
        if (dxsi() == 8)
        {
            bytesPerSample = 1;
        }
        else if (dxsi() == 16)
        {
            bytesPerSample = 2;
        }
        else
        {
            bytesPerSample = 1;
            hasFallback = true;
            Dictionary<string, ByteItem> entries = new Dictionary<string, ByteItem>()
            {
                {
                    StringTable.cgza(1246909565), 
                    new IntegerObject(8L)
                }
            };
            fallback = new Collection2(dxsk(), entries);
        }
    }
}
