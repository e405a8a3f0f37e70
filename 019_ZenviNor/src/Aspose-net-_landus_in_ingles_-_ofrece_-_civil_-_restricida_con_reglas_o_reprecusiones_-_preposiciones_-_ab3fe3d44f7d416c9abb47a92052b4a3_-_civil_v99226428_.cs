/*
 * Gathers several small internal helpers that do not call one another: an Adler-32 checksum over
 * bytes pulled through a reader, a buffer of T split into fixed-size pages, a base that tracks
 * clear and end codes and a growing code width, and a set of small mappers and constant providers.
 * The paged buffer is the part with shared state: single-item reads and writes lock the page they
 * touch, and bulk copies walk matching slices of source and target while holding the locks of both
 * backing objects. Checksum calls keep no state between calls. The codec base keeps its width and
 * mask in fields that subclasses change through its protected methods.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Computes the Adler-32 running checksum: the low half is 1 plus the sum of the bytes, the high
/// half is the sum of the low value after each byte, both taken modulo 65521.
/// </summary>
internal sealed class Adler322
{
    private static int modulus = 65521;
    /// <summary>
    /// 5552 is the largest byte count after which both sums, starting below the modulus, still fit
    /// in 32 bits, so reducing once per chunk is enough.
    /// </summary>
    private static int blockLimit = 5552;

    /// <summary>
    /// Wraps the array in a ByteBuffer10 that is disposed when the call ends and forwards to
    /// UpdateFromReader; pass 1 as adler to start a fresh checksum.
    /// </summary>
    internal static long Update(long adler, byte[] data, int offset, int length)
    {
        long result;
        using (ByteBuffer10 reader = new ByteBuffer10(data))
        {
            var checksum = UpdateFromReader(adler, reader, offset, length);
            result = checksum;
        }

        return result;
    }

    internal static long UpdateFromReader(long adler, ByteBuffer10 reader, int offset, int length)
    {
        // A missing reader yields 1, the value of an empty checksum, whatever adler was passed in.
        if (reader == null)
            return 1;

        // Example: adler 1 and the single byte 97 give low 98 and high 98, so the result is (98 <<
        // 16) | 98.
        var low = adler & 65535;
        var high = (adler >> 16) & 65535;
        const int blockStart = 0;
        byte[] block = new byte[16];
        while (length > 0)
        {
            var chunk = length < blockLimit ? length : blockLimit;
            length -= chunk;
            while (chunk >= 16)
            {
                // Each unrolled pass reads 16 bytes into block and folds them in one at a time;
                // offset moves on by the requested 16.
                reader.Read(block, offset, 16);
                offset += 16;
                low += block[blockStart + 0] & 255;
                high += low;
                low += block[blockStart + 1] & 255;
                high += low;
                low += block[blockStart + 2] & 255;
                high += low;
                low += block[blockStart + 3] & 255;
                high += low;
                low += block[blockStart + 4] & 255;
                high += low;
                low += block[blockStart + 5] & 255;
                high += low;
                low += block[blockStart + 6] & 255;
                high += low;
                low += block[blockStart + 7] & 255;
                high += low;
                low += block[blockStart + 8] & 255;
                high += low;
                low += block[blockStart + 9] & 255;
                high += low;
                low += block[blockStart + 10] & 255;
                high += low;
                low += block[blockStart + 11] & 255;
                high += low;
                low += block[blockStart + 12] & 255;
                high += low;
                low += block[blockStart + 13] & 255;
                high += low;
                low += block[blockStart + 14] & 255;
                high += low;
                low += block[blockStart + 15] & 255;
                high += low;
                chunk -= 16;
            }

            // Leftover bytes under 16 are summed in a plain loop; a 37-byte chunk runs two
            // unrolled passes and then 5 single steps.
            if (chunk != 0)
            {
                reader.Read(block, offset, chunk);
                offset += chunk;
                for (int position = 0; position < chunk; position++)
                {
                    low += block[position] & 255;
                    high += low;
                }
            }

            low %= modulus;
            high %= modulus;
        }

        // The high sum goes in the upper 16 bits and the low sum in the lower 16.
        return (high << 16) | low;
    }
}

/// <summary>
/// Base for results that keep the ValueKind5 they came from; the source is fixed at construction
/// and subclasses must supply ToString.
/// </summary>
internal abstract class ResultBase
{
    private readonly ValueKind5 source;

    public abstract override string ToString();

    protected ResultBase(ValueKind5 source)
    {
        this.source = source;
    }

    public ValueKind5 GetSource()
    {
        return source;
    }
}


/// <summary>
/// Turns a positive number into a label in bijective base N, N being the count of emoh().avny(): 1
/// gives the first symbol, N the last, and N + 1 two first symbols.
/// </summary>
internal sealed class LabelFactory : LabelAlphabetBase
{
    public override string ToLabel(int number)
    {
        // Zero and negative numbers are handed to the label source from emoh().avol() instead.
        if (number <= 0)
            return emoh().avol().ToLabel(number);
        var builder = new System.Text.StringBuilder();
        // Decrementing before each digit leaves the system without a zero digit. Example with 26
        // symbols and number 28: 27 gives index 1 and leaves 1, then 0 gives index 0, so the label
        // is symbol 0 followed by symbol 1.
        for (var increasingNumberCount = emoh().avny().Count; number != 0;)
        {
            number--;
            var index = number % increasingNumberCount;
            builder.Insert(0, emoh().avny()[index]);
            number /= increasingNumberCount;
        }

        return builder.ToString();
    }
}

/// <summary>
/// Holds a mutable name and reports it as its descriptor, so a SetName call changes what
/// GetDescriptor returns.
/// </summary>
internal class NameHolder : BooleanValueBase
{
    private string name;

    public NameHolder(string name)
    {
        SetName(name);
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public override string GetDescriptor()
    {
        return GetName();
    }
}

internal static class ValueWrapper4
{
    public static Color2 Unwrap(ArgbColor color)
    {
        // An empty ArgbColor maps to Color2.fghd rather than to its ARGB value; Wrap has no
        // matching check and builds from fgnh().
        if (color.IsEmpty())
            return Color2.fghd;

        return Color2.fgne(color.ToArgb());
    }

    public static ArgbColor Wrap(Color2 color)
    {
        return new ArgbColor(color.fgnh());
    }
}

/// <summary>
/// Describes the PageBreakInside property: its keyword, two accepted textual values in a lookup
/// table, and fjss as default. The table is built once in the static constructor and the same
/// instance is returned to every caller.
/// </summary>
internal sealed class DefaultOptionSet : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static DefaultOptionSet()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923523868), StyleCatalog.Primitives2.fjzy);
        // This second entry maps to the same value that CreateDefault returns.
        lookupTable.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513199);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.PageBreakInside;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjss;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}

/// <summary>
/// Registered entity whose value method returns the constant 96 and whose label comes from the
/// resource strings.
/// </summary>
internal sealed class ScreenResolution : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 96d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452510);
    }
}

/// <summary>
/// Item kind that only supplies the constant 263; PointsXL below has the same shape with 281.
/// </summary>
internal sealed class PointsLarge : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 263d;
    }
}

internal sealed class PointsXL : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 281d;
    }
}

/// <summary>
/// Accepts only ConcreteToken items and leaves the match to the token, passing itself along;
/// IsMarker tests a byte against 27 and CreateFrame wraps a position and bytes in a
/// DefaultUnitSetting.
/// </summary>
internal sealed class MarkerMatcher : ExtractorBase
{
    private readonly byte marker = 27;

    public MarkerMatcher()
    {
    }

    public override bool __n30739c64ffaf20fea1bebacd(IHasFlag item, out DataChunk3 chunk)
    {
        // Any other item, null included, fails with chunk set to null.
        if (!(item is ConcreteToken token))
        {
            chunk = null;
            return false;
        }

        if (token.flhf(this, out chunk)) return true;
        return false;
    }

    internal bool IsMarker(byte value)
    {
        return value == marker;
    }

    internal DataChunk3 CreateFrame(long position, byte[] data)
    {
        return new DefaultUnitSetting(position, data);
    }
}


/// <summary>
/// Stores a long sequence of T in pages of ChunkSize items; a page whose Items array is null reads
/// as the value from Chunks.GetValue(). Single-item access locks the page object, and bulk copies
/// lock the backing objects of each slice pair.
/// </summary>
internal sealed class ChunkedBuffer<T> : IDisposable
{
    public readonly ItemBuffer<T> Chunks;
    public readonly int ChunkSize;
    private ChunkBuffer<T>[] pages;
    private long length;

    /// <summary>
    /// Copies count items from one buffer to another by pairing page slices of both sides, so each
    /// copy step stays inside one page on each side.
    /// </summary>
    public static void CopyBetween(ChunkedBuffer<T> source, long sourceIndex, ChunkedBuffer<T> target, long targetIndex, long count)
    {
        var sourceSpans = source.EnumerateSpans(sourceIndex, count, true);
        var targetSpans = target.EnumerateSpans(targetIndex, count, false);
        CopySpans(sourceSpans, targetSpans);
    }

    public void Write(long index, T[] array, long arrayIndex, long count)
    {
        var bufferSpans = EnumerateSpans(index, count, true);
        var arraySpans = WrapArray(array, arrayIndex, count);
        CopySpans(bufferSpans, arraySpans);
    }

    public void Read(long index, T[] array, long arrayIndex, long count)
    {
        var arraySpans = WrapArray(array, arrayIndex, count);
        var bufferSpans = EnumerateSpans(index, count, false);
        CopySpans(arraySpans, bufferSpans);
    }

    /// <summary>
    /// Returns a lazy sequence of per-page slices covering count items from index; asSource picks
    /// ArraySlice2 over BufferSlice3. The object is its own enumerator, so one instance serves one
    /// loop at a time.
    /// </summary>
    public IEnumerable<BufferSlice<T>> EnumerateSpans(long index, long count, bool asSource)
    {
        return new SpanEnumerator(this, index, count, asSource);
    }

    private static void CopySpans(IEnumerable<BufferSlice<T>> sources, IEnumerable<BufferSlice<T>> targets)
    {
        // PairEnumerator yields pairs of equal length, and Offset carries that length.
        foreach (var pair in new PairEnumerator(sources, targets))
        {
            var source = pair.Left;
            var target = pair.Right;
            var count = pair.Offset;
            // The second lock is only tried; if another copy holds it, the first is released and
            // both are retried, so copies in opposite directions cannot deadlock.
            object first = source.GetBacking();
            object second = target.GetBacking();
            while (true)
            {
                System.Threading.Monitor.Enter(first);
                if (System.Threading.Monitor.TryEnter(second))
                {
                    break;
                }
                System.Threading.Monitor.Exit(first);
                System.Threading.Thread.Yield();
            }
            try
            {
                // Monitor is re-entrant, so when source and target share one backing object the
                // TryEnter succeeds at once on the same thread.
                MemoryUtility.CopyArrayRange((Array)source.ToArray(), source.StartOffset, (Array)target.ToArray(), target.StartOffset, count);
            }
            finally
            {
                // Locks are released in reverse order of taking, inside finally so a failing copy
                // leaves neither held.
                System.Threading.Monitor.Exit(second);
                System.Threading.Monitor.Exit(first);
            }
        }
    }

    /// <summary>
    /// Presents a window of the caller's array as a one-slice sequence so it can be paired with the
    /// buffer's page slices.
    /// </summary>
    private static IEnumerable<BufferSlice<T>> WrapArray(T[] array, long arrayIndex, long count)
    {
        var spans = new BufferSlice<T>[1];
        spans[0] = new ArrayWindow<T>(array, arrayIndex, count);
        return spans;
    }

    public long GetLength()
    {
        return length;
    }

    private void SetLength(long value)
    {
        length = value;
    }

    public T GetDefault()
    {
        return Chunks.GetValue();
    }

    public void Dispose()
    {
        Chunks.Dispose();
        foreach (var page in pages)
            page.Items = null;
    }

    /// <summary>
    /// Flushes Chunks and clears Items and IsCompressed on every page; a full collection is forced
    /// only when Chunks reports it is not enabled.
    /// </summary>
    public void ResetAll()
    {
        Chunks.Flush();
        foreach (var page in pages)
        {
            page.Items = null;
            page.IsCompressed = false;
        }

        if (!Chunks.GetEnabled())
            GC.Collect();
    }

    /// <summary>
    /// AddItem runs under the page lock before the read, and a page with no Items array yields the
    /// default value.
    /// </summary>
    public T ReadAt(long index)
    {
        CheckIndex(index);
        Locate(index, out var chunkIndex, out var itemIndex);
        var chunk = Chunks[chunkIndex];
        T value;
        lock (chunk)
        {
            Chunks.AddItem(chunk, chunkIndex);
            value = chunk.Items != null ? chunk.Items[itemIndex] : Chunks.GetValue();
        }

        return value;
    }

    public void WriteAt(long index, T value)
    {
        CheckIndex(index);
        Locate(index, out var chunkIndex, out var itemIndex);
        var chunk = Chunks[chunkIndex];
        lock (chunk)
        {
            // InsertItem comes first because the next line writes into chunk.Items without a null
            // check.
            Chunks.InsertItem(chunk, chunkIndex);
            chunk.Items[itemIndex] = value;
        }
    }

    /// <summary>
    /// Example: with ChunkSize 4096, index 10000 gives chunk 2 and item 1808; both casts assume the
    /// results fit in int.
    /// </summary>
    public void Locate(long index, out int chunkIndex, out int itemIndex)
    {
        chunkIndex = (int)(index / ChunkSize);
        itemIndex = (int)(index % ChunkSize);
    }

    /// <summary>
    /// Sets the logical length, then sizes the page array to ceil(newLength / ChunkSize): 10000
    /// items with ChunkSize 4096 need 2 + Sign(1808) = 3 pages. Growing appends fresh pages,
    /// shrinking truncates, and either way Chunks receives the new array; an unchanged count
    /// returns after the length update.
    /// </summary>
    public void EnsureCapacity(long newLength)
    {
        SetLength(newLength);
        var newCount = (int)(newLength / ChunkSize) + Math.Sign(newLength % ChunkSize);
        if (newCount == pages.Length)
            return;
        var position = pages.Length;
        Array.Resize(ref pages, newCount);
        while (position < newCount)
        {
            var page = new ChunkBuffer<T>();
            pages[position] = page;
            position++;
        }

        Chunks.ReplaceItems(pages);
    }

    /// <summary>
    /// Valid indexes run from 0 to GetLength() - 1, the length set by EnsureCapacity rather than
    /// the rounded-up page capacity.
    /// </summary>
    private void CheckIndex(long index)
    {
        if (index < 0L || index >= GetLength())
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923761376), ResourceStrings2.GetString(-923761355));
    }

    /// <summary>
    /// Walks pages from the start position: the first slice may begin mid-page, later ones start at
    /// item 0. Example with ChunkSize 4096, index 4000, count 200: slices (page 0, item 4000, 96)
    /// and (page 1, item 0, 104), then MoveNext returns false.
    /// </summary>
    private sealed class SpanEnumerator : System.Collections.Generic.IEnumerable<BufferSlice<T>>, System.Collections.Generic.IEnumerator<BufferSlice<T>>
    {
        private readonly int startChunk;
        private readonly int startItem;
        private readonly long totalCount;
        private readonly bool asSource;
        private readonly ArrayCache<T> cache;
        private BufferSlice<T> current;
        private long remaining;
        private int chunkIndex;
        private int itemIndex;

        public SpanEnumerator(ChunkedBuffer<T> buffer, long index, long count, bool asSource)
        {
            buffer.Locate(index, out startChunk, out startItem);
            totalCount = count;
            this.asSource = asSource;
            // Each enumerator has its own ArrayCache over the buffer, and its Source supplies
            // ChunkSize in MoveNext.
            cache = new ArrayCache<T>(buffer);
            // Calling Reset here sets the cursor, so the enumerator is ready without a separate
            // call.
            Reset();
        }

        public BufferSlice<T> Current
        {
            get { return current; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return current; }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public System.Collections.Generic.IEnumerator<BufferSlice<T>> GetEnumerator()
        {
            return this;
        }

        public bool MoveNext()
        {
            if (remaining <= 0L) return false;
            var count = (int)Math.Min(remaining, cache.Source.ChunkSize - itemIndex);
            if (asSource)
                current = new ArraySlice2<T>(cache, chunkIndex, itemIndex, count);
            else
                current = new BufferSlice3<T>(cache, chunkIndex, itemIndex, count);
            chunkIndex++;
            itemIndex = 0;
            remaining -= count;
            return true;
        }

        public void Reset()
        {
            remaining = totalCount;
            chunkIndex = startChunk;
            itemIndex = startItem;
            current = default;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Merges two slice sequences whose boundaries differ into pairs of equal length, using up the
    /// shorter side at each step.
    /// </summary>
    private sealed class PairEnumerator : System.Collections.Generic.IEnumerable<TypedPair<T>>, System.Collections.Generic.IEnumerator<TypedPair<T>>
    {
        private readonly System.Collections.Generic.IEnumerator<BufferSlice<T>> sources;
        private readonly System.Collections.Generic.IEnumerator<BufferSlice<T>> targets;
        private TypedPair<T> current;
        private BufferSlice<T> source;
        private BufferSlice<T> target;

        public PairEnumerator(IEnumerable<BufferSlice<T>> sources, IEnumerable<BufferSlice<T>> targets)
        {
            this.sources = sources.GetEnumerator();
            this.targets = targets.GetEnumerator();
        }

        public TypedPair<T> Current
        {
            get { return current; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return current; }
        }

        public System.Collections.Generic.IEnumerator<TypedPair<T>> GetEnumerator()
        {
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool MoveNext()
        {
            // current is null only before the first pair or after Reset, when both sequences are
            // primed; an empty side ends the walk.
            if (current == null)
            {
                if (!sources.MoveNext() || !targets.MoveNext()) return false;
                source = sources.Current;
                target = targets.Current;
            }

            if (source == null || target == null)
                return false;
            // A side used up by the previous pair moves to its next slice, and running out ends
            // enumeration. Example: sources of 96 and 104 against one target of 200 give pairs of
            // 96 and then 104.
            if (source.ElementCount <= 0L)
            {
                if (!sources.MoveNext())
                {
                    source = null;
                    return false;
                }

                source = sources.Current;
            }

            if (target.ElementCount <= 0L)
            {
                if (!targets.MoveNext())
                {
                    target = null;
                    return false;
                }

                target = targets.Current;
            }

            var count = Math.Min(source.ElementCount, target.ElementCount);
            // Each side's slice for the pair comes from Retreat(count), and source and target are
            // replaced by Advance(count), whose ElementCount decides on the next call whether that
            // side moves on.
            current = new TypedPair<T>(source.Retreat(count), target.Retreat(count), count);
            source = source.Advance(count);
            target = target.Advance(count);
            return true;
        }

        /// <summary>
        /// Clearing current makes the next MoveNext prime both sequences again.
        /// </summary>
        public void Reset()
        {
            sources.Reset();
            targets.Reset();
            current = default;
        }

        public void Dispose()
        {
            sources.Dispose();
            targets.Dispose();
        }
    }
}

/// <summary>
/// Keeps the parameters of a variable-width code scheme: a root count of 2^bits, clear and end
/// codes just above it, and a code width of bits + 1 that grows to at most 12. maxCode stays 0
/// until ResetMaxCode, AdvanceCodeBits or GrowCodeBits computes it, and subclasses may adjust it
/// through ComputeMaxCode.
/// </summary>
internal abstract class CodecBase5
{
    private readonly int posStateBits;
    private readonly int posStateCount;
    private readonly int clearCode;
    private readonly int endCode;
    private readonly BitOrder output;
    private int codeBits;
    private int maxCode;
    private int codeMask;

    protected CodecBase5(int bits, BitOrder order)
    {
        // Accepted bits run from 2 to 8: these checks bound it to 1 through 8, and the bits < 2
        // check below rejects 1.
        if (bits > 8)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923700122), ResourceStrings2.GetString(-923322682));
        if (bits < 1)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923700117), ResourceStrings2.GetString(-923322749));
        posStateBits = bits;
        if (posStateBits == 1)
            posStateBits = 2;

        if (bits + 1 > 12)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923700112), string.Format(ResourceStrings2.GetString(-923322801), 12));
        if (bits < 2)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923700155), ResourceStrings2.GetString(-923322423));
        // Example for bits 8: codeBits 9, codeMask 511, posStateCount 256, clearCode 257, endCode
        // 258.
        codeBits = bits + 1;
        codeMask = (1 << codeBits) - 1;
        posStateCount = 1 << bits;
        clearCode = posStateCount + 1;
        endCode = clearCode + 1;
        output = order;
    }

    public BitOrder GetOutput()
    {
        return output;
    }

    public int GetClearCode()
    {
        return clearCode;
    }

    public int GetPosStateCount()
    {
        return posStateCount;
    }

    public int GetEndCode()
    {
        return endCode;
    }

    public int GetPosStateBits()
    {
        return posStateBits;
    }

    protected int GetCodeBits()
    {
        return codeBits;
    }

    /// <summary>
    /// The width must lie from 2 to 12; an unchanged width returns early and keeps the mask.
    /// </summary>
    protected void SetCodeBits(int value)
    {
        if (value > 12)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923700150), string.Format(ResourceStrings2.GetString(-923322801), 12));
        if (value < 2)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923700129), ResourceStrings2.GetString(-923322423));
        if (codeBits == value)
            return;
        codeBits = value;
        codeMask = (1 << codeBits) - 1;
    }

    protected int GetCodeMask()
    {
        return codeMask;
    }

    protected int GetMaxCode()
    {
        return maxCode;
    }

    protected void ResetMaxCode()
    {
        // maxCode is the code space minus the codes up to endCode: width 9 with endCode 258 gives
        // 512 - 258 = 254 before ComputeMaxCode.
        maxCode = ComputeMaxCode((1 << GetCodeBits()) - GetEndCode());
    }

    protected void AdvanceCodeBits()
    {
        // Returns to the starting width of posStateBits + 1, capped at 12, and recomputes maxCode.
        var bits = posStateBits + 1;
        if (bits > 12)
            bits = 12;
        SetCodeBits(bits);
        maxCode = ComputeMaxCode((1 << GetCodeBits()) - GetEndCode());
    }

    protected virtual int ComputeMaxCode(int value)
    {
        return value;
    }

    protected void GrowCodeBits()
    {
        // Widens by one bit up to 12; at 12 the width stays and maxCode is recomputed from it.
        // Example: 9 to 10 bits with endCode 258 gives maxCode 1024 - 258 = 766.
        var bits = codeBits + 1;
        if (bits > 12)
            bits = 12;
        SetCodeBits(bits);
        maxCode = ComputeMaxCode((1 << GetCodeBits()) - GetEndCode());
    }
}

/// <summary>
/// Pops the key from the top of the reader and the dictionary below it, then removes that key from
/// the dictionary's entries.
/// </summary>
internal sealed class EntryRemover : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
            return;
        // A null reader is ignored; fewer than two items throws before anything is popped.
        if (reader.GetItemCount() < 2)
            throw new Exception(ResourceStrings2.GetString(-923431846));

        var key = reader.PopItem();
        var dictionary = reader.PopItem() as PropertyDictionary;
        // Both items are already popped when this check or the entries check throws, so a failure
        // leaves the reader two items shorter.
        if (dictionary == null)
            throw new Exception(ResourceStrings2.GetString(-923431846));

        var entries = dictionary.GetEntries();
        if (entries == null)
            throw new Exception(ResourceStrings2.GetString(-923431846));
        entries.Remove(key);
    }
}

/// <summary>
/// Maps the five MethodKind values to resource strings and back.
/// </summary>
internal sealed class MethodCodec : EnumConverterBase<MethodKind>
{
    public override string Encode(MethodKind kind)
    {
        switch (kind)
        {
            case MethodKind.fijq:
                return ResourceStrings2.GetString(-923524676);
            case MethodKind.fijr:
                return ResourceStrings2.GetString(-923524860);
            case MethodKind.fijs:
                return ResourceStrings2.GetString(-923523321);
            case MethodKind.fijt:
                return ResourceStrings2.GetString(-923353367);
            case MethodKind.fiju:
                return ResourceStrings2.GetString(-923353346);
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string text, out MethodKind kind)
    {
        // ToLower uses the current culture and throws on null text; matching is against the stored
        // strings, so Encode output parses back only if it is lower case.
        var lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923524676))
        {
            kind = MethodKind.fijq;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923524860))
        {
            kind = MethodKind.fijr;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923523321))
        {
            kind = MethodKind.fijs;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923353367))
        {
            kind = MethodKind.fijt;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923353346))
        {
            kind = MethodKind.fiju;
            return true;
        }

        // No match throws ArgumentException; the method never returns false, so callers must catch
        // rather than test the result.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
