/// <summary>
/// Holds a digest value, an algorithm string and three child parts, and moves them to and from a
/// structured document. Load fills them from attributes and then child elements, Save writes them
/// back inside one element, and Reset restores defaults. SetSignature stores a hash of the given
/// bytes using the current algorithm, and VerifySignature hashes again and compares. The algorithm
/// must therefore be set, by Load or Reset, before either call. Save needs the digest set, since
/// base64 conversion of a null array throws.
/// </summary>
internal sealed class SignatureBlock
{
    /// <summary>
    /// Stays null until SetSignature runs or Load finds the matching attribute.
    /// </summary>
    private byte[] signature;
    private string algorithm;
    /// <summary>
    /// The getters return these same instances, so changes made through them show up in Save.
    /// </summary>
    private readonly KeyInfo keyInfo = new KeyInfo();
    private readonly HeaderWriter cipherData = new HeaderWriter();
    private readonly ReferenceList references = new ReferenceList();
    public SignatureBlock()
    {
    }
    internal void Load(BoolParser d)
    {
        ReadAttributes(d);
        ReadChildren(d);
    }
    internal void Save(ElementWriter4 d)
    {
        d.WriteStartElement(StringTable.Get(1247769112));
        d.WriteAttribute(StringTable.Get(1247769081), algorithm);
        d.WriteElementString(StringTable.Get(1247769060), System.Convert.ToBase64String(signature));
        GetKeyInfo().Save(d);
        GetCipherData().WriteHeaders(d);
        GetReferences().Save(d);
        d.WriteEndElement(StringTable.Get(1247769112));
    }
    internal void Reset()
    {
        // This default is one of the three names that select SHA-256 in ComputeDigest.
        algorithm = StringTable.Get(1247769036);
        keyInfo.Reset();
        cipherData.WriteDefaults();
        references.Reset();
    }
    internal void SetSignature(byte[] d)
    {
        signature = ComputeDigest(d);
    }
    internal bool VerifySignature(byte[] d)
    {
        // The hash uses the algorithm as it is now, so changing it after SetSignature can change
        // the result.
        byte[] e = ComputeDigest(d);
        return ArrayHelper.AreEqual(signature, e);
    }
    private byte[] ComputeDigest(byte[] d)
    {
        string e = algorithm;
        AlgorithmKind x;
        if (e == StringTable.Get(1247031032) || e == StringTable.Get(1247768961) || e == StringTable.Get(1247768947))
        {
            x = AlgorithmKind.Sha1;
        }
        else if (e == StringTable.Get(1247031008) || e == StringTable.Get(1247768882) || e == StringTable.Get(1247769036))
        {
            x = AlgorithmKind.Sha256;
        }
        else
        {
            // Any other name, null included, ends here with an exception.
            throw new System.InvalidOperationException(string.Format(StringTable.Get(1247768866), (object)algorithm));
        }
        // For names with either suffix, only a prefix is hashed: a 5000-byte input hashes bytes 0
        // to 1023, and a 300-byte input hashes all 300.
        int y = algorithm.EndsWith(StringTable.Get(1247768838), System.StringComparison.Ordinal) || algorithm.EndsWith(StringTable.Get(1247768829), System.StringComparison.Ordinal) ? System.Math.Min(1024, d.Length) : d.Length;
        return DigestHelper.ComputeHash(x, d, 0, y);
    }
    private void ReadAttributes(BoolParser d)
    {
        while (d.MoveToNextAttribute())
        {
            string e = d.GetLocalName();
            if (e == StringTable.Get(1247768820))
            {
                algorithm = d.ReadValue();
            }
            else if (e == StringTable.Get(1247768792))
            {
                signature = System.Convert.FromBase64String(d.ReadValue());
            }
        }
    }
    private void ReadChildren(BoolParser d)
    {
        // Child elements with other names get no handling here.
        while (d.ReadChild(StringTable.Get(1247768713)))
        {
            string e = d.GetLocalName();
            if (e == StringTable.Get(1247768777))
            {
                keyInfo.Load(d);
            }
            else if (e == StringTable.Get(1247768761))
            {
                cipherData.ReadHeaders(d);
            }
            else if (e == StringTable.Get(1247768748))
            {
                references.Load(d);
            }
        }
    }
    internal byte[] GetSignature()
    {
        return signature;
    }
    internal string GetAlgorithm()
    {
        return algorithm;
    }
    internal KeyInfo GetKeyInfo()
    {
        return keyInfo;
    }
    internal HeaderWriter GetCipherData()
    {
        return cipherData;
    }
    internal ReferenceList GetReferences()
    {
        return references;
    }
}
