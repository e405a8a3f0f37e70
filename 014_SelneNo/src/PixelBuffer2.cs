/*
 * Several unrelated internal types live here. PixelBuffer2 is an abstract holder for a rectangle's
 * bounds, resolution counts and its int or float sample lists. It keeps a small per-instance array
 * pool: Dispose feeds it zeroed arrays up to a combined 0x100000 elements, and RentFromPool draws
 * from it by element type and minimum length. DefaultPresets seeds a parameter bag with fixed
 * lists, Pair holds two values set at construction, and ImageFormatDescriptor decides loadability
 * from a header check. RangeScaler maps a value linearly onto 0..255, and CodecFactory picks a
 * reader from a type string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal abstract class PixelBuffer2 : IDisposable
{
    /// <summary>
    /// Arrays handed back by Dispose; pooledLength is the running total of their element counts,
    /// which ReturnToPool checks against its cap.
    /// </summary>
    private readonly List<Array> pool = new List<Array>();
    private int pooledLength;

    private int left;

    private int top;

    private int right;

    private int bottom;

    // Number of pixels after transform 
    private int numPix;

    private uint minimumNumberResolutions;

    // Number of resolutions
    private uint numResolutions;

    // Array containing the actual data (decoded pixel values)
    private IList<int> data;

    // Array containing the actual data (decoded pixel values)
    private IList<float> floatData;

    private uint resolutionsSize;

    protected PixelBuffer2()
    {
    }

    /// <summary>
    ///     Gets or sets the left coordinate.
    /// </summary>
    public int Left
    {
        get => left;
        set => left = value;
    }
    
    /// <summary>
    ///     Gets or sets the top coordinate.
    /// </summary>
    public int Top
    {
        get => top;
        set => top = value;
    }
    
    /// <summary>
    ///     Gets or sets the right coordinate.
    /// </summary>
    public int Right
    {
        get => right;
        set => right = value;
    }

    /// <summary>
    ///     Gets or sets the bottom coordinate.
    /// </summary>
    public int Bottom
    {
        get => bottom;
        set => bottom = value;
    }

    /// <summary>
    ///     Size of the data
    /// </summary>
    public uint DataSize
    {
        // Area of the rectangle, computed from the bounds on each read; for example Left 0, Right
        // 4, Top 0, Bottom 3 gives 12.
        get => (uint) ((Right - Left) * (Bottom - Top));
    }

    /// <summary>
    ///     Gets or sets number of pixels after transform
    /// </summary>
    public int NumPix
    {
        get => numPix;
        set => numPix = value;
    }

    /// <summary>
    ///     Stores the minimum number of resolutions set (to avoid small tiles for example)
    /// </summary>
    public uint MinimumNumberResolutions
    {
        get => minimumNumberResolutions;
        set => minimumNumberResolutions = value;
    }

    /// <summary>
    ///     Number of resolutions
    /// </summary>
    public uint NumResolutions
    {
        get => numResolutions;
        set => numResolutions = value;
    }

    /// <summary>
    ///     Array containing the actual data (decoded pixel values)
    /// </summary>
    public IList<int> Data
    {
        get => data;
        private set => data = value;
    }

    /// <summary>
    ///     Array containing the actual data (decoded pixel values)
    /// </summary>
    public IList<float> FloatData
    {
        get => floatData;
        private set => floatData = value;
    }

    public uint ResolutionsSize
    {
        get => resolutionsSize;
        set => resolutionsSize = value;
    }

    /// <summary>
    ///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        int[] cw;
        // An array goes back to the pool only when the list is backed by an int[]; the list is
        // then disposed if it is disposable and the reference dropped.
        if (ArrayUtils.TryCastTo(Data, out cw))
        {
            ReturnToPool(cw);
        }

        ArrayUtils.DisposeIfDisposable(Data);
        Data = null;

        float[] sh;
        if (ArrayUtils.TryCastTo(FloatData, out sh))
        {
            ReturnToPool(sh);
        }

        ArrayUtils.DisposeIfDisposable(FloatData);
        FloatData = null;

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Accepts the array only if the pool's total element count, this array included, stays at or
    /// below 0x100000 (1,048,576). With pooledLength 1,000,000 and a 50,000-element array the sum
    /// is 1,050,000, so it is refused, left untouched and false is returned. Accepted arrays are
    /// zeroed first so a later renter sees no old pixel values.
    /// </summary>
    private bool ReturnToPool(Array array)
    {
        var sizeInBytes = pooledLength + array.Length;
        if (sizeInBytes <= 0x100000)
        {
            Array.Clear(array, 0, array.Length);

            pool.Add(array);

            pooledLength = sizeInBytes;
        }

        var result = sizeInBytes <= 0x100000;

        return result;
    }

    /// <summary>
    /// T must be IList&lt;int&gt; or IList&lt;float&gt;, otherwise ArgumentException. The first
    /// pooled array of the matching element type whose length is at least minLength is removed and
    /// wrapped as a list. When none fits, every array of that type is dropped from the pool and
    /// null is returned, so the caller has to allocate its own.
    /// </summary>
    private T RentFromPool<T>(long minLength) where T : class
    {
        Type requestedType;

        if (typeof(T) == typeof(IList<int>))
        {
            requestedType = typeof(int[]);
        }
        else if (typeof(T) == typeof(IList<float>))
        {
            requestedType = typeof(float[]);
        }
        else
        {
            throw new ArgumentException($"{StringDecoder.DecodeString(312996693)}{typeof(T)}");
        }

        var result = pool.Find(arr =>
            arr.GetType() == requestedType &&
            arr.Length >= minLength);
        if (result != null)
        {
            pool.Remove(result);
        }
        else
        {
            pool.RemoveAll(arr => arr.GetType() == requestedType);
        }

        if (result != null)
        {
            switch (result)
            {
                case int[] ba:
                {
                    return ArrayUtils.AsList(ba) as T;
                }
                case float[] fa:
                {
                    return ArrayUtils.AsList(fa) as T;
                }
            }
        }

        return default;
    }
}

[Tag]
internal sealed class DefaultPresets : ParameterBag
{
    public DefaultPresets()
    {
        // Hands the base class a three-element list of ones through ayrw and a two-element list of
        // zeros through ayry.
        ayrw(new List<double> { 1.0, 1.0, 1.0 });
        ayry(new List<double> { 0.0, 0.0 });
    }
}

internal sealed class Pair<T0, T1>
{
    private T0 first;
    private T1 second;

    /// <summary>
    /// Both values are set only here; the setters are private and the accessors are methods, not
    /// properties.
    /// </summary>
    public Pair(T0 item0, T1 item1)
    {
        SetFirst(item0);
        SetSecond(item1);
    }

    public T0 First()
    {
        return first;
    }

    private void SetFirst(T0 value)
    {
        first = value;
    }

    public T1 Second()
    {
        return second;
    }

    private void SetSecond(T1 value)
    {
        second = value;
    }
}

internal abstract class ImageFormatDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    /// <summary>
    /// loadOptions plays no part; the answer comes solely from the subclass's header check on the
    /// wrapped stream.
    /// </summary>
    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        return IsValidHeader(stream.Stream);
    }

    public IImageLoader CreateInstance()
    {
        return ImageLoadersRegistry.cwje(SupportedFormat);
    }

    /// <summary>
    /// Makes one Read call for 12 bytes; since Stream.Read may return fewer bytes than asked, a
    /// short read yields false and a null header, and the stream position moves by whatever was
    /// read.
    /// </summary>
    protected static bool ReadHeaderBytes(Stream stream, out byte[] header)
    {
        const int headerLength = 12;
        var data = new byte[headerLength];
        var read = stream.Read(data, 0, headerLength) == headerLength;
        header = read ? data : null;

        return read;
    }

    public abstract FileFormat SupportedFormat
    {
        get;
    }

    public abstract bool IsValidHeader(Stream stream);

    public abstract bool IsValidHeader(byte[] stream);
}

internal sealed class RangeScaler : ClampedValueBase
{
    private readonly int lowIndex;
    private readonly int highIndex;
    private readonly double upperBound;
    private readonly double center;
    private readonly double segmentCount;
    private readonly double span;

    /// <summary>
    /// The argument named center is stored as upperBound and range as segmentCount; either one at
    /// or below its limit (0.001 and 0) throws. Then center becomes upperBound − 0.5 and span
    /// becomes segmentCount − 1. For example, arguments 128 and 11 give center 127.5, span 10, low
    /// index (int)122.5 = 122 and high index (int)132.5 = 132.
    /// </summary>
    public RangeScaler(double center, double range)
    {
        upperBound = center;
        segmentCount = range;
        if (GetSegmentCount() <= 0.001 || GetUpperBound() <= 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312515547));
        }

        this.center = GetUpperBound() - 0.5;
        span = GetSegmentCount() - 1;
        var val = span / 2;
        lowIndex = (int)(this.center - val);
        highIndex = (int)(this.center + val);
    }

    public override double this[double item]
    {
        get
        {
            var centre = GetCenter();
            // A segment count of exactly 1 gives span 0, so the linear formula would divide by
            // zero; a hard step to 0 below the center and 255 otherwise is used instead.
            if (GetSegmentCount() == 1)
            {
                return item < centre ? GetMinOutput() : GetMaxOutput();
            }

            var outputOffset = GetMinOutput();
            var outputRange = GetMaxOutput();
            // Linear map where center lands on 127.5 and one span covers the full 0..255 output.
            // With center 127.5 and span 10, item 132.5 gives (0.5 + 0.5) × 255 = 255 and item
            // 122.5 gives 0. The result goes through the base Clamp with bounds 0 and 255, which
            // works only because the offset is 0.
            var result = ((item - centre) / GetSpan() + 0.5) * outputRange + outputOffset;
            result = Clamp(result, outputOffset, outputRange);

            return result;
        }
    }

    protected int GetLowIndex()
    {
        return lowIndex;
    }

    protected int GetHighIndex()
    {
        return highIndex;
    }

    protected double GetUpperBound()
    {
        return upperBound;
    }

    protected double GetCenter()
    {
        return center;
    }

    protected double GetSegmentCount()
    {
        return segmentCount;
    }

    protected double GetSpan()
    {
        return span;
    }

    protected int GetMinOutput()
    {
        return 0;
    }

    protected int GetMaxOutput()
    {
        return 255;
    }
}

internal static class CodecFactory
{
    /// <summary>
    /// Null or empty input throws ArgumentException. Otherwise the string is compared in order,
    /// with case-sensitive ordinal equality, against a fixed series of decoded names; the first
    /// match returns a new reader instance on every call. An unmatched name throws
    /// NotSupportedException with the name formatted into the message.
    /// </summary>
    public static ByteReaderBase CreateCodec(string imageDataType)
    {
        if (string.IsNullOrEmpty(imageDataType)) throw new ArgumentException(StringDecoder.DecodeString(312669523));

        if (imageDataType == StringDecoder.DecodeString(312944532))
            return new OnceOnlyBytesSource();
        if (imageDataType == StringDecoder.DecodeString(312944460))
            return new ImageDataExtractor();
        if (imageDataType == StringDecoder.DecodeString(312944482))
            return new BitmapPngExporter();
        if (imageDataType == StringDecoder.DecodeString(312944498))
            return new RunLengthDecoder();
        if (imageDataType == StringDecoder.DecodeString(312944544))
            return new DelimitedDataReader();
        if (imageDataType == StringDecoder.DecodeString(312944412))
            return new fdm();
        if (imageDataType == StringDecoder.DecodeString(312944473))
            return new FaxOptions();

        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312944426), imageDataType));
    }
}
