/*
 * Wraps a TwoArgumentSpec and exposes its name, timestamp, raw bytes and extensions. When the
 * record is built as indirect, it also takes a derived AlternateKey from the extension stored
 * under AlertData.bozi. That value is computed once in the constructor and then only returned.
 * Equality and hashing depend only on the wrapped spec, and the hash is cached after first use.
 * ToString renders the header fields, then one line per extension.
 */
using System;

internal sealed class FileRecord : ResourceAccessorBase
{
    private TwoArgumentSpec spec;

    /// <summary>
    /// Only when this is true does LoadCachedInfo look at the extensions; otherwise cachedInfo is
    /// null.
    /// </summary>
    private bool isIndirect;

    /// <summary>
    /// Fallback used only when the record is indirect and has no AlertData.bozi extension.
    /// </summary>
    private AlternateKey previousInfo;

    private AlternateKey cachedInfo;

    /// <summary>
    /// The flag and hashCode together form a lazily filled cache. Equals reads them only as a quick
    /// reject when both records have already computed their hash.
    /// </summary>
    private volatile bool hashCodeComputed;

    private volatile int hashCode;

    /// <summary>
    /// This form leaves isIndirect false, so cachedInfo is always null.
    /// </summary>
    public FileRecord(TwoArgumentSpec spec)
    {
        this.spec = spec;
        cachedInfo = LoadCachedInfo();
    }

    public FileRecord(TwoArgumentSpec spec, bool isIndirect, AlternateKey previousInfo)
    {
        this.spec = spec;
        this.isIndirect = isIndirect;
        this.previousInfo = previousInfo;
        // Must run after isIndirect and previousInfo are assigned, because LoadCachedInfo reads
        // both. Done earlier, it would always see false and return null.
        cachedInfo = LoadCachedInfo();
    }

    /// <summary>
    /// Gives null for a direct record and previousInfo when the extension is absent. Otherwise it
    /// parses the extension as a list and converts the first item whose aajr() is 4.
    /// </summary>
    private AlternateKey LoadCachedInfo()
    {
        if (!isIndirect)
        {
            return null;
        }
        BlobValue value = afwm(AlertData.bozi);
        if (value == null)
        {
            return previousInfo;
        }
        try
        {
            AreaReference[] array = ElementList3.FromObject(StructureConverter.ToStructured(value)).CopyItems();
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i].aajr() == 4)
                {
                    return AlternateKey.noh(array[i].aajs());
                }
            }
        }
        catch (Exception)
        {
        }
        // Reached when no item has tag 4 or when parsing threw. Both cases give null, not
        // previousInfo.
        return null;
    }

    public AlternateKey GetCachedInfo()
    {
        return cachedInfo;
    }

    protected override AlertData GetTargetType()
    {
        return spec.GetExtra();
    }

    /// <summary>
    /// Any failure is rethrown as ConvertError carrying the full text of the original exception, so
    /// callers handle one exception type.
    /// </summary>
    public byte[] GetRawBytes()
    {
        try
        {
            return spec.TrySerialize();
        }
        catch (Exception ex)
        {
            throw new ConvertError(ex.ToString());
        }
    }

    public BigNumber2 GetNameInfo()
    {
        return spec.GetKind().abwx();
    }

    public DateTime GetTimestamp()
    {
        return spec.GetOptions().ltf();
    }

    public bool HasTargetType()
    {
        return spec.GetExtra() != null;
    }

    public override bool Equals(object obj)
    {
        if (this == obj)
        {
            return true;
        }
        if (!(obj is FileRecord other))
        {
            return false;
        }
        // Differing cached hashes prove the specs differ, which skips the full comparison. If
        // either side has not computed its hash yet, the spec comparison decides.
        if (hashCodeComputed && other.hashCodeComputed && hashCode != other.hashCode)
        {
            return false;
        }
        // isIndirect, previousInfo and cachedInfo are ignored, so records with equal specs compare
        // equal even if their cached info differs. This keeps Equals consistent with GetHashCode.
        return spec.Equals(other.spec);
    }

    public override int GetHashCode()
    {
        if (!hashCodeComputed)
        {
            // hashCode is written before the volatile flag, so a thread that sees the flag set
            // also sees the stored value.
            hashCode = spec.GetHashCode();
            hashCodeComputed = true;
        }
        return hashCode;
    }

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        string newLine = StreamUtil.ayla;
        stringBuilder.Append(StringPool.Lookup(-188448907)).Append(GetNameInfo()).Append(newLine);
        stringBuilder.Append(StringPool.Lookup(-188448939)).Append(GetTimestamp())
            .Append(newLine);
        stringBuilder.Append(StringPool.Lookup(-188448971)).Append(GetCachedInfo())
            .Append(newLine);
        AlertData extensions = spec.GetExtra();
        if (extensions != null)
        {
            System.Collections.IEnumerator enumerator = extensions.bpae().GetEnumerator();
            // MoveNext is called once before the do-while so that the extensions heading is
            // written only when at least one identifier exists.
            if (enumerator.MoveNext())
            {
                stringBuilder.Append(StringPool.Lookup(-188449003)).Append(newLine);
                do
                {
                    ObjectIdentifier oid = (ObjectIdentifier)enumerator.Current;
                    EffectEntry entry = extensions.bpad(oid);
                    // An entry with no value contributes only an empty line.
                    if (entry.acai() != null)
                    {
                        Asn1Object asn1Object = StructureConverter.ToStructured(entry.acai());
                        stringBuilder.Append(StringPool.Lookup(-188450273)).Append(entry.acah())
                            .Append(StringPool.Lookup(-187833207));
                        try
                        {
                            // Two identifiers get dedicated renderings; any other is shown as its
                            // identifier followed by a generic dump of the value.
                            if (oid.Equals(AlertData.bozd))
                            {
                                stringBuilder.Append(new StatusLabel(ItemFactory.arhj(asn1Object)));
                            }
                            else if (oid.Equals(AlertData.bozi))
                            {
                                stringBuilder.Append(StringPool.Lookup(-188448792)).Append(ElementList3.FromObject((ElementSet)asn1Object));
                            }
                            else
                            {
                                stringBuilder.Append(oid.GetIdentifier());
                                stringBuilder.Append(StringPool.Lookup(-188450108)).Append(ObjectTreeDumper.FormatEntry(asn1Object));
                            }
                            stringBuilder.Append(newLine);
                            // In a do-while, continue jumps to the MoveNext condition, which
                            // advances the loop and skips the blank line below.
                            continue;
                        }
                        catch (Exception)
                        {
                            // A rendering failure yields the identifier and a fixed marker instead
                            // of the value. Text already appended for this entry stays in the
                            // output.
                            stringBuilder.Append(oid.GetIdentifier());
                            stringBuilder.Append(StringPool.Lookup(-188450108)).Append(StringPool.Lookup(-188450092)).Append(newLine);
                            continue;
                        }
                    }
                    stringBuilder.Append(newLine);
                }
                while (enumerator.MoveNext());
            }
        }
        return stringBuilder.ToString();
    }
}
