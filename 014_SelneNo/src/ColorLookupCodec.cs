/*
 * Converts colours through a transform built from two profile streams and caches each result under
 * its input floats. TransformColor looks the result up or computes it, and both public converters
 * call it. A cache entry is one pooled array that holds the input and then the output. Entries go
 * back to the pool when the cache is emptied.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal partial class ColorLookupCodec : PixelRowConverterBase
{
    public ColorLookupCodec()
    {
        this.scratchFloats = new float[3];
        this.scratchBytes = new byte[3];
        this.colorCache = new ObjectPool<float>(int.MaxValue, int.MaxValue);
        // The comparer reads at most four floats. A stored entry keeps its output behind the
        // input, so it still matches a bare input array.
        this.colorLookup = new Dictionary<float[], float[]>(512, new ColorLookupCodec.FloatArrayComparer());
        return;
    }

    /// <summary>
    /// The input profile goes in first and the output profile second, each paired with a
    /// ResourceLoader stream. colorTransform changes only if both afye calls return.
    /// </summary>
    internal void LoadColorTransform(StreamContainer inputProfile, StreamContainer outputProfile, bool firstOption, bool secondOption)
    {
        PipelineProcessor processor = new PipelineProcessor(true, firstOption, secondOption);
        ByteStreamAdapter input = new ByteStreamAdapter(inputProfile.Stream);
        processor.afye(input, new ByteStreamAdapter(ResourceLoader.cqtm().Stream));
        ByteStreamAdapter output = new ByteStreamAdapter(outputProfile.Stream);
        processor.afye(output, new ByteStreamAdapter(ResourceLoader.cqtn().Stream));
        this.colorTransform = processor;
    }

    private void TransformColor(float[] input, float[] output)
    {
        Dictionary<float[], float[]> dictionary = this.colorLookup;
        // Past 262144 entries the whole cache is dropped, after every stored array is handed back
        // to the pool.
        bool flag = dictionary.Count > 262144;
        if (flag)
        {
            foreach (float[] key in this.colorLookup.Keys)
            {
                this.colorCache.aito(key);
            }
            dictionary.Clear();
        }
        // This is a byte offset for Buffer.BlockCopy: output floats start at byte 16, which is
        // float index 4.
        int count = 16;
        float[] array;
        bool flag2 = dictionary.TryGetValue(input, out array);
        if (flag2)
        {
            Buffer.BlockCopy(array, count, output, 0, output.Length * 4);
        }
        else
        {
            this.colorTransform.afyf(input, output);
            // One pooled array serves as both key and value. A three-float input fills floats 0 to
            // 2, and its output fills floats 4 to 6.
            array = this.colorCache.aitl(8);
            Buffer.BlockCopy(input, 0, array, 0, input.Length * 4);
            Buffer.BlockCopy(output, 0, array, count, output.Length * 4);
            dictionary[array] = array;
        }
    }

    public byte[] ConvertToBytes(float[] color)
    {
        float[] array = this.scratchFloats;
        this.TransformColor(color, array);
        // Each value is scaled by 255 and truncated, so 0.5 becomes 127. The returned array is
        // reused by the next call.
        this.scratchBytes[0] = (byte)(array[0] * 255f);
        this.scratchBytes[1] = (byte)(array[1] * 255f);
        this.scratchBytes[2] = (byte)(array[2] * 255f);
        byte[] result = this.scratchBytes;
        return result;
    }

    internal void WriteBytes(float[] color, byte[] buffer, int offset)
    {
        float[] array = this.scratchFloats;
        this.TransformColor(color, array);
        // The bytes are written in reverse: output index 2 goes to offset and index 0 to offset +
        // 2.
        buffer[offset] = (byte)(array[2] * 255f);
        buffer[offset + 1] = (byte)(array[1] * 255f);
        buffer[offset + 2] = (byte)(array[0] * 255f);
    }

    protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceCount, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
    }

    private sealed class FloatArrayComparer : IEqualityComparer<float[]>
    {
        public bool Equals(float[] x, float[] y)
        {
            // Compares only as many leading elements as the shorter array has, up to four, using
            // their float hash codes.
            int count = Math.Min(4, Math.Min(x.Length, y.Length));
            for (int i = 0; i < count; i++)
            {
                bool flag = x[i].GetHashCode() != y[i].GetHashCode();
                if (flag)
                {
                    return false;
                }
            }
            return true;
        }

        public int GetHashCode(float[] values)
        {
            int count = Math.Min(values.Length, 4);
            int hash = 0;
            // Each of up to four values becomes (int)(255 * value) in its own byte, from bit 24
            // down; {1, 0, 0} hashes to 255 << 24.
            int shift = 24;
            for (int i = 0; i < count; i++)
            {
                float value = values[i];
                hash |= (int)(255f * value) << shift;
                shift -= 8;
            }
            int result = hash;
            return result;
        }
    }
}
