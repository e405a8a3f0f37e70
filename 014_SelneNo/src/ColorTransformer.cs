/*
 * Converts pixels through a profile-based colour transform. LoadProfiles builds a kcz engine from
 * a source profile stream and a destination profile stream, and uses the eju streams for a profile
 * whose load throws eif. ConvertPixels reads packed bytes and ConvertRectangle reads planar bytes;
 * both scale each channel to a 0–1 float, invoke the current transform delegate, and scale the
 * results back to bytes. When caching is on, the delegate first looks up earlier results by input
 * value, so repeated colours skip the engine. Both conversion methods throw until LoadProfiles has
 * created an engine.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal partial class ColorTransformer : PixelConverterBase
{
    public ColorTransformer()
    {
        // The cache compares keys by their content through FloatArrayComparer and starts with room
        // for 1000 entries. The transform delegate is not assigned here; SetCacheEnabled assigns
        // it, and LoadProfiles calls SetCacheEnabled.
        transformCache = new Dictionary<float[], float[]>(1000, new FloatArrayComparer());
        cacheEnabled = true;
    }

    public bool IsCacheEnabled()
    {
        return cacheEnabled;
    }

    public void SetCacheEnabled(bool enabled)
    {
        // Enabling the cache routes each call through TransformCached. Disabling it binds the ceib
        // method of the engine that exists at that moment, so a later LoadProfiles replaces that
        // binding when it re-enables caching.
        if (enabled)
        {
            SetTransform(new bem<float[], float[]>(TransformCached));
        }
        else
        {
            SetTransform(new bem<float[], float[]>(transformEngine.ceib));
        }

        cacheEnabled = enabled;
    }

    protected bem<float[], float[]> GetTransform()
    {
        return transformDelegate;
    }

    private void SetTransform(bem<float[], float[]> transform)
    {
        transformDelegate = transform;
    }

    public void LoadProfiles(StreamContainer sourceProfile, StreamContainer destinationProfile, bool c, bool g)
    {
        // Each call creates a fresh engine and empties the cache, because cached results came from
        // the previous profiles.
        transformEngine = new kcz(true, c, g);
        transformCache.Clear();
        // If the engine rejects the source profile with eif, the stream from eju.asua() is loaded
        // in its place; the destination profile falls back to eju.asub() in the same way.
        try
        {
            transformEngine.ceia(sourceProfile.Stream);
        }
        catch (eif)
        {
            transformEngine.ceia(eju.asua().Stream);
        }

        try
        {
            transformEngine.ceia(destinationProfile.Stream);
        }
        catch (eif)
        {
            transformEngine.ceia(eju.asub().Stream);
        }

        // This call points the delegate at the cache path, which uses the new engine.
        SetCacheEnabled(true);
    }

    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        // This throws when LoadProfiles has not run yet.
        if (transformEngine == null)
        {
            throw new ArgumentNullException(ResourceStrings.alzw(1652391701));
        }

        // The input channel count comes from amwv and the output count from amwn. Both float
        // buffers are allocated once and refilled for each pixel.
        int inputChannels = amwv.ChannelsCount;
        int outputChannels = amwn.ChannelsCount;
        float[] input = new float[inputChannels];
        float[] output = new float[outputChannels];
        int sourceRow = sourceOffset;
        int destinationRow = destinationOffset;
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceRow;
            int destinationIndex = destinationRow;
            for (int column = 0; column < width; column++)
            {
                for (int channel = 0; channel < inputChannels; channel++)
                {
                    // A byte becomes a fraction of 255; for example, 128 becomes about 0.502.
                    input[channel] = source[sourceIndex++]/255F;
                }

                GetTransform().Invoke(input, output);
                for (int channel = 0; channel < outputChannels; channel++)
                {
                    // The cast truncates, so an output of 0.999 gives 254.745 and then 254.
                    destination[destinationIndex++] = (byte) (output[channel]*255F);
                }
            }

            // The source row start moves by amwt and the destination row start by
            // destinationStride. Within a row, both indexes move one byte per channel.
            sourceRow += amwt;
            destinationRow += destinationStride;
        }
    }

    protected override void ConvertRectangle(Rectangle area, byte[][] planes, int planeOffset, int startX, int width,
        int height, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
    {
        if (transformEngine == null)
        {
            throw new ArgumentNullException(ResourceStrings.alzw(1652391685));
        }

        int inputChannels = amwv.ChannelsCount;
        int outputChannels = amwn.ChannelsCount;
        float[] input = new float[inputChannels];
        float[] output = new float[outputChannels];
        // All planes share one index per pixel: planeOffset, plus area.Top rows of planeStride,
        // plus the column. For example, offset 0, Top 2, stride 100 and Left 5 give 205 for the
        // first pixel.
        int planeRow = planeOffset + area.Top*planeStride;
        int destinationRow = destinationOffset;
        for (int row = 0; row < height; row++)
        {
            int destinationIndex = destinationRow;
            // Columns run from area.Left to area.Right, and height sets the number of rows.
            for (int column = area.Left; column < area.Right; column++)
            {
                int planeIndex = planeRow + column;
                for (int channel = 0; channel < inputChannels; channel++)
                {
                    // Channel i is read from planes[i], so planes must hold at least inputChannels
                    // arrays.
                    input[channel] = planes[channel][planeIndex]/255F;
                }

                GetTransform().Invoke(input, output);
                for (int channel = 0; channel < outputChannels; channel++)
                {
                    destination[destinationIndex++] = (byte) (output[channel]*255F);
                }
            }

            planeRow += planeStride;
            destinationRow += destinationStride;
        }
    }

    /// <summary>
    /// This is the pointer form of the cached transform. With caching off it calls the engine
    /// directly. Otherwise gkz.bdec builds a key from inputCount input values; a hit writes the
    /// stored values to output through gkz.bdec, and a miss runs the engine and stores gkz.bdec of
    /// the output under the key.
    /// </summary>
    protected unsafe void TransformPixels(float* input, float* output, int inputCount, int outputCount)
    {
        if (!IsCacheEnabled())
        {
            transformEngine.ceib(input, output, inputCount, outputCount);
        }
        else
        {
            float[] key = gkz.bdec(input, inputCount);
            float[] cached;
            if (transformCache.TryGetValue(key, out cached))
            {
                gkz.bdec(cached, output, outputCount);
            }
            else
            {
                transformEngine.ceib(input, output, inputCount, outputCount);
                transformCache[key] = gkz.bdec(output, outputCount);
            }
        }
    }

    /// <summary>
    /// This is the delegate target while caching is on. A hit copies the stored array into output.
    /// A miss runs the engine on the key rather than on input, then stores gkz.bdec(output) under
    /// that key.
    /// </summary>
    private void TransformCached(float[] input, float[] output)
    {
        float[] key = gkz.bdec(input);
        float[] cached;
        if (transformCache.TryGetValue(key, out cached))
        {
            Array.Copy(cached, 0, output, 0, cached.Length);
        }
        else
        {
            transformEngine.ceib(key, output);
            transformCache[key] = gkz.bdec(output);
        }
    }

    /// <summary>
    /// Arrays of different length never match. Otherwise elements are compared through
    /// float.GetHashCode, so two arrays count as equal when their element hash values are equal.
    /// </summary>
    private sealed class FloatArrayComparer : IEqualityComparer<float[]>
    {
        public bool Equals(float[] x, float[] y)
        {
            if (x.Length != y.Length)
            {
                return false;
            }

            for (int index = 0; index < x.Length; index++)
            {
                if (x[index].GetHashCode() != y[index].GetHashCode())
                {
                    return false;
                }
            }

            return true;
        }

        public int GetHashCode(float[] values)
        {
            // Element hashes are folded as 31 × hash + element hash, starting from 1. For example,
            // one element with hash h gives 31 + h.
            int hash = 1;
            for (int index = 0; index < values.Length; index++)
            {
                float value = values[index];
                hash = 31*hash + value.GetHashCode();
            }

            return hash;
        }
    }
}
