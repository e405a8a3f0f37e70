/*
 * Serves as the base for a format provider that takes an incoming parameter map, settles on a
 * level and key sizes, and builds the outgoing parameter map. Payload(DataPayload) must run first
 * because nearly every method reads context. Payload(IDictionary) then parses the peer's
 * parameters into fields. Version() picks acceptedLevel, which Blobs(), Context() and Flags() all
 * depend on. Blobs() and Info(IDictionary) both write into the one shared entries dictionary.
 * Commit() clears the negotiated state so the instance can negotiate again. The small virtual
 * hooks return conservative defaults, and subclasses override them to switch features on.
 */
using System;

internal abstract class FormatProviderBase : ProviderBase3, IExtendedRecord, IDocumentPart2
{
    protected DataPayload context;

    protected int[] requiredIds;

    protected EffectFormat[] keys;

    /// <summary>
    /// Blobs() returns this same instance rather than a copy, and Commit() clears it in place. A
    /// caller that keeps the reference will see it change.
    /// </summary>
    protected readonly System.Collections.Generic.IDictionary<int, byte[]> entries = new System.Collections.Generic.Dictionary<int, byte[]>();

    protected int[] offsets;

    protected System.Collections.Generic.IDictionary<int, byte[]> parameters;

    protected bool permissionsRequested;

    protected short lengthCode;

    protected bool usesExtended;

    protected bool hasCodeList;

    protected wyn defaultKey;

    protected System.Collections.Generic.IList<arh> recipientList;

    protected System.Collections.Generic.IList<ryj> ownerList;

    /// <summary>
    /// A value of -1 means no level has been accepted yet. Commit() resets it to -1, and Version()
    /// sets it through AcceptKeyLevel.
    /// </summary>
    protected int acceptedLevel;

    protected System.Collections.Generic.IList<ByteSequence3> candidateRecipients;

    protected ByteSequence3 selectedRecipient;

    public abstract IResultProvider Options();

    public FormatProviderBase(IBitSetReader d)
        : base(d)
    {
    }

    protected virtual bool AllowsDefaultKeys()
    {
        return true;
    }

    protected virtual bool AllowsPermissions()
    {
        return true;
    }

    protected virtual bool UsesExtendedKeys()
    {
        return false;
    }

    protected virtual bool UsesSaltedHash()
    {
        return false;
    }

    protected virtual bool UsesRecipientList()
    {
        return false;
    }

    protected virtual string GetErrorMessage()
    {
        return StringTable2.Lookup(-2077833612);
    }

    protected virtual int GetMinimumKeyBits()
    {
        return vvw.eqjl(25);
    }

    protected virtual int GetMaximumKeyBits()
    {
        return vvw.eqjn(260);
    }

    /// <summary>
    /// Takes the largest vvw.eqjl value across the body's entries. For example, if eqjl gives 23
    /// and 25 for the two entries, the result is 25. An empty array gives 0; only a null array
    /// falls back to GetMinimumKeyBits().
    /// </summary>
    protected virtual int ComputeMinKeyLength()
    {
        int num = 0;
        int[] array = context.Body().aimi();
        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                num = Math.Max(num, vvw.eqjl(array[i]));
            }
        }
        else
        {
            num = GetMinimumKeyBits();
        }
        return num;
    }

    /// <summary>
    /// Takes the largest vvw.eqjn value, but keeps it only if at least one entry passes vvw.eqju.
    /// Otherwise the computed maximum is thrown away and GetMaximumKeyBits() is used. This fallback
    /// also applies when the array is null or empty.
    /// </summary>
    protected virtual int ComputeMaxKeyLength()
    {
        int val = 0;
        bool flag = false;
        int[] array = context.Body().aimi();
        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                flag |= vvw.eqju(array[i]);
                val = Math.Max(val, vvw.eqjn(array[i]));
            }
        }
        if (!flag)
        {
            val = GetMaximumKeyBits();
        }
        return val;
    }

    protected virtual System.Collections.Generic.IList<ByteSequence3> GetSubFilters()
    {
        return null;
    }

    /// <summary>
    /// A candidate level d is compatible only if all four checks pass: d appears in
    /// context.Third(); the minimum length e meets IsValidFlag(d); the maximum length x meets
    /// fuj.bjrx(d); and d appears in the supported list y.
    /// </summary>
    protected virtual bool IsCompatibleConfig(int d, int e, int x, System.Collections.Generic.IList<short> y)
    {
        if (ArrayHelper.awyf(d, context.Third()) && e >= ValueValidator2.IsValidFlag(d) && x >= fuj.bjrx(d))
        {
            return ArrayHelper.awyf(d, y);
        }
        return false;
    }

    protected virtual bool SupportsFallback()
    {
        return false;
    }

    /// <summary>
    /// The base records every level it is offered and accepts it. Overrides can refuse a level so
    /// that Version() moves on to the next candidate.
    /// </summary>
    protected virtual bool AcceptKeyLevel(int d)
    {
        acceptedLevel = d;
        return true;
    }

    /// <summary>
    /// Returns the first entry, in array order, whose eqjn reaches d. This is the first fit, not
    /// the smallest fit. If no entry passes eqju (which includes a null or empty array), d goes to
    /// MapLengthToKey. If some entry passed eqju but none was large enough, the result is -1.
    /// </summary>
    protected virtual int SelectKeyLength(int d)
    {
        bool flag = false;
        int[] array = context.Body().aimi();
        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                int i2 = array[i];
                flag |= vvw.eqju(i2);
                if (vvw.eqjn(i2) >= d)
                {
                    return i2;
                }
            }
        }
        if (!flag)
        {
            return MapLengthToKey(d);
        }
        return -1;
    }

    /// <summary>
    /// Maps a length to a fixed code by thresholds: up to 2048 gives 256, 3072 gives 257, 4096
    /// gives 258, 6144 gives 259, and 8192 gives 260. Anything larger gives -1. For example, 3000
    /// is above 2048 but not above 3072, so it gives 257.
    /// </summary>
    protected virtual int MapLengthToKey(int d)
    {
        if (d > 2048)
        {
            if (d > 3072)
            {
                if (d > 4096)
                {
                    if (d > 6144)
                    {
                        if (d > 8192)
                        {
                            return -1;
                        }
                        return 260;
                    }
                    return 259;
                }
                return 258;
            }
            return 257;
        }
        return 256;
    }

    /// <summary>
    /// Unlike SelectKeyLength, only a null array goes to MapRevisionToLength. An empty array, or
    /// one with no entry whose eqjl reaches d, gives -1.
    /// </summary>
    protected virtual int SelectRevisionLength(int d)
    {
        int[] array = context.Body().aimi();
        if (array == null)
        {
            return MapRevisionToLength(d);
        }
        for (int i = 0; i < array.Length; i++)
        {
            int num = array[i];
            if (vvw.eqjl(num) >= d)
            {
                return num;
            }
        }
        return -1;
    }

    /// <summary>
    /// Thresholds: up to 256 gives 23, up to 384 gives 24, up to 521 gives 25, and anything larger
    /// gives -1. For example, 300 gives 24.
    /// </summary>
    protected virtual int MapRevisionToLength(int d)
    {
        if (d > 256)
        {
            if (d > 384)
            {
                if (d > 521)
                {
                    return -1;
                }
                return 25;
            }
            return 24;
        }
        return 23;
    }

    /// <summary>
    /// If the subclass offers no sub-filters, there is nothing to match and the result is null. If
    /// it offers some but none appears among the peer's candidates, the method throws code 120.
    /// </summary>
    protected virtual ByteSequence3 ResolveRecipient()
    {
        System.Collections.Generic.IList<ByteSequence3> list = GetSubFilters();
        if (list == null || list.Count < 1)
        {
            return null;
        }
        ByteSequence3 val = FindFirstCommon(candidateRecipients, list);
        if (val == null)
        {
            throw new CodecException2(120);
        }
        return val;
    }

    /// <summary>
    /// Walks e, not d, so the first match follows the order of the second list. ResolveRecipient
    /// passes the subclass's sub-filters as that list, so their preference order wins. Matching
    /// uses the list's Contains, which relies on ByteSequence3 equality.
    /// </summary>
    protected virtual ByteSequence3 FindFirstCommon(System.Collections.Generic.IList<ByteSequence3> d, System.Collections.Generic.IList<ByteSequence3> e)
    {
        foreach (ByteSequence3 item in e)
        {
            if (d.Contains(item))
            {
                return item;
            }
        }
        return null;
    }

    protected virtual bool RequiresRecipient()
    {
        return true;
    }

    protected virtual bool PrefersSecondaryList()
    {
        return false;
    }

    protected virtual short[] GetSecondaryList()
    {
        return null;
    }

    protected virtual byte[] GetExtraBytes()
    {
        return null;
    }

    /// <summary>
    /// Must be called before anything that reads context, keys or requiredIds.
    /// </summary>
    public virtual void Payload(DataPayload d)
    {
        context = d;
        keys = GetDefaultItems();
        requiredIds = GetRequiredIds();
    }

    public override EffectFormat[] Items()
    {
        return keys;
    }

    public override int[] Indexes()
    {
        return requiredIds;
    }

    /// <summary>
    /// Resets only the negotiated fields. context, keys, requiredIds, candidateRecipients,
    /// recipientList and ownerList keep their values.
    /// </summary>
    public override void Commit()
    {
        base.Commit();
        offsets = null;
        parameters = null;
        permissionsRequested = false;
        lengthCode = 0;
        usesExtended = false;
        hasCodeList = false;
        defaultKey = null;
        acceptedLevel = -1;
        selectedRecipient = null;
        entries.Clear();
    }

    public virtual IEncryptionKey Payload(byte[] d)
    {
        return null;
    }

    public virtual byte[] Payload()
    {
        return null;
    }

    public virtual RecordEntry2 Payload(System.Collections.Generic.IList<ItemOption> d)
    {
        return null;
    }

    public virtual void Payload(IEncryptionKey d)
    {
    }

    public virtual void Payload(EffectFormat d)
    {
    }

    /// <summary>
    /// Passing false skips the check. With true, the first context format must belong to either the
    /// combining group or the special group, otherwise the method throws code 80. If the largest
    /// combining (or smallest special) item in Items() ranks above that first format, it throws
    /// code 86. If no such item is found, the check passes.
    /// </summary>
    public virtual void Payload(bool d)
    {
        if (!d)
        {
            return;
        }
        EffectFormat[] array = Items();
        EffectFormat first = context.First();
        EffectFormat val;
        if (first.IsCombiningGroup())
        {
            val = EffectFormat.FindLargestCombining(array);
        }
        else
        {
            if (!first.IsSpecialGroup())
            {
                throw new CodecException2(80);
            }
            val = EffectFormat.FindSmallestSpecial(array);
        }
        if (val != null && val.IsGreaterThan(first))
        {
            throw new CodecException2(86);
        }
    }

    public virtual void Payload(int[] d)
    {
        offsets = d;
    }

    /// <summary>
    /// A null map is stored but returns early, so the derived fields keep whatever values they had
    /// before. The recipient is resolved here only when RequiresRecipient() is true; otherwise
    /// Info(IDictionary) resolves it later.
    /// </summary>
    public virtual void Payload(System.Collections.Generic.IDictionary<int, byte[]> d)
    {
        parameters = d;
        if (d == null)
        {
            return;
        }
        candidateRecipients = DictionaryFill.bkyg(d);
        if (RequiresRecipient() && candidateRecipients != null && candidateRecipients.Count > 0)
        {
            selectedRecipient = ResolveRecipient();
        }
        permissionsRequested = DictionaryFill.bkzo(d);
        usesExtended = DictionaryFill.bkzs(d);
        recipientList = DictionaryFill.bkzg(d);
        ownerList = DictionaryFill.bkzl(d);
        hasCodeList = DictionaryFill.bkzi(d) != null;
        defaultKey = DictionaryFill.bkzf(d);
        lengthCode = DictionaryFill.bkyt(d);
        // A negative lengthCode means no length was requested. A non-negative value must pass
        // RangeChecker.azqq or the method throws code 47.
        if (lengthCode >= 0 && !RangeChecker.azqq(lengthCode))
        {
            throw new CodecException2(47);
        }
    }

    /// <summary>
    /// Returns the first of context's items, in context order, that also appears in Items(). If
    /// there is none, it throws code 70.
    /// </summary>
    public virtual EffectFormat Info()
    {
        EffectFormat[] array = Items();
        foreach (EffectFormat item in context.Items())
        {
            if (EffectFormat.ContainsAny(array, item))
            {
                return item;
            }
        }
        throw new CodecException2(70);
    }

    public virtual int[] Indices()
    {
        // A new array is built on every call, so callers may change it without affecting later
        // calls.
        return new int[7] { 29, 30, 23, 24, 256, 257, 258 };
    }

    /// <summary>
    /// Takes one of two paths depending on the body's ainc() format. On the first path, ArrayHelper
    /// picks a single level directly. On the second, every candidate from offsets and Indexes() is
    /// screened with IsCompatibleConfig, and the min and max lengths are computed once beforehand.
    /// In either case the level must also pass AcceptKeyLevel. If nothing qualifies, the method
    /// throws code 40.
    /// </summary>
    public virtual int Version()
    {
        BodyBlock body = context.Body();
        EffectFormat format = body.ainc();
        if (ArrayHelper.awyi(format))
        {
            int level = ArrayHelper.awyf(format, offsets, Indexes(), SupportsFallback());
            if (level >= 0 && AcceptKeyLevel(level))
            {
                return level;
            }
        }
        else
        {
            System.Collections.Generic.IList<short> supported = ArrayHelper.awyf(body.aimg());
            int minLength = ComputeMinKeyLength();
            int maxLength = ComputeMaxKeyLength();
            foreach (int candidate in ArrayHelper.awyf(offsets, Indexes(), SupportsFallback()))
            {
                if (IsCompatibleConfig(candidate, minLength, maxLength, supported) && AcceptKeyLevel(candidate))
                {
                    return candidate;
                }
            }
        }
        throw new CodecException2(40, GetErrorMessage());
    }

    public virtual System.Collections.Generic.IDictionary<int, byte[]> Blobs()
    {
        // When flag is true, all of the optional feature entries below are skipped, and code 1 is
        // refused in the options and secondary-list choices further down.
        bool flag = ArrayHelper.awyj((IPacket)context);
        if (!flag)
        {
            if (permissionsRequested && AllowsPermissions() && ArrayHelper.awym(acceptedLevel))
            {
                DictionaryFill.bkya(entries);
            }
            if (usesExtended && UsesSaltedHash())
            {
                DictionaryFill.bkye(entries);
            }
            if (hasCodeList && ValueValidator2.IsKnownCode(acceptedLevel))
            {
                DictionaryFill.bkya(entries, new short[1]);
            }
            // These two branches are exclusive. Entry 17 (for the recipient list) takes priority,
            // so entry 5 (for the default key) is added only when the recipient-list branch does
            // not apply.
            if (recipientList != null && UsesExtendedKeys())
            {
                DictionaryFill.bkxx(entries, 17);
            }
            else if (defaultKey != null && AllowsDefaultKeys())
            {
                DictionaryFill.bkxx(entries, 5);
            }
            if (ownerList != null && UsesRecipientList())
            {
                DictionaryFill.bkyf(entries);
            }
        }
        // The requested length is echoed back only if it passed the same range check
        // Payload(IDictionary) applied. A negative value means it was absent.
        if (lengthCode >= 0 && RangeChecker.azqq(lengthCode))
        {
            DictionaryFill.bkxy(entries, lengthCode);
        }
        short[] array = DictionaryFill.bkza(parameters);
        if (array != null)
        {
            IResultProvider val = Options();
            if (val != null)
            {
                short num = val.GetResult().dmmt();
                if (1 == num && flag)
                {
                    throw new CodecException2(80, StringTable2.Lookup(-2077833589));
                }
                // The value chosen by Options() must be one the peer offered. Otherwise the method
                // throws code 43 instead of sending a value the peer cannot accept.
                if (!ByteArrayHelper.achx(array, num))
                {
                    throw new CodecException2(43);
                }
                DictionaryFill.bkxz(entries, num);
            }
        }
        short[] array2 = DictionaryFill.bkyj(parameters);
        if (array2 != null)
        {
            short[] array3 = GetSecondaryList();
            if (array3 != null)
            {
                short[] array4;
                short[] array5;
                // PrefersSecondaryList decides whose order is followed. The chosen entry is the
                // first one in array4 that also appears in array5. For example, with array2
                // {3,1,2}, array3 {2,1} and no preference, the result is 1. If flag is true, 1 is
                // skipped and the result becomes 2.
                if (PrefersSecondaryList())
                {
                    array4 = array3;
                    array5 = array2;
                }
                else
                {
                    array4 = array2;
                    array5 = array3;
                }
                short num2 = -1;
                for (int i = 0; i < array4.Length; i++)
                {
                    short num3 = array4[i];
                    if (!(1 == num3 && flag) && ByteArrayHelper.achx(array5, num3))
                    {
                        num2 = num3;
                        break;
                    }
                }
                // -1 serves as the no-match marker. If no common entry is found, the method throws
                // code 43.
                if (num2 == -1)
                {
                    throw new CodecException2(43);
                }
                DictionaryFill.bkxx(entries, num2);
            }
        }
        return entries;
    }

    /// <summary>
    /// When a recipient is selected, it is written into the caller's map d. When none is selected,
    /// key 16 is removed from d. The extra bytes, however, go into the shared entries map, not into
    /// d.
    /// </summary>
    public virtual void Info(System.Collections.Generic.IDictionary<int, byte[]> d)
    {
        if (!RequiresRecipient() && candidateRecipients != null && candidateRecipients.Count > 0)
        {
            selectedRecipient = ResolveRecipient();
        }
        if (selectedRecipient == null)
        {
            d.Remove(16);
        }
        else
        {
            DictionaryFill.bkxx(d, selectedRecipient);
        }
        if (EffectFormat.ReservedMarkerFD.HasSameCode(context.Third()) && parameters != null && parameters.ContainsKey(54))
        {
            byte[] array = GetExtraBytes();
            if (array != null)
            {
                DictionaryFill.bkxx(entries, array);
            }
        }
    }

    public virtual System.Collections.Generic.IList<CachedImage> Tags()
    {
        return null;
    }

    public virtual TypedValueEnvelope Extra()
    {
        return null;
    }

    public virtual KeyPayload Footer()
    {
        return null;
    }

    public virtual IByteTransform Style()
    {
        return null;
    }

    public virtual PackedResource Policy()
    {
        return null;
    }

    /// <summary>
    /// Uses acceptedLevel, so Version() must have succeeded first. A -1 returned by SelectKeyLength
    /// is passed straight on to fuj.bjrw.
    /// </summary>
    public virtual NodeReference Context()
    {
        int num = fuj.bjrx(acceptedLevel);
        int num2 = SelectKeyLength(num);
        return fuj.bjrw(context, num2);
    }

    /// <summary>
    /// Mirrors Context(): it depends on acceptedLevel from Version() and passes the result of
    /// SelectRevisionLength, including -1, on to CreateValidated.
    /// </summary>
    public virtual FlagSet3 Flags()
    {
        int num = ValueValidator2.IsValidFlag(acceptedLevel);
        int num2 = SelectRevisionLength(num);
        return ValueValidator2.CreateValidated(context, num2);
    }

    public virtual void Payload(System.Collections.Generic.IList<CachedImage> d)
    {
        // Any non-null list, even an empty one, is refused with code 10.
        if (d != null)
        {
            throw new CodecException2(10);
        }
    }

    public virtual void Payload(ContentEncryptor d)
    {
        // The base provider supports no content encryptor; every call throws code 80.
        throw new CodecException2(80);
    }

    public virtual StreamPayload Meta()
    {
        return new StreamPayload(0L, ArrayHelper.awxy);
    }
}
