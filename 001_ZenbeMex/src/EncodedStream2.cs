/*
 * Stores a filter name plus the output of BlobHasher.ComputeHash over some bytes, and reads and
 * writes both as one XML element together with three settings objects. SetData and MatchesData
 * send their input through Encode, which maps the filter to a CipherId and hashes either the whole
 * input or at most its first 1024 bytes. MatchesData therefore compares hash results, not raw
 * bytes. Read takes the attributes first and then the child elements, and Reset restores the
 * filter and the three settings objects to their defaults.
 */
using System;

/// <summary>
/// Holds encoded data together with its filter and related settings.
/// </summary>
internal sealed class EncodedStream2
{
    /// <summary>
    /// Encoded data.
    /// </summary>
    private byte[] mData;

    /// <summary>
    /// Chooses both the CipherId and the byte limit in Encode. Encode throws for a null or unlisted
    /// value, so Reset or Read must set this before SetData or MatchesData is called.
    /// </summary>
    private string mFilter;

    private readonly ProtectionKeyInfo mKeyInfo = new ProtectionKeyInfo();

    private readonly KeyDerivationParams mKeyDerivation = new KeyDerivationParams();

    private readonly LayoutOptions5 mLayoutOptions = new LayoutOptions5();

    public EncodedStream2()
    {
    }

    internal void Read(XmlReaderWrapper reader)
    {
        ReadAttributes(reader);
        ReadChildren(reader);
    }

    /// <summary>
    /// Convert.ToBase64String throws on a null array, so SetData or Read must have filled mData
    /// before this runs.
    /// </summary>
    internal void Write(ElementWriter3 writer)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076288282));
        writer.WriteAttribute(StringTable2.Lookup(-2076287737), mFilter);
        writer.WriteRawAttribute(StringTable2.Lookup(-2076287710), Convert.ToBase64String(mData));
        GetGraphicsState().WriteXml(writer);
        GetResources().Save(writer);
        GetMarkedContent().Write(writer);
        writer.WriteEndElement(StringTable2.Lookup(-2076288282));
    }

    internal void Reset()
    {
        mFilter = StringTable2.Lookup(-2076287670);
        mKeyInfo.Initialize();
        mKeyDerivation.SetDefaults();
        mLayoutOptions.Reset();
    }

    internal void SetData(byte[] data)
    {
        // Keeps the ComputeHash result, not the given bytes, so GetData later returns that result.
        mData = Encode(data);
    }

    internal bool MatchesData(byte[] data)
    {
        byte[] encoded = Encode(data);
        // Recomputes with the current filter, so changing mFilter after SetData can make identical
        // input stop matching.
        return ArrayUtil2.AreEqual(mData, encoded);
    }

    private byte[] Encode(byte[] src)
    {
        string filter = mFilter;
        CipherId cipher;
        if (filter == StringTable2.Lookup(-2076897897) || filter == StringTable2.Lookup(-2076287601) ||
            filter == StringTable2.Lookup(-2076287559))
        {
            cipher = CipherId.Base64;
        }
        else if (filter == StringTable2.Lookup(-2076897857) || filter == StringTable2.Lookup(-2076287496) ||
                 filter == StringTable2.Lookup(-2076287670))
        {
            cipher = CipherId.Binary;
        }
        else
        {
            throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076287512), mFilter));
        }

        // With a matching suffix the hash covers at most the first 1024 bytes: a 5000-byte input
        // hashes bytes 0 to 1023, and a 300-byte input hashes all 300.
        int count = mFilter.EndsWith(StringTable2.Lookup(-2076287988), StringComparison.Ordinal) ||
                    mFilter.EndsWith(StringTable2.Lookup(-2076287941), StringComparison.Ordinal)
            ? Math.Min(1024, src.Length)
            : src.Length;
        return BlobHasher.ComputeHash(cipher, src, 0, count);
    }

    private void ReadAttributes(XmlReaderWrapper reader)
    {
        // Unrecognised attributes are skipped, and if a name repeats the last value wins;
        // FromBase64String throws FormatException on malformed text.
        while (reader.HasAttributes())
        {
            string item = reader.GetLocalName();
            if (item == StringTable2.Lookup(-2076287950))
            {
                mFilter = reader.GetValue();
                continue;
            }

            if (item != StringTable2.Lookup(-2076287962)) continue;
            mData = Convert.FromBase64String(reader.GetValue());
        }
    }

    private void ReadChildren(XmlReaderWrapper reader)
    {
        // Child elements with other names are passed over, and a repeated child is read again into
        // the same settings object.
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076287849)))
        {
            string item = reader.GetLocalName();
            if (item == StringTable2.Lookup(-2076287913))
            {
                mKeyInfo.ReadXml(reader);
                continue;
            }

            if (item == StringTable2.Lookup(-2076287929))
            {
                mKeyDerivation.Load(reader);
                continue;
            }

            if (item != StringTable2.Lookup(-2076287894)) continue;
            mLayoutOptions.Read(reader);
        }
    }

    internal byte[] GetData() => mData;

    internal string GetFilter() => mFilter;

    internal ProtectionKeyInfo GetGraphicsState() => mKeyInfo;

    internal KeyDerivationParams GetResources() => mKeyDerivation;

    internal LayoutOptions5 GetMarkedContent() => mLayoutOptions;
}
