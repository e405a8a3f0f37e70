/*
 * Holds several unrelated internal helpers: list and token wrappers, a per-scope subscription
 * table, a small span record, an item buffer, a variable-width dictionary codec and a block cipher
 * that picks one of three cores by block size. LzwDecoder carries most of the logic. Decoding
 * reads 9- to 12-bit codes from egfk.cxxt and rebuilds byte strings from a 5119-entry prefix
 * table. Encoding hashes (prefix, byte) pairs into a 9001-slot table and packs codes into that
 * same buffer. PreDecode or PreEncode resets its bit state and tables before a run, and PostEncode
 * must follow encoding to write the end code and the last partial byte. TweakableCipher needs a
 * key from Initialize or SetKeyAndTweak before ProcessBlock, because its cores read the key and
 * tweak arrays it fills in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Every constructor forwards straight to AlgorithmParameters; the public ones taking several
/// handles or an ItemList pass true as the flag, while the internal ones let the caller choose it.
/// </summary>
internal class ItemList7 : AlgorithmParameters
{
    public ItemList7()
    {
    }

    public ItemList7(DocumentHandleBase handle)
    : base(handle)
    {
    }

    public ItemList7(params DocumentHandleBase[] handles)
    : base(handles, true)
    {
    }

    internal ItemList7(DocumentHandleBase[] handles, bool flag)
    : base(handles, flag)
    {
    }

    public ItemList7(ItemList items)
    : base(items, true)
    {
    }

    internal ItemList7(ItemList items, bool flag)
    : base(items, flag)
    {
    }

    public ItemList7(IReadOnlyCollection<DocumentHandleBase> handles)
    : base(handles, true)
    {
    }

    internal ItemList7(IReadOnlyCollection<DocumentHandleBase> handles, bool flag)
    : base(handles, flag)
    {
    }

    internal ItemList7(bool flag, DocumentHandleBase[] handles)
    : base(flag, handles)
    {
    }

    /// <summary>
    /// Shared instance with no handles, returned by FromCollection and FromSequence when their
    /// input has no elements.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ItemList7 Empty = new ItemList7();
    /// <summary>
    /// Returns Empty for a collection with zero elements and a new list otherwise; FromSequence
    /// below applies the same rule to an ItemList.
    /// </summary>
    public static ItemList7 FromCollection(IReadOnlyCollection<DocumentHandleBase> handles)
    {
        if (handles.Count >= 1)
        {
            return new ItemList7(handles);
        }
        return Empty;
    }

    public static ItemList7 FromItem(DocumentHandleBase handle)
    {
        return new ItemList7(handle);
    }

    public static ItemList7 FromSequence(ItemList items)
    {
        if (items.Count >= 1)
        {
            return new ItemList7(items);
        }
        return Empty;
    }

    internal override IWeighted ywo(int index)
    {
        int start = 0;
        int end = 17;
        IWeighted[] items = ecdx();
        return new ListToken(start, end, items);
    }

    internal override IWeighted ywo(int index, int first, int second)
    {
        int start = first;
        int end = second;
        IWeighted[] items = ecdx();
        return new ListToken(start, end, items);
    }

    /// <summary>
    /// ItemToken counterparts of the ListToken overloads above, built from the same ecdx items; the
    /// parameterless form uses 0 and 17 as bounds.
    /// </summary>
    internal sealed override ByteSequence ywo()
    {
        return new ItemToken(0, 17, ecdx());
    }

    internal sealed override ByteSequence ywo(int start, int end)
    {
        return new ItemToken(start, end, ecdx());
    }

    /// <summary>
    /// Converts the handles with IWriter.eycs and sorts the resulting array in place by
    /// ByteSequence's default ordering; arrays of zero or one element come back as converted.
    /// </summary>
    private static ByteSequence[] ToSortedSequences(DocumentHandleBase[] handles)
    {
        ByteSequence[] sequences = IWriter.eycs(handles);
        if (sequences.Length > 1)
        {
            Array.Sort<ByteSequence>(sequences);
        }
        return sequences;
    }
}

internal sealed class ViewRefresher : InitializerBase
{
    public ViewRefresher()
    {
    }

    protected override void ywp()
    {
        // The cast throws InvalidCastException if the value built by ViewFactory.byym from aghx
        // does not implement ILineSpacing.
        cqiw((ILineSpacing)ViewFactory.byym(aghx()));
    }
}

/// <summary>
/// Keeps one list of registries per UpdateScope value, indexed by the enum's integer value, and
/// runs them on demand through Notify.
/// </summary>
internal sealed class SubscriptionTable
{
    /// <summary>
    /// Slots stay null until the first Subscribe for that scope, so GetList callers must treat null
    /// as no subscribers; ScopeCount is static and so is set before any instance sizes this array,
    /// even though it is declared below.
    /// </summary>
    private readonly object[] lists = new object[ScopeCount];
    public SubscriptionTable()
    {
    }

    private static readonly int ScopeCount = EnumHelper2.CheckEnumCount(((object)UpdateScope.DeferredUpdateLayout).GetType(), 3);
    /// <summary>
    /// Adds the registry unless the scope's list already holds one whose GetRegisteredType result
    /// compares equal with ==; returns false for such a duplicate and true when added, creating the
    /// list on first use.
    /// </summary>
    internal bool Subscribe(UpdateScope scope, ITypeRegistry registry)
    {
        List<ITypeRegistry> list = GetList(scope);
        if (list == null)
        {
            list = new List<ITypeRegistry>();
            SetList(scope, list);
        }
        else
        {
            foreach (ITypeRegistry existing in list)
            {
                if (registry.GetRegisteredType() == existing.GetRegisteredType())
                {
                    return false;
                }
            }
        }
        list.Add(registry);
        return true;
    }

    /// <summary>
    /// Calls Register on each registry of the scope in subscription order; a scope that never had a
    /// subscriber does nothing.
    /// </summary>
    internal void Notify(UpdateScope scope)
    {
        IList<ITypeRegistry> registries = GetList(scope);
        if (registries == null)
        {
            return;
        }
        foreach (ITypeRegistry registry in registries)
        {
            registry.Register();
        }
    }

    private List<ITypeRegistry> GetList(UpdateScope scope)
    {
        // (int)scope must lie between 0 and ScopeCount - 1, otherwise the array access throws
        // IndexOutOfRangeException.
        return (List<ITypeRegistry>)lists[(int)(scope)];
    }

    private void SetList(UpdateScope scope, List<ITypeRegistry> list)
    {
        lists[(int)(scope)] = list;
    }
}

internal sealed class PlaceholderState
{
    public PlaceholderState()
    {
    }
}

internal sealed class LzwDecoder : DecoderBase
{
    /// <summary>
    /// True when the data uses the alternate layout: codes packed least significant bit first, and
    /// after a clear code or widening the width grows one entry later.
    /// </summary>
    private bool compatMode;
    /// <summary>
    /// Current code width in bits, between 9 and 12 on both the decode and encode sides.
    /// </summary>
    private short codeBits;
    private short maxCode;
    private short nextCode;
    /// <summary>
    /// Bit accumulator and the count of bits in it not yet consumed, shared by code reading and
    /// PutCode.
    /// </summary>
    private int bitBuffer;
    private int bitCount;
    /// <summary>
    /// Value of egfk.cxxj captured by yjo and written back by bvwl.
    /// </summary>
    private int savedSetting;
    /// <summary>
    /// Mask of codeBits one-bits used to cut a code out of bitBuffer, e.g. 511 for 9 bits.
    /// </summary>
    private int codeMask;
    /// <summary>
    /// When a decoded string did not fit in the caller's buffer, pendingCode is its table entry and
    /// pendingCount the number of its bytes already written; the next decode call finishes it
    /// first.
    /// </summary>
    private int pendingCount;
    /// <summary>
    /// Input bits not yet read, set by PreDecode to egfk.cxxw bytes times 8.
    /// </summary>
    private long bitsAvailable;
    private bool compatReported;
    private int pendingCode;
    /// <summary>
    /// Code decoded just before, whose string becomes the prefix of the next table entry; -1 right
    /// after PreDecode.
    /// </summary>
    private int previousCode;
    /// <summary>
    /// Next free table index, 258 after a reset, and the index past which the code width grows.
    /// </summary>
    private int freeEntry;
    private int freeEntryLimit;
    /// <summary>
    /// Decoding dictionary of 5119 entries: 0 to 255 are single bytes, 256 and 257 stand for the
    /// clear and end codes, and the rest are built while decoding.
    /// </summary>
    private LzwDecoder.CodeEntry[] codeTable;
    /// <summary>
    /// Encoder's code for the longest input run matched so far, or -1 before the first byte.
    /// </summary>
    private int currentPrefix;
    /// <summary>
    /// Encoder statistics: bytes read and bits written since the last dictionary reset, the best
    /// ratio seen, and the input count at which the ratio is next checked.
    /// </summary>
    private int checkpoint;
    private int ratio;
    private int bytesIn;
    private int bitsOut;
    /// <summary>
    /// Output position past which the encoder hands egfk.cxxt to egfk.cxzx and restarts writing at
    /// position 0; it sits 5 below egfk.cxxu.
    /// </summary>
    private int outputLimit;
    /// <summary>
    /// Encoder dictionary as an open-addressed table of 9001 slots keyed by (byte, prefix code); a
    /// Key of -1 marks a free slot.
    /// </summary>
    private LzwDecoder.HashSlot[] hashTable;
    /// <summary>
    /// When true, GetNextCode stops at the end of the counted input bits instead of reading past
    /// them.
    /// </summary>
    private bool limitToAvailableBits = true;

    public LzwDecoder(ErrorReporter2 reporter, Descriptor2 descriptor, string name)
    : base(reporter, descriptor, name)
    {
    }

    /// <summary>
    /// Returns the codec to a fresh state: drops both tables, leaves compat mode, saves egfk.cxxj
    /// for bvwl to restore and reports success.
    /// </summary>
    public override bool yjo()
    {
        codeTable = null;
        compatReported = false;
        hashTable = null;
        savedSetting = egfk.cxxj;
        compatMode = false;
        yjk((ByteSource7)null);
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool yjm()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool yjn()
    {
        return true;
    }

    public override bool yjm(short sample)
    {
        return PreDecode(sample);
    }

    public override bool yjn(short sample)
    {
        return PreEncode(sample);
    }

    public override bool yjq()
    {
        return PostEncode();
    }

    /// <summary>
    /// Releases both tables and restores egfk.cxxj to the value yjo saved.
    /// </summary>
    public override void bvwl()
    {
        FreeTables();
        egfk.cxxj = savedSetting;
    }

    public override bool yjr()
    {
        return SetupDecode();
    }

    /// <summary>
    /// All three decode entry points route by compatMode, which PreDecode sets from the first input
    /// bytes.
    /// </summary>
    public override bool yjs(byte[] buffer, int offset, int count, short sample)
    {
        if (compatMode)
        {
            return DecodeCompat(buffer, offset, count);
        }
        else
        {
            return DecodeStandard(buffer, offset, count);
        }
    }

    public override bool yjr(byte[] buffer, int offset, int count, short sample)
    {
        if (compatMode)
        {
            return DecodeCompat(buffer, offset, count);
        }
        else
        {
            return DecodeStandard(buffer, offset, count);
        }
    }

    public override bool yjt(byte[] buffer, int offset, int count, short sample)
    {
        if (compatMode)
        {
            return DecodeCompat(buffer, offset, count);
        }
        else
        {
            return DecodeStandard(buffer, offset, count);
        }
    }

    public override bool yjt()
    {
        return SetupEncode();
    }

    /// <summary>
    /// The three encode entry points forward to Encode with the same arguments.
    /// </summary>
    public override bool yju(byte[] buffer, int offset, int count, short sample)
    {
        return Encode(buffer, offset, count, sample);
    }

    public override bool yjv(byte[] buffer, int offset, int count, short sample)
    {
        return Encode(buffer, offset, count, sample);
    }

    public override bool yjw(byte[] buffer, int offset, int count, short sample)
    {
        return Encode(buffer, offset, count, sample);
    }

    /// <summary>
    /// Builds the code table once: the do-while fills entries 255 down to 0 as one-byte strings
    /// with no prefix, then entries 256 and 257 are zeroed so they hold no string; a table already
    /// present is left as is.
    /// </summary>
    private bool SetupDecode()
    {
        if (codeTable == null)
        {
            codeTable = new LzwDecoder.CodeEntry[5119];
            int code = 255;
            int current;
            do
            {
                codeTable[code].Value = (byte)code;
                codeTable[code].FirstByte = (byte)code;
                codeTable[code].Length = 1;
                codeTable[code].Prefix = -1;
                current = code;
                code = current - 1;
            }
            while (current != 0);
            Array.Clear(codeTable, 256, 2);
        }
        return true;
    }

    /// <summary>
    /// Prepares one decoding run: creates the table through yjl if missing, picks the bit order
    /// from the data, and resets width, mask, bit budget and free index.
    /// </summary>
    private bool PreDecode(short sample)
    {
        if (codeTable == null)
        {
            yjl();
        }
        // Data whose first byte is 0 and whose second byte has its low bit set is read in compat
        // layout; the cxzg notice, the switch and the yjl call happen once until non-compat data
        // clears compatReported.
        if (egfk.cxxt[0] == 0 && (egfk.cxxt[1] & 1) != 0)
        {
            if (!compatReported)
            {
                ErrorReporter2.cxzg(egfk, egfk.cxxx, egfk.cxxi, StringTable.cgza(1247455973), new object[]
                {
                    });
                compatMode = true;
                yjl();
                compatReported = true;
            }
            maxCode = 511;
        }
        else
        {
            maxCode = 510;
            compatMode = false;
            compatReported = false;
        }
        codeBits = 9;
        bitCount = 0;
        bitBuffer = 0;
        pendingCount = 0;
        codeMask = 511;
        // Bit budget for GetNextCode, e.g. 100 input bytes give 800 bits.
        bitsAvailable = (long)(egfk.cxxw) << 3;
        freeEntry = 258;
        // Clears 4861 entries from 258, exactly through the last index 5118, so no string from an
        // earlier run survives.
        Array.Clear(codeTable, freeEntry, 4861);
        // With previousCode at -1, a data code before any clear code fails the prefix range check
        // in DecodeCore, so input has to begin with a clear code.
        previousCode = -1;
        // The limit starts at 510 in both modes; in standard mode the width grows once freeEntry
        // passes it.
        freeEntryLimit = codeMask - 1;
        return true;
    }

    /// <summary>
    /// Both wrappers pass a context string that DecodeCore puts in front of every message it
    /// reports.
    /// </summary>
    private bool DecodeStandard(byte[] buffer, int offset, int count)
    {
        return DecodeCore(buffer, offset, count, false, StringTable.cgza(1246907230));
    }

    private bool DecodeCompat(byte[] buffer, int offset, int count)
    {
        return DecodeCore(buffer, offset, count, true, StringTable.cgza(1247455932));
    }

    /// <summary>
    /// Fills count bytes of buffer from offset: first it finishes a string left from the last call,
    /// then reads codes until the buffer is full or an end code comes. Strings are stored backwards
    /// as prefix chains, so each is written from its last byte to its first into space reserved
    /// ahead. Returns false after a reported error, true otherwise.
    /// </summary>
    private bool DecodeCore(byte[] buffer, int offset, int count, bool compat, string context)
    {
        // Resume a partly written string: only its last Length minus pendingCount bytes remain.
        if (pendingCount != 0)
        {
            int entry = pendingCode;
            int remaining = codeTable[entry].Length - pendingCount;
            // Still too long: skip back over the tail that does not fit, write the next count
            // bytes and keep the string pending. Example: Length 10, pendingCount 4, count 3 give
            // remaining 6; the walk skips 3 links, string bytes 4 to 6 (from 0) fill the buffer
            // and pendingCount becomes 7.
            if (remaining > count)
            {
                pendingCount += count;
                do
                {
                    entry = codeTable[entry].Prefix;
                }
                while (--remaining > count && entry != -1);
                if (compat || entry != -1)
                {
                    int position = count;
                    do
                    {
                        buffer[offset + --position] = codeTable[entry].Value;
                        entry = codeTable[entry].Prefix;
                    }
                    while (--count != 0 && (compat || entry != -1));
                }
                return true;
            }
            // The rest fits: move offset past it, then write backwards with negative indices from
            // the new offset.
            offset += remaining;
            count -= remaining;
            int back = 0;
            do
            {
                buffer[offset + --back] = codeTable[entry].Value;
                entry = codeTable[entry].Prefix;
            }
            while (--remaining != 0 && (compat || entry != -1));
            pendingCount = 0;
        }
        short code = 0;
        while (count > 0)
        {
            GetNextCode(out code, compat);
            // Code 257 ends the data; 256 resets the dictionary and the code width.
            if (code == 257)
            {
                break;
            }
            if (code == 256)
            {
                // Clear codes in a row are skipped; the code after them must be a literal byte
                // because the table is empty, so any code above 256 is reported as an error.
                do
                {
                    freeEntry = 258;
                    Array.Clear(codeTable, freeEntry, 4861);
                    codeBits = 9;
                    codeMask = 511;
                    freeEntryLimit = codeMask - (compat ? 0 : 1);
                    GetNextCode(out code, compat);
                }
                while (code == 256);
                if (code == 257)
                {
                    break;
                }
                if (code > 256)
                {
                    ErrorReporter2.cxzf(egfk, egfk.cxxx, egfk.cxxi, context + StringTable.cgza(1247455910), new object[]
                    {
                        egfk.cxxn,
                        });
                    return false;
                }
                buffer[offset] = (byte)code;
                offset++;
                count--;
                // The literal starts a new chain; no entry is added for the first code after a
                // clear.
                previousCode = code;
            }
            else
            {
                // Every other code adds one entry: the previous code's string plus the first byte
                // of the current code's string.
                int current = code;
                // Range checks keep the new index and its prefix inside the 5119-entry table; a
                // failure is reported through cxzf and decoding returns false.
                if (freeEntry < 0 || freeEntry >= 5119)
                {
                    ErrorReporter2.cxzf(egfk, egfk.cxxx, egfk.cxxi, context + StringTable.cgza(1247455910), new object[]
                    {
                        egfk.cxxn,
                        });
                    return false;
                }
                codeTable[freeEntry].Prefix = previousCode;
                if (codeTable[freeEntry].Prefix < 0 || codeTable[freeEntry].Prefix >= 5119)
                {
                    ErrorReporter2.cxzf(egfk, egfk.cxxx, egfk.cxxi, context + StringTable.cgza(1247455910), new object[]
                    {
                        egfk.cxxn,
                        });
                    return false;
                }
                codeTable[freeEntry].FirstByte = codeTable[codeTable[freeEntry].Prefix].FirstByte;
                codeTable[freeEntry].Length = (short)(codeTable[codeTable[freeEntry].Prefix].Length + 1);
                // When current is not below freeEntry, as for the entry being created right now,
                // the first byte just copied from the prefix is used.
                codeTable[freeEntry].Value = current < freeEntry ? codeTable[current].FirstByte : codeTable[freeEntry].FirstByte;
                // The width grows when freeEntry passes the limit. Example: at 9 bits with limit
                // 510, adding entry 510 makes freeEntry 511, so the width becomes 10 with mask
                // 1023 and limit 1022; compat, with limit equal to the mask, waits for 512. The
                // width stays at most 12.
                if (++freeEntry > freeEntryLimit)
                {
                    if (++codeBits > 12)
                    {
                        codeBits = 12;
                    }
                    codeMask = MaxCodeFor(codeBits);
                    freeEntryLimit = codeMask - (compat ? 0 : 1);
                }
                previousCode = code;
                // Codes from 256 up name table strings; a Length of 0 means the entry was never
                // filled, and decoding stops with an error.
                if (code >= 256)
                {
                    int start = offset;
                    if (codeTable[current].Length == 0)
                    {
                        ErrorReporter2.cxzf(egfk, egfk.cxxx, egfk.cxxi, context + StringTable.cgza(1247455858), new object[]
                        {
                            egfk.cxxn,
                            });
                        return false;
                    }
                    if (compat)
                    {
                        // String longer than the space left: remember it as pending, walk to the
                        // prefix whose length equals count (each link is one byte shorter) and
                        // write that prefix to fill the buffer exactly.
                        if (codeTable[current].Length > count)
                        {
                            pendingCode = code;
                            do
                            {
                                current = codeTable[current].Prefix;
                            }
                            while (codeTable[current].Length > count);
                            pendingCount = count;
                            int position = count;
                            do
                            {
                                buffer[offset + --position] = codeTable[current].Value;
                                current = codeTable[current].Prefix;
                            }
                            while (--count != 0);
                            break;
                        }
                        // It fits: reserve Length bytes and fill them backwards, stopping early at
                        // a chain end of -1.
                        offset += codeTable[current].Length;
                        count -= codeTable[current].Length;
                        int end = offset;
                        do
                        {
                            buffer[--end] = codeTable[current].Value;
                            current = codeTable[current].Prefix;
                            if (current == -1)
                            {
                                break;
                            }
                        }
                        while (end > start);
                    }
                    else
                    {
                        // Same split as compat, with chain-end checks: the normal case finishes
                        // writing with current at -1; finishing count bytes while links remain
                        // means the chain is longer than its Length, which is reported through
                        // ReportBadCode.
                        if (codeTable[current].Length > count)
                        {
                            pendingCode = code;
                            do
                            {
                                current = codeTable[current].Prefix;
                            }
                            while (current != -1 && codeTable[current].Length > count);
                            if (current == -1)
                            {
                                break;
                            }
                            pendingCount = count;
                            int position = count;
                            do
                            {
                                buffer[offset + --position] = codeTable[current].Value;
                                current = codeTable[current].Prefix;
                            }
                            while (--count != 0 && current != -1);
                            if (current == -1)
                            {
                                break;
                            }
                            ReportBadCode();
                            break;
                        }
                        // Write Length bytes backwards from offset + Length - 1; a chain not
                        // ending at -1 after that many bytes is reported as bad, matching the
                        // check above.
                        int length = codeTable[current].Length;
                        int index = length;
                        do
                        {
                            int value = codeTable[current].Value;
                            current = codeTable[current].Prefix;
                            buffer[offset + --index] = (byte)value;
                        }
                        while (current != -1 && index > 0);
                        if (current != -1)
                        {
                            ReportBadCode();
                            break;
                        }
                        offset += length;
                        count -= length;
                    }
                }
                else
                {
                    // Codes below 256 are literal bytes, written directly.
                    buffer[offset] = (byte)code;
                    offset++;
                    count--;
                }
            }
        }
        // Output ended short. Hitting an end code is reported through cxzg with the missing count
        // and still returns true; GetNextCode also returns that code when input bits run out. Any
        // other shortfall returns false.
        if (count > 0)
        {
            if (code == 257)
            {
                ErrorReporter2.cxzg(egfk, egfk.cxxx, egfk.cxxi, context + StringTable.cgza(1247455778), new object[]
                {
                    egfk.cxxn,
                    count
                    });
                return true;
            }
            ErrorReporter2.cxzf(egfk, egfk.cxxx, egfk.cxxi, context + StringTable.cgza(1247455778), new object[]
            {
                egfk.cxxn,
                count
                });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Allocates the 9001-slot hash table; PreEncode marks its slots free through ClearHash.
    /// </summary>
    private bool SetupEncode()
    {
        hashTable = new LzwDecoder.HashSlot[9001];
        return true;
    }

    /// <summary>
    /// Resets encoder state for a new run: 9-bit codes with 258 next, empty accumulator, zeroed
    /// statistics with the first ratio check at 10000 bytes, and no current prefix.
    /// </summary>
    private bool PreEncode(short sample)
    {
        if (hashTable == null)
        {
            yjp();
        }
        codeBits = 9;
        maxCode = 511;
        nextCode = 258;
        bitCount = 0;
        bitBuffer = 0;
        checkpoint = 10000;
        ratio = 0;
        bytesIn = 0;
        bitsOut = 0;
        // Since the check is cxxv > outputLimit, writing after a check starts no higher than cxxu
        // - 5; the longest burst after one check, two codes of up to 2 bytes plus a padding byte
        // in PostEncode, ends at cxxu - 1.
        outputLimit = egfk.cxxu - 1 - 4;
        ClearHash();
        currentPrefix = -1;
        return true;
    }

    /// <summary>
    /// Finishes the stream: flushes if past the limit, writes the pending run's code and the end
    /// code 257, then puts leftover bits left-aligned in one last byte. Example: 3 bits left give
    /// bitBuffer &lt;&lt; 5. cxxw then holds the bytes written.
    /// </summary>
    private bool PostEncode()
    {
        if (egfk.cxxv > outputLimit)
        {
            egfk.cxxw = egfk.cxxv;
            egfk.cxzx();
            egfk.cxxv = 0;
        }
        if (currentPrefix != -1)
        {
            PutCode(currentPrefix);
            currentPrefix = -1;
        }
        PutCode(257);
        if (bitCount > 0)
        {
            egfk.cxxt[egfk.cxxv] = (byte)(bitBuffer << 8 - bitCount);
            egfk.cxxv++;
        }
        egfk.cxxw = egfk.cxxv;
        return true;
    }

    /// <summary>
    /// Greedy dictionary matching: currentPrefix keeps growing while (prefix, next byte) is in the
    /// hash table; otherwise its code is written, the byte starts a new run and the pair gets code
    /// nextCode.
    /// </summary>
    private bool Encode(byte[] buffer, int offset, int count, short sample)
    {
        // The first byte of a run gets a clear code in front and becomes the prefix without a
        // lookup.
        if (currentPrefix == -1 && count > 0)
        {
            PutCode(256);
            currentPrefix = buffer[offset];
            offset++;
            count--;
            bytesIn++;
        }
        while (count > 0)
        {
            int value = buffer[offset];
            offset++;
            count--;
            bytesIn++;
            // The key packs the byte above the 12-bit prefix code, so different pairs get
            // different keys; e.g. byte 65 after prefix 300 gives 65 * 4096 + 300 = 266540.
            int key = (value << 12) + currentPrefix;
            // The primary slot mixes byte and prefix by shift and XOR; e.g. 65 and 300 give 2080 ^
            // 300 = 2316.
            int slot = value << 5 ^ currentPrefix;
            if (slot >= 9001)
            {
                slot -= 9001;
            }
            if (hashTable[slot].Key == key)
            {
                currentPrefix = hashTable[slot].Code;
            }
            else
            {
                bool found = false;
                // Collision: probe further slots by subtracting a step of 9001 - slot, wrapping
                // below 0, until the key is found or a free slot is reached; slot 0 steps by 1.
                if (hashTable[slot].Key >= 0)
                {
                    int step = 9001 - slot;
                    if (slot == 0)
                    {
                        step = 1;
                    }
                    do
                    {
                        slot -= step;
                        if (slot < 0)
                        {
                            slot += 9001;
                        }
                        if (hashTable[slot].Key == key)
                        {
                            currentPrefix = hashTable[slot].Code;
                            found = true;
                            break;
                        }
                    }
                    while (hashTable[slot].Key >= 0);
                }
                if (!found)
                {
                    // No match ends the run: flush if past outputLimit, write the run's code, and
                    // store the new pair in the free slot where probing stopped.
                    if (egfk.cxxv > outputLimit)
                    {
                        egfk.cxxw = egfk.cxxv;
                        egfk.cxzx();
                        egfk.cxxv = 0;
                    }
                    PutCode(currentPrefix);
                    currentPrefix = value;
                    hashTable[slot].Code = nextCode;
                    nextCode++;
                    hashTable[slot].Key = key;
                    // At 4094 codes the dictionary is full: clear the table, write a clear code at
                    // the current width, then return to 9-bit codes with 258 next.
                    if (nextCode == 4094)
                    {
                        ClearHash();
                        ratio = 0;
                        bytesIn = 0;
                        bitsOut = 0;
                        nextCode = 258;
                        PutCode(256);
                        codeBits = 9;
                        maxCode = 511;
                    }
                    else
                    {
                        // Widen once nextCode passes the current maximum; e.g. reaching 512 at 9
                        // bits moves to 10 bits with maximum 1023.
                        if (nextCode > maxCode)
                        {
                            codeBits++;
                            maxCode = (short)MaxCodeFor(codeBits);
                        }
                        else
                        {
                            // Every 10000 input bytes the ratio, input bytes times 256 per output
                            // bit, is compared with the best so far; e.g. 10000 bytes in 40000
                            // bits give 64. No gain resets the dictionary as a full table does.
                            if (bytesIn >= checkpoint)
                            {
                                checkpoint = bytesIn + 10000;
                                int currentRatio;
                                // Above 8388607 bytes, bytesIn << 8 would overflow int (8388607 *
                                // 256 = 2147483392 is the largest that fits), so the ratio is
                                // taken as bytesIn / (bitsOut >> 8), or int.MaxValue when that
                                // divisor is 0.
                                if (bytesIn > 8388607)
                                {
                                    currentRatio = (bitsOut >> 8);
                                    currentRatio = currentRatio == 0 ? int.MaxValue : bytesIn / currentRatio;
                                }
                                else
                                {
                                    currentRatio = (bytesIn << 8) / bitsOut;
                                }
                                if (currentRatio <= ratio)
                                {
                                    ClearHash();
                                    ratio = 0;
                                    bytesIn = 0;
                                    bitsOut = 0;
                                    nextCode = 258;
                                    PutCode(256);
                                    codeBits = 9;
                                    maxCode = 511;
                                }
                                else
                                {
                                    ratio = currentRatio;
                                }
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    private void FreeTables()
    {
        codeTable = null;
        hashTable = null;
    }

    /// <summary>
    /// Largest code for a width: 9 bits give 511, 12 give 4095.
    /// </summary>
    private static int MaxCodeFor(int bits)
    {
        return (1 << bits) - 1;
    }

    /// <summary>
    /// Appends the code below the leftover bits and writes whole bytes from the top, most
    /// significant bit first; with under 8 leftover bits and at most 12 new ones, one or two bytes
    /// go out. Example: 0 bits left and a 9-bit code write its top 8 bits and keep 1. bitsOut feeds
    /// the ratio check.
    /// </summary>
    private void PutCode(int code)
    {
        bitBuffer = bitBuffer << codeBits | code;
        bitCount += codeBits;
        egfk.cxxt[egfk.cxxv] = (byte)(bitBuffer >> bitCount - 8);
        egfk.cxxv++;
        bitCount -= 8;
        if (bitCount >= 8)
        {
            egfk.cxxt[egfk.cxxv] = (byte)(bitBuffer >> bitCount - 8);
            egfk.cxxv++;
            bitCount -= 8;
        }
        bitsOut += codeBits;
    }

    /// <summary>
    /// Marks all 9001 slots free, eight at a time from index 9000 down. The do-while runs 1125
    /// times, covering 9000 to 1 and leaving remaining at -7; adding 8 back gives 1, so the tail
    /// loop clears index 0.
    /// </summary>
    private void ClearHash()
    {
        int index = 9000;
        int remaining = 8993;
        do
        {
            hashTable[index - 7].Key = -1;
            hashTable[index - 6].Key = -1;
            hashTable[index - 5].Key = -1;
            hashTable[index - 4].Key = -1;
            hashTable[index - 3].Key = -1;
            hashTable[index - 2].Key = -1;
            hashTable[index - 1].Key = -1;
            hashTable[index].Key = -1;
            index -= 8;
        }
        while ((remaining -= 8) >= 0);
        for (remaining += 8; remaining > 0; remaining--)
        {
            hashTable[index].Key = -1;
            index--;
        }
    }

    /// <summary>
    /// Reads one code in the current bit order. With the budget on, too few remaining bits are
    /// reported through cxzg and become the end code 257, so truncated input ends like input with
    /// an end marker.
    /// </summary>
    private void GetNextCode(out short code, bool compat)
    {
        if (limitToAvailableBits)
        {
            if (bitsAvailable < codeBits)
            {
                ErrorReporter2.cxzg(egfk, egfk.cxxx, egfk.cxxi, StringTable.cgza(1247455720), new object[]
                {
                    egfk.cxxo,
                    });
                code = 257;
                return;
            }
            if (compat)
            {
                GetCodeLsb(out code);
            }
            else
            {
                GetCodeMsb(out code);
            }
            bitsAvailable -= codeBits;
        }
        else
        {
            if (compat)
            {
                GetCodeLsb(out code);
            }
            else
            {
                GetCodeMsb(out code);
            }
        }
    }

    /// <summary>
    /// Pulls bytes into the low end of bitBuffer until it holds at least codeBits bits, then takes
    /// the top codeBits. Example: with 0 bits held and 9-bit codes, two bytes are read, the code is
    /// (bitBuffer &gt;&gt; 7) &amp; 511 and 7 bits remain.
    /// </summary>
    private void GetCodeMsb(out short code)
    {
        bitBuffer = bitBuffer << 8 | egfk.cxxt[egfk.cxxv];
        egfk.cxxv++;
        bitCount += 8;
        if (bitCount < codeBits)
        {
            bitBuffer = bitBuffer << 8 | egfk.cxxt[egfk.cxxv];
            egfk.cxxv++;
            bitCount += 8;
        }
        code = (short)((bitBuffer >> (bitCount - codeBits)) & codeMask);
        bitCount -= codeBits;
    }

    /// <summary>
    /// Least-significant-first variant: new bytes go above the bits held, the code is the low
    /// codeBits bits, and bitBuffer shifts right to drop them.
    /// </summary>
    private void GetCodeLsb(out short code)
    {
        bitBuffer |= egfk.cxxt[egfk.cxxv] << bitCount;
        egfk.cxxv++;
        bitCount += 8;
        if (bitCount < codeBits)
        {
            bitBuffer |= egfk.cxxt[egfk.cxxv] << bitCount;
            egfk.cxxv++;
            bitCount += 8;
        }
        code = (short)(bitBuffer & codeMask);
        bitBuffer >>= codeBits;
        bitCount -= codeBits;
    }

    /// <summary>
    /// Reports a string chain that disagrees with its Length through cxzf; callers leave the decode
    /// loop right after.
    /// </summary>
    private void ReportBadCode()
    {
        ErrorReporter2.cxzf(egfk, egfk.cxxx, egfk.cxxi, StringTable.cgza(1247455664), new object[]
        {
            egfk.cxxn,
            });
    }
    /// <summary>
    /// Dictionary entry: Value is the last byte of its string, Prefix the entry holding the rest
    /// (-1 for none), Length the string length, and FirstByte the first byte, which new entries
    /// copy without walking the chain.
    /// </summary>
    private struct CodeEntry
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Prefix;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public short Length;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte Value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte FirstByte;
    }
    /// <summary>
    /// Encoder slot: the packed (byte, prefix) Key, -1 when free, and the code given to that pair.
    /// </summary>
    private struct HashSlot
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Key;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public short Code;
    }
}

/// <summary>
/// Label with start and end values; only the label can change after construction, since the other
/// setters are private.
/// </summary>
internal sealed class TextSpan
{
    private string label;
    private int start;
    private int end;

    internal TextSpan(string label, int start, int end)
    {
        SetLabel(label);
        SetStart(start);
        SetEnd(end);
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }

    internal int GetStart()
    {
        return start;
    }

    private void SetStart(int value)
    {
        start = value;
    }

    internal int GetEnd()
    {
        return end;
    }

    private void SetEnd(int value)
    {
        end = value;
    }
}

/// <summary>
/// Pairs its own items list with the inherited bari collection; Reset empties both.
/// </summary>
internal sealed class ItemBuffer2 : ItemBase
{
    internal List<ItemBase> items = new List<ItemBase>();
    public ItemBuffer2()
    {
    }

    public void Reset()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i] = null;
        }
        items.Clear();
        bari.Clear();
    }

    /// <summary>
    /// Returns the first element of bari, or null when bari is empty.
    /// </summary>
    public ItemBase Peek()
    {
        if (bari.Count > 0)
        {
            return bari[0];
        }
        return null;
    }

    /// <summary>
    /// Counts items, less one when bari's first element is a different object from items' first.
    /// Example: 3 items with bari[0] the same object as items[0] give 3, otherwise 2.
    /// </summary>
    public int CountDistinct()
    {
        int count = items.Count;
        if (count > 0 && !ReferenceEquals(bari[0], items[0]))
        {
            count--;
        }
        return count;
    }
}

internal sealed partial class TweakableCipher : IStreamDecoder
{
    /// <summary>
    /// Remainder tables filled once by the static constructor: entry i holds i % 9, i % 17, i % 5
    /// and i % 3 for i from 0 to 79; e.g. at i = 20 they hold 2, 3, 0 and 2.
    /// </summary>
    private static readonly int[] mod9;
    private static readonly int[] mod17;
    private static readonly int[] mod5;
    private static readonly int[] mod3;
    /// <summary>
    /// Block size in bytes and in 64-bit words: 256, 512 and 1024 bits give 32, 64 and 128 bytes,
    /// or 4, 8 and 16 words.
    /// </summary>
    private readonly int blockSize;
    private readonly int wordCount;
    /// <summary>
    /// Scratch words that ProcessBlock converts into and processes in place.
    /// </summary>
    private readonly ulong[] currentBlock;
    /// <summary>
    /// Extended key of 2 * wordCount + 1 words: the key, a parity word at index wordCount, then the
    /// key again; the parity word stays 0 until a key is set.
    /// </summary>
    private readonly ulong[] keyWords;
    /// <summary>
    /// The core holds these same keyWords and tweakWords arrays, so later key or tweak changes
    /// reach it without rebuilding.
    /// </summary>
    private readonly TweakableCipher.CipherCore cipher;
    private bool forEncryption;
    static TweakableCipher()
    {
        mod9 = new int[80];
        mod17 = new int[mod9.Length];
        mod5 = new int[mod9.Length];
        mod3 = new int[mod9.Length];
        for (int i = 0; i < mod9.Length; i++)
        {
            mod17[i] = i % 17;
            mod9[i] = i % 9;
            mod5[i] = i % 5;
            mod3[i] = i % 3;
        }
    }

    /// <summary>
    /// Extended tweak of five words: the two tweak words, their XOR, then the two again.
    /// </summary>
    private readonly ulong[] tweakWords = new ulong[5];

    /// <summary>
    /// Sizes the arrays from the bit count and then picks the core; any size other than 256, 512 or
    /// 1024 throws ArgumentException. Example: 512 gives 64 bytes, 8 words and a 17-word key array.
    /// </summary>
    public TweakableCipher(int blockSizeBits)
    {
        blockSize = blockSizeBits / 8;
        wordCount = blockSize / 8;
        currentBlock = new ulong[wordCount];
        keyWords = new ulong[2 * wordCount + 1];
        switch (blockSizeBits)
        {
            case 256:
                cipher = new TweakableCipher.Cipher256Core(keyWords, tweakWords);
                return;
            case 512:
                cipher = new TweakableCipher.Cipher512Core(keyWords, tweakWords);
                return;
            case 1024:
                cipher = new TweakableCipher.Cipher1024Core(keyWords, tweakWords);
                return;
            default:
                throw new ArgumentException(StringTable.cgza(1246164047));
        }
    }

    /// <summary>
    /// Accepts TaggedBytes, which gives a key from its owner and a tweak from its data, or
    /// KeyMaterial6, which gives only a key; any other type throws with its type name in the
    /// message.
    /// </summary>
    public void Initialize(bool encrypting, ICipherParameters2 parameters)
    {
        byte[] key, tweak;
        if (parameters is TaggedBytes)
        {
            TaggedBytes tagged = (TaggedBytes)parameters;
            key = tagged.GetOwner().eiav();
            tweak = tagged.GetData();
        }
        else
        {
            if (parameters is KeyMaterial6)
            {
                key = ((KeyMaterial6)parameters).eiav();
                tweak = null;
            }
            else
            {
                throw new ArgumentException(StringTable.cgza(1246161910) + StringUtil.GetTypeName(parameters));
            }
        }
        ulong[] keyValues = null, tweakValues = null;
        // A key must be exactly blockSize bytes and a tweak 16 bytes, converted into wordCount and
        // 2 words; a missing one stays null, so SetKeyAndTweak keeps the value set before.
        if (key != null)
        {
            if (key.Length != blockSize)
            {
                throw new ArgumentException(StringTable.cgza(1246161850) + blockSize.ToString() + StringTable.cgza(1246161801));
            }
            ByteWordConverter.bxnj(key, 0, keyValues = new ulong[wordCount]);
        }
        if (tweak != null)
        {
            if (tweak.Length != 16)
            {
                throw new ArgumentException(StringTable.cgza(1246161787) + 16.ToString() + StringTable.cgza(1247532487));
            }
            ByteWordConverter.bxnj(tweak, 0, tweakValues = new ulong[2]);
        }
        SetKeyAndTweak(encrypting, keyValues, tweakValues);
    }

    /// <summary>
    /// Sets the direction every time but replaces key and tweak only when given, so a call with
    /// both null only switches between encryption and decryption.
    /// </summary>
    internal void SetKeyAndTweak(bool encrypting, ulong[] key, ulong[] tweak)
    {
        forEncryption = encrypting;
        if (key != null)
        {
            SetKey(key);
        }
        if (tweak != null)
        {
            SetTweak(tweak);
        }
    }

    /// <summary>
    /// Rejects a key of the wrong word count, then copies the key words to the front and XORs them
    /// all with a fixed constant into the parity word at index wordCount.
    /// </summary>
    private void SetKey(ulong[] key)
    {
        int expected;
        if (key.Length != wordCount)
        {
            string prefix = StringTable.cgza(1246161850);
            expected = wordCount;
            throw new ArgumentException(prefix + expected.ToString() + StringTable.cgza(1246161764));
        }
        keyWords[wordCount] = 2004413935125273122ul;
        for (int i = 0; i < wordCount; i++)
        {
            keyWords[i] = key[i];
            keyWords[wordCount] ^= keyWords[i];
        }
        // The second copy makes any index up to 2 * wordCount read the word at that index modulo
        // wordCount + 1; e.g. with 4 words, index 7 holds key word 2.
        Array.Copy(keyWords, 0, keyWords, wordCount + 1, wordCount);
    }

    /// <summary>
    /// The layout lets indices 0 to 4 read the word at index modulo 3: indices 3 and 4 repeat words
    /// 0 and 1.
    /// </summary>
    private void SetTweak(ulong[] tweak)
    {
        if (tweak.Length != 2)
        {
            throw new ArgumentException(StringTable.cgza(1246161750) + 2.ToString() + StringTable.cgza(1246161721));
        }
        tweakWords[0] = tweak[0];
        tweakWords[1] = tweak[1];
        tweakWords[2] = tweakWords[0] ^ tweakWords[1];
        tweakWords[3] = tweakWords[0];
        tweakWords[4] = tweakWords[1];
    }

    /// <summary>
    /// Name text followed by the block size in bits, e.g. 512.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string AlgorithmName()
    {
        return StringTable.cgza(1246161707) + (blockSize * 8).ToString();
    }

    public int Size()
    {
        return blockSize;
    }

    /// <summary>
    /// Checks that blockSize bytes fit at both offsets, converts the input into currentBlock, runs
    /// the core on that array in place, converts it back into output, and returns the bytes
    /// processed.
    /// </summary>
    public int ProcessBlock(byte[] input, int inOffset, byte[] output, int outOffset)
    {
        ArgumentChecker.efme(input, inOffset, blockSize, StringTable.cgza(1247082355));
        ArgumentChecker.efmf(output, outOffset, blockSize, StringTable.cgza(1247080644));
        ByteWordConverter.bxnj(input, inOffset, currentBlock);
        ProcessWords(currentBlock, currentBlock);
        ByteWordConverter.bxnj(currentBlock, output, outOffset);
        return blockSize;
    }

    internal int ProcessWords(ulong[] input, ulong[] output)
    {
        // A parity word of 0 counts as no key set, which is the state of a new instance, so
        // processing before SetKey throws InvalidOperationException.
        if (keyWords[wordCount] == 0ul)
        {
            throw new InvalidOperationException(StringTable.cgza(1246161690));
        }
        if (input.Length != wordCount)
        {
            throw new CipherException(StringTable.cgza(1247082355));
        }
        if (output.Length != wordCount)
        {
            throw new LengthException(StringTable.cgza(1247080644));
        }
        if (forEncryption)
        {
            cipher.EncryptWords(input, output);
        }
        else
        {
            cipher.DecryptWords(input, output);
        }
        return wordCount;
    }

    /// <summary>
    /// Rotates left by shift bits and then XORs with mask; XorRotateRight with the same shift and
    /// mask undoes it, e.g. 1 rotated left by 1 with mask 0 gives 2, and XorRotateRight of 2 by 1
    /// gives 1 back.
    /// </summary>
    private static ulong RotateLeftXor(ulong value, int shift, ulong mask)
    {
        return (value << shift | value >> 64 - shift) ^ mask;
    }

    private static ulong XorRotateRight(ulong value, int shift, ulong mask)
    {
        ulong mixed = value ^ mask;
        return mixed >> shift | mixed << 64 - shift;
    }

    /// <summary>
    /// Base for the size-specific cores; it stores references to the owner's key and tweak arrays.
    /// </summary>
    private abstract class CipherCore
    {
        protected readonly ulong[] tweakRef;
        protected readonly ulong[] keyWordsRef;
        internal abstract void EncryptWords(ulong[] input, ulong[] output);

        internal abstract void DecryptWords(ulong[] input, ulong[] output);

        protected CipherCore(ulong[] keyWords, ulong[] tweak)
        {
            keyWordsRef = keyWords;
            tweakRef = tweak;
        }
    }
    private sealed partial class Cipher256Core : TweakableCipher.CipherCore
    {
        public Cipher256Core(ulong[] keyWords, ulong[] tweak)
        : base(keyWords, tweak)
        {
        }
    }
    private sealed partial class Cipher512Core : TweakableCipher.CipherCore
    {
        internal Cipher512Core(ulong[] keyWords, ulong[] tweak)
        : base(keyWords, tweak)
        {
        }
    }
    private sealed partial class Cipher1024Core : TweakableCipher.CipherCore
    {
        public Cipher1024Core(ulong[] keyWords, ulong[] tweak)
        : base(keyWords, tweak)
        {
        }
    }
}
