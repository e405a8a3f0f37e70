/*
 * Converts 8-bit pixel data through an ICC colour transform and can memoize the result for each
 * distinct input tuple. Initialize builds the ColorTransform, empties the cache, loads two
 * profiles (falling back to embedded streams on CodecException5) and then turns caching on, which
 * installs the callback. ConvertRow and ExpandGrayscaleRegion scale each pixel's bytes to 0..1,
 * pass them through that callback and scale the output back to bytes. SetCacheEnabled swaps the
 * callback between TransformWithCache and the uncached transform.TransformDoubles. The cache
 * dictionary is shared by TransformWithCache and the pointer-based TransformCached.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Converts pixels through an ICC transform, optionally memoizing each colour tuple. Cache entries
/// are removed only when Initialize loads new profiles.
/// </summary>
internal class CachedColorTransform : PixelConverterBase
{
    /// <summary>
    /// Compares colour tuples by content, so two separate arrays holding the same values find the
    /// same cache entry.
    /// </summary>
    private sealed class DoubleArrayComparer : IEqualityComparer<double[]>
    {
        public bool Equals(double[] x, double[] y)
        {
            // Arrays of different lengths never match, so tuples with different channel counts
            // stay distinct keys.
            if (x.Length != y.Length)
            {
                return false;
            }
            for (int i = 0; i < x.Length; i++)
            {
                // double.Equals is used instead of ==, so a NaN element matches another NaN and
                // does not make every lookup miss.
                if (!x[i].Equals(y[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public int GetHashCode(double[] obj)
        {
            int num = 1;
            for (int i = 0; i < obj.Length; i++)
            {
                double num2 = obj[i];
                // Polynomial hash with multiplier 31 that wraps silently on overflow. For [0.0]
                // the result is 31*1 + 0 = 31.
                num = 31 * num + num2.GetHashCode();
            }
            return num;
        }
    }

    /// <summary>
    /// Keys and values are private copies, because the per-pixel buffers used in ConvertRow are
    /// overwritten on every call.
    /// </summary>
    private readonly Dictionary<double[], double[]> cache = new Dictionary<double[], double[]>(new DoubleArrayComparer());

    private bool cacheEnabled = true;

    private ColorTransform transform;

    private PairCallback<double[], double[]> callback;

    public bool IsCacheEnabled()
    {
        return cacheEnabled;
    }

    /// <summary>
    /// The disabled branch binds to transform, so Initialize must run first. Initialize ends by
    /// calling this with true.
    /// </summary>
    public void SetCacheEnabled(bool value)
    {
        if (value)
        {
            SetTransform(new PairCallback<double[], double[]>(TransformWithCache));
        }
        else
        {
            SetTransform(new PairCallback<double[], double[]>(transform.TransformDoubles));
        }
        // The flag is set after the callback swap. TransformCached checks this flag, not the
        // callback.
        cacheEnabled = value;
    }

    /// <summary>
    /// The converters fetch the callback on every pixel, so a switch made through SetCacheEnabled
    /// applies from the next pixel.
    /// </summary>
    protected PairCallback<double[], double[]> GetTransform()
    {
        return callback;
    }

    private void SetTransform(PairCallback<double[], double[]> value)
    {
        callback = value;
    }

    /// <summary>
    /// The order is: new transform, clear cache, first profile, second profile, then enable
    /// caching. Each profile falls back to its own embedded stream when its stream raises
    /// CodecException5.
    /// </summary>
    public void Initialize(Aspose.PSD.StreamContainer pcsIccProfile, Aspose.PSD.StreamContainer devIccProfile, bool absIntent, bool externalCMM)
    {
        transform = new ColorTransform(true, absIntent, externalCMM);
        // Cached outputs were computed with the previous profiles, so they must be dropped before
        // new profiles are loaded.
        cache.Clear();
        try
        {
            transform.LoadProfileStream(pcsIccProfile.Stream);
        }
        catch (CodecException5)
        {
            transform.LoadProfileStream(EmbeddedResourceSources.CreateStreamSource().Stream);
        }
        try
        {
            transform.LoadProfileStream(devIccProfile.Stream);
        }
        catch (CodecException5)
        {
            transform.LoadProfileStream(EmbeddedResourceSources.CreateAltStreamSource().Stream);
        }
        // Guarantees that a callback exists after initialization. Without it, callback would stay
        // null on a fresh instance and the converters would fail when they invoke it.
        SetCacheEnabled(true);
    }

    /// <summary>
    /// Walks rowCount rows. Within a row, pixels are packed tightly and each pixel byte is divided
    /// by 255 into value. Output bytes are written to destination in sequence. Row starts advance
    /// by the inherited rowStride on the source side and by destinationStride on the destination
    /// side.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int pixelCount, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
    {
        if (transform == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109578807));
        }
        int num = targetFormat.ChannelsCount;
        int num2 = sourceFormat.ChannelsCount;
        // Both buffers are allocated once and reused for every pixel. TransformWithCache clones
        // them before storing, so reuse does not corrupt the cache.
        double[] value = new double[num];
        double[] value2 = new double[num2];
        int i = sourceOffset;
        int num3 = destinationOffset;
        for (int j = 0; j < rowCount; j++)
        {
            int num4 = i;
            int num5 = num3;
            for (int k = 0; k < pixelCount; k++)
            {
                for (int l = 0; l < num; l++)
                {
                    // Maps 0..255 onto 0..1. For example, 128 becomes about 0.50196.
                    value[l] = source[num4++] / 255.0;
                }
                GetTransform().Invoke(value, value2);
                for (int m = 0; m < num2; m++)
                {
                    // The cast truncates rather than rounds, so 0.5 becomes 127.5 and then 127.
                    destination[num5++] = (byte)(value2[m] * 255.0);
                }
            }
            i += rowStride;
            num3 += destinationStride;
        }
    }

    /// <summary>
    /// Reads planar data: source[k] is plane k, and a pixel's byte index within every plane is the
    /// row base plus the column. Rows start at sourceRect.Top, and columns run from Left up to but
    /// not including Right.
    /// </summary>
    protected override void ExpandGrayscaleRegion(Aspose.PSD.Rectangle sourceRect, byte[][] source, int sourceOffset, int width, int height, int rowCount, byte[] destination, int destinationOffset, int destinationStride, int sourceStride)
    {
        if (transform == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109578791));
        }
        int num = targetFormat.ChannelsCount;
        int num2 = sourceFormat.ChannelsCount;
        double[] value = new double[num];
        double[] value2 = new double[num2];
        // For example, with sourceOffset 0, Top 2 and sourceStride 100 the first row base is 200,
        // so column 5 reads index 205 of every plane.
        int num3 = sourceOffset + (sourceRect.Top * sourceStride);
        int num4 = destinationOffset;
        for (int i = 0; i < rowCount; i++)
        {
            int num5 = num4;
            for (int j = sourceRect.Left; j < sourceRect.Right; j++)
            {
                int num6 = num3 + j;
                for (int k = 0; k < num; k++)
                {
                    value[k] = source[k][num6] / 255.0;
                }
                GetTransform().Invoke(value, value2);
                for (int l = 0; l < num2; l++)
                {
                    destination[num5++] = (byte)(value2[l] * 255.0);
                }
            }
            num3 += sourceStride;
            num4 += destinationStride;
        }
    }

    /// <summary>
    /// Pointer variant of the cache lookup. The key is stride doubles copied from pvSrc, and count
    /// doubles are produced at pvDest. When caching is off, it goes straight to the transform.
    /// </summary>
    protected unsafe void TransformCached(double* pvSrc, double* pvDest, int stride, int count)
    {
        if (!IsCacheEnabled())
        {
            transform.TransformUnsafe(pvSrc, pvDest, stride, count);
            return;
        }
        double[] key = ArrayHelper.CopyDoublesFromPointer(pvSrc, stride);
        if (cache.TryGetValue(key, out var value))
        {
            ArrayHelper.CopyDoublesToPointer(value, pvDest, count);
            return;
        }
        transform.TransformUnsafe(pvSrc, pvDest, stride, count);
        // Stores a copy of the freshly written output, so later writes through pvDest do not
        // change the cached value.
        cache[key] = ArrayHelper.CopyDoublesFromPointer(pvDest, count);
    }

    private void TransformWithCache(double[] input, double[] output)
    {
        // The key is cloned because callers reuse the input array for the next pixel.
        double[] key = ArrayHelper.CloneDoubles(input);
        if (cache.TryGetValue(key, out var value))
        {
            // Copies value.Length elements, so output must be at least as long as the cached
            // tuple.
            Array.Copy(value, 0, output, 0, value.Length);
            return;
        }
        transform.TransformDoubles(key, output);
        // The output is cloned for the same reason as the key: the caller overwrites output on the
        // next pixel.
        cache[key] = ArrayHelper.CloneDoubles(output);
    }
}
