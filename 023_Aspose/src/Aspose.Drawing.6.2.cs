/// <summary>
/// Holds several unrelated helpers of an imaging library. A TIFF directory check rejects Jpeg or
/// Ojpeg compression unless there are three equal sample bit depths between 2 and 8. Byte helpers
/// XOR integers into buffers, low byte first. A threshold filter builds a luminance histogram in a
/// prepass, and a set of LINQ-style collection helpers mostly build eager lists, one of them
/// running work on the thread pool. A writer keeps each encoded frame in memory and writes them all
/// when writing finishes; the types share no state and work only through their base classes or
/// arguments.
/// </summary>
internal sealed class JpegSampleValidator : DirectoryValidator, IFlagFilter {
    public JpegSampleValidator(TiffDirectory directory) : base(directory) {
    }
    /// <summary>
    /// For Jpeg or Ojpeg compression, bitsPerSample must have exactly three entries, all equal and
    /// within 2..8: {8,8,8} passes, while {8,8,16} or {1,1,1} fails. On failure, silent mode
    /// returns false; otherwise a ResultException carrying PhotometricSppMismatch is thrown.
    /// </summary>
    public override bool Filter(bool silent) {
        if (this.compression == TiffCompression.Jpeg || this.compression == TiffCompression.Ojpeg) {
            if (bitsPerSample.Length != 3 || bitsPerSample[0] != bitsPerSample[1] || bitsPerSample[0] != bitsPerSample[2] || bitsPerSample[0] < 2 || bitsPerSample[0] > 8) {
                if (silent) {
                    return false;
                }
                throw new ResultException(string.Format(ResourceStrings.GetString(-1405833297), DirectoryValidator.d(bitsPerSample), this.v, this.compression), TiffStatus.PhotometricSppMismatch);
            }
        }
        // Reached only when the JPEG rule holds or does not apply, so the base checks still run
        // after it.
        return base.Filter(silent);
    }
}

/// <summary>
/// Adds no behavior of its own; the editor, width and height go straight to WrappedDecoder.
/// </summary>
internal sealed class SizedBlockBuffer : WrappedDecoder {
    public SizedBlockBuffer(PixelEditor editor, int width, int height) : base(editor, width, height) {
    }
}

/// <summary>
/// XORs the bytes of an integer into a buffer starting at offset, lowest byte first, so the value
/// is applied in little-endian order.
/// </summary>
internal static class ByteXor {
    /// <summary>
    /// Touches buffer[offset] through buffer[offset+3]; for value 0x11223344 the bytes 0x44, 0x33,
    /// 0x22 and 0x11 are XORed in that order. Four bytes of room are needed, or the array index
    /// throws.
    /// </summary>
    public static void XorInt32(byte[] buffer, int offset, int value) {
        for (int index = 0; index < 4; index++) {
            buffer[offset++] ^= (byte)(value >> index * 8);
        }
    }

    /// <summary>
    /// Like XorInt32 but stops at the end of the buffer, so a value near the end is applied only
    /// partly: with two bytes left, only the low two bytes of value are XORed.
    /// </summary>
    public static void XorInt32Bounded(byte[] buffer, int offset, int value) {
        for (int index = 0; index < 4; index++) {
            if (offset >= buffer.Length) {
                return;
            }
            buffer[offset++] ^= (byte)(value >> index * 8);
        }
    }

    /// <summary>
    /// Eight-byte form of XorInt32, low byte first, touching offset through offset+7.
    /// </summary>
    public static void XorInt64(byte[] buffer, int offset, long value) {
        for (int index = 0; index < 8; index++) {
            buffer[offset++] ^= (byte)(value >> index * 8);
        }
    }
}

/// <summary>
/// Thresholds an image at a level chosen from its own pixels, which is why a prepass over every
/// chunk is required before processing.
/// </summary>
internal sealed class LuminanceThresholdFilter : ImageFilter2 {
    public LuminanceThresholdFilter(ImageSource2 source, ImageRegion region) : base(source, region, 0) {
    }
    protected override bool RequiresPrepass {
        get {
            return true;
        }
    }
    /// <summary>
    /// The threshold is computed from all chunks first and handed to d, and only then does the base
    /// prepass run.
    /// </summary>
    protected override void PrepareThreshold(ProcessDelegate<System.Collections.Generic.IEnumerable<IChunk>> chunks) {
        this.d(LuminanceThresholdFilter.ComputeThreshold(chunks));
        base.PrepareThreshold(chunks);
    }
    /// <summary>
    /// Builds a 256-bin luminance histogram over every pixel of every chunk and passes it, with the
    /// pixel total, to jbs, whose byte result is returned.
    /// </summary>
    private static byte ComputeThreshold(ProcessDelegate<System.Collections.Generic.IEnumerable<IChunk>> chunks) {
        int total;
        int[] histogram = new int[256];
        total = 0;
        foreach (IChunk chunk in chunks.Invoke()) {
            foreach (int pixel in chunk.d()) {
                // Weights 0.2126, 0.7152 and 0.0722 apply to bits 16-23, 8-15 and 0-7; bits above
                // 23 are masked away. They sum to 1, keeping the value inside the histogram, e.g.
                // 0xFF0000 gives (int)54.213 = 54.
                int luminance = (int)(0.2126 * (pixel >> 16 & 255) + 0.7152 * (pixel >> 8 & 255) + 0.0722 * (pixel & 255));
                histogram[luminance]++;
            }
            // Adds the chunk's pixel count, matching the number of histogram increments just made.
            total += chunk.d().Length;
        }
        return ArrayHelper2.jbs(histogram, total);
    }
}

/// <summary>
/// LINQ-style helpers built on this library's own delegate types; most run eagerly and return a
/// filled List or array, so later changes to the source are not reflected.
/// </summary>
internal sealed class Enumerables {
    public Enumerables() {
    }
    /// <summary>
    /// A null source counts as zero instead of throwing; the enumerator is walked to the end, so
    /// each call costs a full pass.
    /// </summary>
    public static int Count(System.Collections.IEnumerable source) {
        int count = 0;
        if (source == null) {
            return count;
        }
        System.Collections.IEnumerator enumerator = source.GetEnumerator();
        while (enumerator.MoveNext()) {
            count++;
        }
        return count;
    }
    /// <summary>
    /// Lists are indexed directly, other sources are read only up to their first item. An empty
    /// source yields default(TSource), so that result cannot be told apart from a stored default
    /// value.
    /// </summary>
    public static TSource FirstOrDefault<TSource>(System.Collections.Generic.IEnumerable<TSource> source) {
        if (source == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830204));
        }
        System.Collections.Generic.IList<TSource> list = source as System.Collections.Generic.IList<TSource>;
        if (list != null) {
            if (list.Count > 0) {
                return list[0];
            }
        } else {
            using (System.Collections.Generic.IEnumerator<TSource> enumerator = source.GetEnumerator()) {
                if (enumerator.MoveNext()) {
                    return enumerator.Current;
                }
            }
        }
        return default(TSource);
    }
    public static T[] WhereToArray<T>(System.Collections.Generic.IEnumerable<T> source, ItemPredicate<T> predicate) {
        System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
        foreach (T item in source) {
            if (predicate.Invoke(item)) {
                result.Add(item);
            }
        }
        return Enumerables.ToArray<T>(result);
    }
    /// <summary>
    /// Order-preserving union: items of first, then new items of second, with duplicates dropped by
    /// IndexOf under default equality, so cost grows quadratically; {1,2,2} and {2,3} give {1,2,3}.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<T> UniqueItems<T>(System.Collections.Generic.IEnumerable<T> first, System.Collections.Generic.IEnumerable<T> second) {
        System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
        foreach (T item in first) {
            if (result.IndexOf(item) == -1) {
                result.Add(item);
            }
        }
        foreach (T item in second) {
            if (result.IndexOf(item) == -1) {
                result.Add(item);
            }
        }
        return result;
    }
    /// <summary>
    /// Stops at the first match, so later items are never enumerated.
    /// </summary>
    public static bool Any<T>(System.Collections.Generic.IEnumerable<T> source, ItemPredicate<T> predicate) {
        foreach (T item in source) {
            if (predicate.Invoke(item)) {
                return true;
            }
        }
        return false;
    }
    public static System.Collections.Generic.List<T> ToList<T>(System.Collections.Generic.IEnumerable<T> source) {
        System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
        foreach (T item in source) {
            result.Add(item);
        }
        return result;
    }
    /// <summary>
    /// Enumerates the source twice, once in Count to size the array and again to fill it, so the
    /// source must yield the same items both times.
    /// </summary>
    public static T[] ToArray<T>(System.Collections.Generic.IEnumerable<T> source) {
        T[] result = new T[Enumerables.Count(source)];
        int index = 0;
        foreach (T item in source) {
            result[index++] = item;
        }
        return result;
    }

    /// <summary>
    /// Queues one thread-pool work item per index, each with its own ManualResetEvent, then waits
    /// on every event before returning, so all bodies have ended when the call returns. An empty or
    /// reversed range queues nothing.
    /// </summary>
    public static void ParallelFor(int fromInclusive, int toExclusive, Callback2<int> body) {
        if (body == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830197));
        }
        System.Collections.Generic.List<System.Threading.ManualResetEvent> events = new System.Collections.Generic.List<System.Threading.ManualResetEvent>();
        System.Exception failure = null;
        for (int index = fromInclusive; index < toExclusive; index++) {
            System.Threading.ManualResetEvent completed = new System.Threading.ManualResetEvent(false);
            System.Threading.ThreadPool.QueueUserWorkItem(state => {
                try {
                    body.Invoke((int)state);
                } catch (System.Exception ex) {
                    // Only the first exception is kept, since the swap succeeds only while failure
                    // is still null; later ones are dropped.
                    System.Threading.Interlocked.CompareExchange(ref failure, ex, null);
                } finally {
                    // Set in finally so the wait below cannot hang on a body that threw.
                    completed.Set();
                }
            }, index);
            events.Add(completed);
        }
        foreach (System.Threading.ManualResetEvent completed in events) {
            completed.WaitOne();
            completed.Close();
        }
        if (failure != null) {
            // Rethrown on the calling thread once all work has ended; throwing the stored object
            // this way resets its stack trace.
            throw failure;
        }
    }
    /// <summary>
    /// A null action skips every item, but the source is still fully enumerated.
    /// </summary>
    public static void ForEachItem<T>(System.Collections.Generic.IEnumerable<T> source, Callback2<T> action) {
        foreach (T item in source) {
            if (action != null) {
                action.Invoke(item);
            }
        }
    }
    public static System.Collections.Generic.IEnumerable<TResult> Select<TResult, TInit>(System.Collections.Generic.IEnumerable<TInit> source, Projection<TResult, TInit> selector) {
        System.Collections.Generic.List<TResult> result = new System.Collections.Generic.List<TResult>();
        foreach (TInit item in source) {
            result.Add(selector.Invoke(item));
        }
        return result;
    }
    public static int SumInt32<T>(System.Collections.Generic.IEnumerable<T> source, Converter3<int, T> selector) {
        if (source == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830178));
        }
        if (selector == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830171));
        }
        int sum = 0;
        foreach (T item in source) {
            // checked makes an int overflow throw OverflowException instead of wrapping; SumInt64
            // does the same for long, while SumDouble does no such check.
            sum = checked(sum + selector.Invoke(item));
        }
        return sum;
    }
    public static long SumInt64<T>(System.Collections.Generic.IEnumerable<T> source, Converter3<long, T> selector) {
        if (source == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830168));
        }
        if (selector == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830145));
        }
        long sum = 0L;
        foreach (T item in source) {
            sum = checked(sum + selector.Invoke(item));
        }
        return sum;
    }
    public static double SumDouble<T>(System.Collections.Generic.IEnumerable<T> source, Converter3<double, T> selector) {
        if (source == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830398));
        }
        if (selector == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830391));
        }
        double sum = 0.0;
        foreach (T item in source) {
            sum += selector.Invoke(item);
        }
        return sum;
    }
    /// <summary>
    /// Returns the source itself when it already has the element type, so no copy is made;
    /// otherwise each item is cast into a new list and a mismatched item throws
    /// InvalidCastException.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<TResult> CastItems<TResult>(System.Collections.IEnumerable source) {
        if (source == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830372));
        }
        System.Collections.Generic.IEnumerable<TResult> typed = source as System.Collections.Generic.IEnumerable<TResult>;
        if (typed != null) {
            return typed;
        }
        System.Collections.Generic.List<TResult> result = new System.Collections.Generic.List<TResult>();
        foreach (object item in source) {
            result.Add((TResult)item);
        }
        return result;
    }

    public static System.Collections.Generic.IEnumerable<TResult> SelectMany<TSource, TResult>(System.Collections.Generic.IEnumerable<TSource> source, Converter2<TSource, System.Collections.Generic.IEnumerable<TResult>> selector) {
        if (source == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830365));
        }
        if (selector == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405830346));
        }
        // Flattens through SelectManyCore, ignoring the index and keeping each inner element
        // unchanged as the result.
        return Enumerables.SelectManyCore<TSource, TResult, TResult>(source, (item, index) => selector.Invoke(item), (item, element) => element);
    }
    /// <summary>
    /// A count of zero or less keeps every item.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<T> SkipCount<T>(System.Collections.Generic.IEnumerable<T> source, int count) {
        int index = 0;
        System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
        foreach (T item in source) {
            if (index >= count) {
                result.Add(item);
            }
            index++;
        }
        return result;
    }
    /// <summary>
    /// Parameter order is take before skip. Items are kept from position skip on until take items
    /// are collected: take 2, skip 1 over {a,b,c,d} gives {b,c}. take 0 returns empty at once, and
    /// a negative take never equals the count, so every item from skip on is kept.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<T> SkipThenTake<T>(System.Collections.Generic.IEnumerable<T> source, int take, int skip) {
        int index = 0;
        System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
        if (take == 0) {
            return result;
        }
        foreach (T item in source) {
            if (index >= skip) {
                result.Add(item);
            }
            if (result.Count == take) {
                break;
            }
            index++;
        }
        return result;
    }
    public static System.Collections.Generic.IEnumerable<T> TakeCount<T>(System.Collections.Generic.IEnumerable<T> source, int count) {
        return Enumerables.SkipThenTake<T>(source, count, 0);
    }
    /// <summary>
    /// Yields count consecutive values from start, e.g. Range(3,3) is {3,4,5}; a count of 0 or a
    /// negative start throws ArgumentException.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<int> Range(int start, int count) {
        int[] result = new int[count];
        if (count < 1) {
            throw new System.ArgumentException(ResourceStrings.GetString(-1405837120));
        }
        if (start < 0) {
            throw new System.ArgumentException(ResourceStrings.GetString(-1405837076));
        }
        for (int index = 0; index < count; index++) {
            result[index] = start + index;
        }
        return result;
    }
    /// <summary>
    /// Same checks as Range, but values advance by step: RangeWithStep(2,3,5) is {2,7,12}. A
    /// negative step is accepted and can produce negative values.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<int> RangeWithStep(int start, int count, int step) {
        int[] result = new int[count];
        if (count < 1) {
            throw new System.ArgumentException(ResourceStrings.GetString(-1405837120));
        }
        if (start < 0) {
            throw new System.ArgumentException(ResourceStrings.GetString(-1405837076));
        }
        for (int index = 0; index < count; index++) {
            result[index] = start + index * step;
        }
        return result;
    }
    /// <summary>
    /// Dictionary keys serve as a set under the given comparer, so a null item throws. The result
    /// follows whatever order Dictionary.Keys enumerates in.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<TSource> Distinct<TSource>(System.Collections.Generic.IEnumerable<TSource> source, System.Collections.Generic.IEqualityComparer<TSource> comparer) {
        System.Collections.Generic.Dictionary<TSource, string> seen = new System.Collections.Generic.Dictionary<TSource, string>(comparer);
        foreach (TSource item in source) {
            if (!seen.ContainsKey(item)) {
                seen.Add(item, string.Empty);
            }
        }
        TSource[] result = new TSource[seen.Keys.Count];
        seen.Keys.CopyTo(result, 0);
        return result;
    }
    /// <summary>
    /// Hands each outer item, with its zero-based position, to the collection selector and combines
    /// it with each inner element, keeping outer then inner order.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<TResult> SelectManyCore<TSource, TCollection, TResult>(System.Collections.Generic.IEnumerable<TSource> source, Combiner<TSource, int, System.Collections.Generic.IEnumerable<TCollection>> collectionSelector, Combiner<TSource, TCollection, TResult> resultSelector) {
        int index = 0;
        System.Collections.Generic.List<TResult> result = new System.Collections.Generic.List<TResult>();
        foreach (TSource item in source) {
            foreach (TCollection element in collectionSelector.Invoke(item, index++)) {
                result.Add(resultSelector.Invoke(item, element));
            }
        }
        return result;
    }
}

internal sealed class NoOpProcessor {
    public NoOpProcessor() {
    }
}

/// <summary>
/// Keeps each encoded frame in memory under an ImageEntry and writes them all to the stream saved
/// by BeginWrite when FinishWrite runs, so BeginWrite has to be called first.
/// </summary>
internal sealed class TileBufferWriter : CodecBase {
    private System.IO.Stream outputStream;
    /// <summary>
    /// Adding an entry that compares equal to an existing key makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<ImageEntry, System.IO.MemoryStream> tiles = new System.Collections.Generic.Dictionary<ImageEntry, System.IO.MemoryStream>();
    public TileBufferWriter() {
    }
    protected override string FormatName {
        get {
            return ResourceStrings.GetString(-1405867826);
        }
    }
    protected override bool SupportsDirectWrite(BindingSource source, DirectoryBase options) {
        return false;
    }
    protected override bool RequiresBuffering() {
        return false;
    }
    /// <summary>
    /// Encodes the source with the request options, then records width, height, palette size and
    /// bit depth for it. Palette size is 2^bitDepth up to 8 bits, so 4 bits gives 16 and 24 bits
    /// gives 0.
    /// </summary>
    protected override void StoreTile(ImageWriterInfo.FrameCursor cursor, ImageSource2 source, System.IO.Stream stream, DirectoryBase options, ImageRegion region) {
        ConcretePluginRequest request = options as ConcretePluginRequest;
        System.IO.MemoryStream encoded = ImageConverter.d((BindingSource)source, request);
        int bitDepth = request.jfy();
        int paletteSize = bitDepth <= 8 ? (int)System.Math.Pow(2.0, bitDepth) : 0;
        ImageEntry entry = new ImageEntry(((BindingSource)source).Width, source.Height, paletteSize, bitDepth);
        entry.c((int)encoded.Length);
        this.tiles.Add(entry, encoded);
    }
    protected override void BeginWrite(BindingSource source, System.IO.Stream stream, DirectoryBase options, ImageWriterInfo.FrameCursor cursor, ImageRegion region, bool append) {
        this.outputStream = stream;
    }
    /// <summary>
    /// Writes all stored frames whatever the success flag says, using the stream saved in
    /// BeginWrite.
    /// </summary>
    protected override void FinishWrite(bool success, ImageWriterInfo.FrameCursor cursor) {
        ItemGroup.WriteAll(this.outputStream, this.tiles);
    }
}
