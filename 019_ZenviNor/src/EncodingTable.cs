/*
 * Maps integer codes to IntValueQuad entries keyed by each entry's first value. Lookups try the
 * exact code first and, when symbol fallback is on, retry once with the code mapped through
 * SymbolCodec. The GetOrDefault, FindByKey and FindByShortKey methods fall back to a shared chain
 * when nothing matches. That chain may create and cache a default entry, so a lookup can change
 * later results.
 */
using System;
using System.Collections.Generic;

internal sealed class EncodingTable
{
    private IntValueQuad defaultEntry;
    private bool useSymbolFallback;
    private readonly Dictionary<int, IntValueQuad> entries = new Dictionary<int, IntValueQuad>();

    public EncodingTable(bool useSymbolFallback)
    {
        this.useSymbolFallback = useSymbolFallback;
    }

    /// <summary>
    /// The getter returns null on a miss. The setter stores under the given code, which need not
    /// equal the entry's first value.
    /// </summary>
    public IntValueQuad this[int code]
    {
        get
        {
            IntValueQuad entry;
            if (entries.TryGetValue(code, out entry))
            {
                return entry;
            }

            // Only one remapped retry is made: codes that SymbolCodec reports as private-use are
            // decoded, and all others are encoded. A failed TryGetValue leaves entry null.
            if (useSymbolFallback)
            {
                if (SymbolCodec.IsPrivateUseChar(code))
                {
                    entries.TryGetValue((int)SymbolCodec.DecodeCharCode(code), out entry);
                }
                else
                {
                    entries.TryGetValue((int)SymbolCodec.EncodeCharCode(code), out entry);
                }

                return entry;
            }

            return null;
        }
        set
        {
            entries[code] = value;
        }
    }

    public int Count()
    {
        return entries.Count;
    }

    public void Add(IntValueQuad entry)
    {
        // An entry whose first value is already present replaces the older one.
        entries[entry.GetFirstValue()] = entry;
    }

    public IntValueQuad GetDefault()
    {
        return defaultEntry;
    }

    public void SetDefault(IntValueQuad entry)
    {
        defaultEntry = entry;
    }

    public IntValueQuad GetOrDefault(int code)
    {
        IntValueQuad entry = this[code];
        if (entry != null)
        {
            return entry;
        }

        return ResolveFallback();
    }

    public IntValueQuad FindByKey(int key)
    {
        // A linear scan that returns the first match in dictionary enumeration order.
        foreach (IntValueQuad entry in entries.Values)
        {
            if (entry.GetSecondValue() == key)
            {
                return entry;
            }
        }

        return ResolveFallback();
    }

    public IntValueQuad FindByShortKey(int key)
    {
        foreach (IntValueQuad entry in entries.Values)
        {
            // The key is cut to 16 bits before comparing, so 65601 matches an entry whose second
            // value is 65.
            if (entry.GetSecondValue() == (ushort)key)
            {
                return entry;
            }
        }

        return ResolveFallback();
    }

    private IntValueQuad ResolveFallback()
    {
        // The order is an explicit default, then the entry for code 32 (through the indexer, so
        // symbol fallback applies), then a default built from the first stored entry.
        IntValueQuad entry = defaultEntry;
        if (entry != null)
        {
            return entry;
        }

        entry = this[32];
        if (entry != null)
        {
            return entry;
        }

        IEnumerator<IntValueQuad> enumerator = entries.Values.GetEnumerator();
        enumerator.MoveNext();
        if (enumerator.Current != null)
        {
            // The built entry takes 50 and 0 as its first two values and copies the third and
            // fourth values. It is cached, so later fallbacks return it without rebuilding.
            defaultEntry = new IntValueQuad(50, 0, enumerator.Current.GetThirdValue(), enumerator.Current.GetFourthValue());
            return defaultEntry;
        }

        // An empty table has no current entry after MoveNext, so every fallback ends here.
        throw new InvalidOperationException(ResourceStrings2.GetString(-923521146));
    }
}
