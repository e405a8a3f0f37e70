/// <summary>
/// Maps characters to CharacterInfo entries, with lookups that can retry through a private-use
/// offset variant and fall back to a set fallback or the space entry. Add stores every entry in the
/// hashtable but lists only entries with a non-zero index in GetKeys, and Find treats index zero as
/// absent.
/// </summary>
[System.Serializable]
internal sealed class CharacterSet
{
    private readonly System.Collections.Hashtable symbols = new System.Collections.Hashtable();
    /// <summary>
    /// Symbols with a non-zero index, in Add order. Repeated Add calls for one symbol append it
    /// again, and the indexer setter never touches this list.
    /// </summary>
    private readonly System.Collections.Generic.List<char> indexedSymbols = new System.Collections.Generic.List<char>();
    private CharacterInfo fallback;
    private bool usePrivateUse;
    public CharacterSet(bool usePrivateUse)
    {
        this.usePrivateUse = usePrivateUse;
    }
    [System.Runtime.CompilerServices.IndexerName("Symbol")]
    public CharacterInfo this[char symbol]
    {
        get
        {
            CharacterInfo info = (CharacterInfo)symbols[(object)symbol];
            if (info != null)
            {
                return info;
            }
            // When the direct lookup misses, private-use mode retries once: a private-use char is
            // looked up with its offset stripped, and any other char with the offset added.
            if (usePrivateUse)
            {
                if (PrivateUseCharCodec.IsPrivateUseChar(symbol))
                {
                    return (CharacterInfo)symbols[(object)PrivateUseCharCodec.StripPrivateUseOffset(symbol)];
                }
                return (CharacterInfo)symbols[(object)PrivateUseCharCodec.AddPrivateUseOffset(symbol)];
            }
            return null;
        }

        set
        {
            symbols[(object)symbol] = (object)value;
        }
    }
    public int Count()
    {
        return symbols.Count;
    }
    public char[] GetKeys()
    {
        return indexedSymbols.ToArray();
    }
    public void Add(CharacterInfo info)
    {
        symbols[(object)info.GetSymbol()] = (object)info;
        if (info.GetIndex() != 0)
        {
            indexedSymbols.Add(info.GetSymbol());
        }
    }
    public CharacterInfo Fallback()
    {
        return fallback;
    }
    public void SetFallback(CharacterInfo info)
    {
        fallback = info;
    }
    /// <summary>
    /// Entries whose index is zero count as missing, so Find returns the fallback for them as well
    /// as for unknown chars.
    /// </summary>
    public CharacterInfo Find(char symbol)
    {
        CharacterInfo info = this[symbol];
        if (info != null)
        {
            if (info.GetIndex() != 0)
            {
                return info;
            }
        }
        return ResolveFallback();
    }
    /// <summary>
    /// Linear scan of the hashtable values. If several entries share a code, the one returned
    /// depends on hashtable enumeration order.
    /// </summary>
    public CharacterInfo FindByCode(int code)
    {
        foreach (CharacterInfo info in symbols.Values)
        {
            if (info.GetIndex() != code)
            {
                continue;
            }
            return info;
        }
        return ResolveFallback();
    }
    /// <summary>
    /// Tries the explicit fallback first, then the space entry through the indexer, so the
    /// private-use retry applies there too. It throws InvalidOperationException only when both are
    /// missing.
    /// </summary>
    private CharacterInfo ResolveFallback()
    {
        CharacterInfo info = fallback;
        if (info != null)
        {
            return info;
        }
        info = this[' '];
        if (info != null)
        {
            return info;
        }
        throw new System.InvalidOperationException(ResourceStrings2.GetString(-923521146));
    }
}
