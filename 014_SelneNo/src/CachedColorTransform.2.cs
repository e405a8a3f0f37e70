/*
 * Converts pixels through a color-management transform built from a source and a target profile,
 * and memoizes each per-pixel result in a dictionary keyed by the input channel values.
 * LoadProfiles builds a new transform, clears the cache and turns caching on, which points the
 * delegate at TransformCached. SetCacheEnabled(false) points the delegate straight at the
 * transform instead. ConvertBytes reads interleaved bytes and ConvertBytesRegion reads one plane
 * per channel; both scale each byte to 0..1, call the current delegate and scale the result back
 * to bytes. Both conversions throw while no transform exists, so LoadProfiles has to run first.
 */
using System;
using System.Collections.Generic;

internal partial class CachedColorTransform : PixelConverter
{
    public CachedColorTransform()
    {
        // The comparer matches keys by content. Each lookup builds a fresh key array, so comparing
        // by reference would never find an earlier entry. 1000 is only the starting capacity.
        cache = new Dictionary<float[], float[]>(1000, new FloatArrayComparer());
        // Only the flag is set here, not the delegate; LoadProfiles assigns the delegate through
        // SetCacheEnabled(true).
        cacheEnabled = true;
    }

    public bool IsCacheEnabled()
    {
        return cacheEnabled;
    }

    public void SetCacheEnabled(bool enabled)
    {
        if (enabled)
        {
            SetTransform(new ColorTransformDelegate<float[], float[]>(TransformCached));
        }
        else
        {
            // This binds to the transform instance that exists at this moment. LoadProfiles later
            // replaces that transform and rebinds the delegate, so the two stay in step.
            SetTransform(new ColorTransformDelegate<float[], float[]>(transform.Transform));
        }

        cacheEnabled = enabled;
    }

    protected ColorTransformDelegate<float[], float[]> GetTransform()
    {
        return transformDelegate;
    }

    private void SetTransform(ColorTransformDelegate<float[], float[]> value)
    {
        transformDelegate = value;
    }

    public void LoadProfiles(SelneNo.StreamContainer sourceProfile, SelneNo.StreamContainer targetProfile, bool firstFlag, bool secondFlag)
    {
        // A new transform means the old cached outputs no longer apply, so the cache is emptied
        // before any profile loads.
        transform = new CmsTransform(true, firstFlag, secondFlag);
        cache.Clear();
        try
        {
            // The source profile is loaded before the target; in these calls only the order tells
            // the two apart.
            transform.LoadProfile(sourceProfile.Stream);
        }
        catch (ProfileLoadException)
        {
            // Only ProfileLoadException falls back to the default profile; any other exception
            // propagates and leaves the transform half loaded.
            transform.LoadProfile(DefaultProfiles.GetDefaultSourceProfile().Stream);
        }

        try
        {
            transform.LoadProfile(targetProfile.Stream);
        }
        catch (ProfileLoadException)
        {
            transform.LoadProfile(DefaultProfiles.GetDefaultTargetProfile().Stream);
        }

        // Caching is switched back on even if a caller had disabled it, and the delegate is
        // rebound to the new transform.
        SetCacheEnabled(true);
    }

    protected override void ConvertBytes(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        if (transform == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1233007070));
        }

        int inputChannels = SourceFormat.ChannelsCount;
        int outputChannels = TargetFormat.ChannelsCount;
        // Both buffers are reused for every pixel, which is why the cached path stores copies and
        // never the arrays themselves.
        float[] input = new float[inputChannels];
        float[] output = new float[outputChannels];
        int sourceRow = sourceOffset;
        int targetRow = destinationOffset;
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceRow;
            int targetIndex = targetRow;
            for (int pixel = 0; pixel < width; pixel++)
            {
                for (int channel = 0; channel < inputChannels; channel++)
                {
                    // Maps 0..255 to 0..1; for example 128 becomes about 0.502.
                    input[channel] = source[sourceIndex++] / 255f;
                }

                GetTransform().Invoke(input, output);
                for (int channel = 0; channel < outputChannels; channel++)
                {
                    // The cast truncates without clamping: an output of 0.5 gives 127.5, which is
                    // written as 127.
                    destination[targetIndex++] = (byte)(output[channel] * 255f);
                }
            }

            sourceRow += SourceStride;
            targetRow += destinationStride;
        }
    }

    protected override void ConvertBytesRegion(SelneNo.Rectangle rectangle, byte[][] planes, int planeOffset, int left, int rowEnd, int height, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
    {
        if (transform == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1233007054));
        }

        int inputChannels = SourceFormat.ChannelsCount;
        int outputChannels = TargetFormat.ChannelsCount;
        float[] input = new float[inputChannels];
        float[] output = new float[outputChannels];
        // Rows start at the rectangle's top edge. For example, planeOffset 0, Top 2 and
        // planeStride 100 put the first row at 200, and x is then added for each pixel.
        int sourceRow = planeOffset + rectangle.Top * planeStride;
        int targetRow = destinationOffset;
        for (int row = 0; row < height; row++)
        {
            int targetIndex = targetRow;
            for (int x = rectangle.Left; x < rectangle.Right; x++)
            {
                int sourceIndex = sourceRow + x;
                for (int channel = 0; channel < inputChannels; channel++)
                {
                    // Each input channel comes from its own plane at the same index; the output is
                    // written interleaved.
                    input[channel] = planes[channel][sourceIndex] / 255f;
                }

                GetTransform().Invoke(input, output);
                for (int channel = 0; channel < outputChannels; channel++)
                {
                    destination[targetIndex++] = (byte)(output[channel] * 255f);
                }
            }

            sourceRow += planeStride;
            targetRow += destinationStride;
        }
    }

    /// <summary>
    /// This pointer variant checks the flag, whereas the managed paths rely on whichever delegate
    /// is bound.
    /// </summary>
    protected unsafe void TransformUnsafe(float* input, float* output, int inputCount, int outputCount)
    {
        if (!IsCacheEnabled())
        {
            transform.Transform(input, output, inputCount, outputCount);
            return;
        }

        // The key is copied because it stays in the dictionary while the caller's input memory is
        // reused.
        float[] key = FloatArrayHelper.Copy(input, inputCount);
        float[] cached;
        if (cache.TryGetValue(key, out cached))
        {
            FloatArrayHelper.Copy(cached, output, outputCount);
            return;
        }

        transform.Transform(input, output, inputCount, outputCount);
        // A copy of the output is stored so later writes to the output buffer cannot change the
        // cached entry.
        cache[key] = FloatArrayHelper.Copy(output, outputCount);
    }

    private void TransformCached(float[] input, float[] output)
    {
        float[] key = FloatArrayHelper.Copy(input);
        float[] cached;
        if (cache.TryGetValue(key, out cached))
        {
            // All of the stored entry is copied into output.
            Array.Copy(cached, 0, output, 0, cached.Length);
            return;
        }

        transform.Transform(key, output);
        // On a miss the transform reads from the key copy, which holds the same values as input.
        // The output is then copied into the cache because the caller reuses the output array for
        // the next pixel.
        cache[key] = FloatArrayHelper.Copy(output);
    }

    /// <summary>
    /// Elements are compared through float.GetHashCode rather than ==. Equal keys therefore always
    /// produce equal hashes. The hash is order-sensitive: [a, b] gives 31 * (31 + hash(a)) +
    /// hash(b). Both arrays must be non-null.
    /// </summary>
    private sealed class FloatArrayComparer : IEqualityComparer<float[]>
    {
        public bool Equals(float[] x, float[] y)
        {
            if (x.Length != y.Length)
            {
                return false;
            }

            for (int i = 0; i < x.Length; i++)
            {
                if (x[i].GetHashCode() != y[i].GetHashCode())
                {
                    return false;
                }
            }

            return true;
        }

        public int GetHashCode(float[] values)
        {
            int hash = 1;
            for (int i = 0; i < values.Length; i++)
            {
                hash = 31 * hash + values[i].GetHashCode();
            }

            return hash;
        }
    }
}
