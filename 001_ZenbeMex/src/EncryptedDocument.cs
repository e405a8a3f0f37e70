/*
 * Builds and checks a signed request. It is either parsed from an ArgumentList (given directly, as
 * bytes or read from a stream) or assembled from a signature source, a certificate chain, a key
 * and attributes; in the second case Initialize fills SignatureAlgorithm, RequestInfo and
 * SignatureBits on the base. Verification runs from Verify through VerifyKeyInfo, VerifyDescriptor
 * and TryDecrypt down to EntryResolver.TryResolve. Static tables filled once by the static
 * constructor map algorithm names to identifiers and hold the parameter sets for the PssSignature
 * names. ReadDocumentProperties extracts the key/value entries of the ExtensionRequest attribute.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal class EncryptedDocument : SignedRequestBase
{
    /// <summary>
    /// Name-to-identifier lookup with case-insensitive keys. Several names map to the same
    /// identifier, so the mapping is not one-to-one.
    /// </summary>
    internal static readonly System.Collections.Generic.Dictionary<string, ResourceKey2> AlgorithmIds = new Dictionary<string, ResourceKey2>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Holds parameter objects only for the five names that map to PssSignature; no other name has
    /// an entry.
    /// </summary>
    internal static readonly System.Collections.Generic.Dictionary<string, NodeBase2> AlgorithmParameters = new Dictionary<string, NodeBase2>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Identifier-to-name direction, filled for two key identifiers only.
    /// </summary>
    internal static readonly System.Collections.Generic.Dictionary<ResourceKey2, string> AlgorithmNames = new Dictionary<ResourceKey2, string>();
    /// <summary>
    /// Identifiers grouped as parameterless; the static constructor adds 31 distinct entries.
    /// </summary>
    internal static readonly System.Collections.Generic.HashSet<ResourceKey2> ParameterlessAlgorithms = new HashSet<ResourceKey2>();
    /// <summary>
    /// Dictionary.Add throws on a repeated key. A name that equals an existing one when case is
    /// ignored would therefore make the type initializer fail. HashSet.Add simply ignores repeats.
    /// </summary>
    static EncryptedDocument()
    {
        AlgorithmIds.Add(StringTable2.Lookup(-2077756864), Algorithms.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756819), Algorithms.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756772), Algorithms.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756743), Algorithms.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077797598), Algorithms.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756760), Algorithms.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756716), Algorithms.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756681), Algorithms.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756699), Algorithms.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756150), Algorithms.SignatureD);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756108), Algorithms.SignatureD);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756075), Algorithms.SignatureD);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756039), Algorithms.SignatureD);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756052), Algorithms.SignatureE);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756018), Algorithms.SignatureE);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755985), Algorithms.SignatureE);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755949), Algorithms.SignatureE);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755962), Algorithms.SignatureF);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755936), Algorithms.SignatureF);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756415), Algorithms.SignatureF);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756363), Algorithms.SignatureF);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756328), Algorithms.SignatureG);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756294), Algorithms.SignatureG);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756261), Algorithms.SignatureG);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756273), Algorithms.SignatureG);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756238), Algorithms.SignatureH);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756201), Algorithms.SignatureH);
        AlgorithmIds.Add(StringTable2.Lookup(-2077756181), Algorithms.SignatureH);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755630), Algorithms.SignatureH);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755592), Algorithms.SignatureI);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755555), Algorithms.SignatureI);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755535), Algorithms.SignatureI);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755496), Algorithms.SignatureI);
        // The same five strings become the keys of AlgorithmParameters at the end of this
        // constructor, so a change here must be made there as well.
        AlgorithmIds.Add(StringTable2.Lookup(-2077755794), Algorithms.PssSignature);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755755), Algorithms.PssSignature);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755726), Algorithms.PssSignature);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755681), Algorithms.PssSignature);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755708), Algorithms.PssSignature);
        AlgorithmIds.Add(StringTable2.Lookup(-2077797551), Algorithms.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759191), ArrayTypes.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759160), ArrayTypes.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077755679), ArrayTypes.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759232), ArrayTypes.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759119), ArrayTypes.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759088), ArrayTypes.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758684), StyleIdentifiers.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077797561), StyleIdentifiers.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758621), StyleIdentifiers.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758578), StyleIdentifiers.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758548), StyleIdentifiers.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758516), ListTypes.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758490), ListTypes.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758921), ListTypes.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758903), ListTypes.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759047), ArrayKind.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759057), ArrayKind.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759011), CipherSuites.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759039), CipherSuites.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758987), CipherSuites.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759463), CipherSuites.SignatureD);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758202), CipherSuites.SignatureE);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758168), CipherSuites.SignatureF);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758126), CipherSuites.SignatureG);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758140), CipherSuites.SignatureH);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759475), ArrayKind.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759439), ArrayKind.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759451), ArrayKind.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759409), ArrayKind.SignatureD);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759375), ArrayKind.SignatureE);
        AlgorithmIds.Add(StringTable2.Lookup(-2077759333), ArrayKind.SignatureF);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758098), CipherSuites.SignatureI);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758058), CipherSuites.SignatureJ);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758018), CipherSuites.SignatureK);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758042), CipherSuites.SignatureL);
        AlgorithmIds.Add(StringTable2.Lookup(-2077795212), ExtendedTypes.SignatureA);
        AlgorithmIds.Add(StringTable2.Lookup(-2077795182), ExtendedTypes.SignatureB);
        AlgorithmIds.Add(StringTable2.Lookup(-2077795138), ExtendedTypes.SignatureC);
        AlgorithmIds.Add(StringTable2.Lookup(-2077795110), ExtendedTypes.SignatureD);
        AlgorithmIds.Add(StringTable2.Lookup(-2077795130), ExtendedTypes.SignatureE);
        AlgorithmIds.Add(StringTable2.Lookup(-2077795102), ExtendedTypes.SignatureF);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758002), ExtendedTypes.SignatureG);
        AlgorithmIds.Add(StringTable2.Lookup(-2077757976), ExtendedTypes.SignatureH);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758454), ExtendedTypes.SignatureI);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758412), ExtendedTypes.SignatureJ);
        AlgorithmIds.Add(StringTable2.Lookup(-2077969233), NamedStyles.QuaternaryStyle);
        AlgorithmIds.Add(StringTable2.Lookup(-2077758359), NamedStyles.QuinaryStyle);
        // Neither KeyAlgorithm identifier is reachable through AlgorithmIds; they appear only in
        // this reverse table.
        AlgorithmNames.Add(Algorithms.KeyAlgorithm, StringTable2.Lookup(-2076537408));
        AlgorithmNames.Add(ArrayKind.KeyAlgorithm, StringTable2.Lookup(-2077968485));
        ParameterlessAlgorithms.Add(ArrayKind.SignatureA);
        // BoolKinds.SignatureA is in this set even though no name in AlgorithmIds maps to it.
        ParameterlessAlgorithms.Add(BoolKinds.SignatureA);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureA);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureB);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureC);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureD);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureE);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureF);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureG);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureH);
        ParameterlessAlgorithms.Add(ArrayKind.SignatureB);
        ParameterlessAlgorithms.Add(ArrayKind.SignatureC);
        ParameterlessAlgorithms.Add(ArrayKind.SignatureD);
        ParameterlessAlgorithms.Add(ArrayKind.SignatureE);
        ParameterlessAlgorithms.Add(ArrayKind.SignatureF);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureI);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureJ);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureK);
        ParameterlessAlgorithms.Add(CipherSuites.SignatureL);
        ParameterlessAlgorithms.Add(ExtendedTypes.SignatureB);
        ParameterlessAlgorithms.Add(ExtendedTypes.SignatureC);
        ParameterlessAlgorithms.Add(ExtendedTypes.SignatureD);
        ParameterlessAlgorithms.Add(ExtendedTypes.SignatureE);
        ParameterlessAlgorithms.Add(ExtendedTypes.SignatureG);
        ParameterlessAlgorithms.Add(ExtendedTypes.SignatureH);
        ParameterlessAlgorithms.Add(ExtendedTypes.SignatureI);
        ParameterlessAlgorithms.Add(ExtendedTypes.SignatureJ);
        ParameterlessAlgorithms.Add(StyleIdentifiers.SignatureA);
        ParameterlessAlgorithms.Add(StyleIdentifiers.SignatureB);
        ParameterlessAlgorithms.Add(NamedStyles.QuaternaryStyle);
        ParameterlessAlgorithms.Add(NamedStyles.QuinaryStyle);
        // Each parameter set pairs a digest chain with a length. The five PssSignature names
        // receive lengths 20, 28, 32, 48 and 64 in that order, each built through
        // CreateParameters.
        CertificateChain hashA = new CertificateChain(BoolKinds.DigestA, EmptyBufferFactory.Instance);
        AlgorithmParameters.Add(StringTable2.Lookup(-2077755794), CreateParameters(hashA, 20));
        CertificateChain hashB = new CertificateChain(CipherSuites.DigestA, EmptyBufferFactory.Instance);
        AlgorithmParameters.Add(StringTable2.Lookup(-2077755755), CreateParameters(hashB, 28));
        CertificateChain hashC = new CertificateChain(CipherSuites.DigestB, EmptyBufferFactory.Instance);
        AlgorithmParameters.Add(StringTable2.Lookup(-2077755726), CreateParameters(hashC, 32));
        CertificateChain hashD = new CertificateChain(CipherSuites.DigestC, EmptyBufferFactory.Instance);
        AlgorithmParameters.Add(StringTable2.Lookup(-2077755681), CreateParameters(hashD, 48));
        CertificateChain hashE = new CertificateChain(CipherSuites.DigestD, EmptyBufferFactory.Instance);
        AlgorithmParameters.Add(StringTable2.Lookup(-2077755708), CreateParameters(hashE, 64));
    }
    /// <summary>
    /// Reachable only from subclasses; it leaves SignatureAlgorithm, RequestInfo and SignatureBits
    /// unset.
    /// </summary>
    protected EncryptedDocument()
    {
    }
    public EncryptedDocument(byte[] buffer) : base(ArgumentList.GetInstance(buffer))
    {
    }
    public EncryptedDocument(ArgumentList list) : base(list)
    {
    }
    /// <summary>
    /// Whatever AsnObject.ReadFrom returns is cast to ArgumentList, so any other object type fails
    /// with InvalidCastException.
    /// </summary>
    public EncryptedDocument(Stream stream) : base((ArgumentList)AsnObject.ReadFrom(stream))
    {
    }
    /// <summary>
    /// Both name-based constructors wrap the algorithm name and signing key in a
    /// NamedSignatureSource. They then continue in the matching source-based constructor, so the
    /// same checks apply.
    /// </summary>
    public EncryptedDocument(string algorithm, CertificateChain2 chain, CipherBase4 key, Asn1Collection attributes, CipherBase4 signingKey) : this(new NamedSignatureSource(algorithm, signingKey), chain, key, attributes)
    {
    }
    public EncryptedDocument(string algorithm, CertificateChain2 chain, PairRecord key, Asn1Collection attributes, CipherBase4 signingKey) : this(new NamedSignatureSource(algorithm, signingKey), chain, key, attributes)
    {
    }
    /// <summary>
    /// Rejects a null source, chain or key, and throws ArgumentException for any key whose
    /// IsPrivate is true; attributes are passed on without a check.
    /// </summary>
    public EncryptedDocument(IValueSource source, CertificateChain2 chain, CipherBase4 key, Asn1Collection attributes)
    {
        if (source == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077797524));
        if (chain == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077797479));
        if (key == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077797482));
        if (key.IsPrivate())
            throw new System.ArgumentException(StringTable2.Lookup(-2077797501), StringTable2.Lookup(-2077797463));
        Initialize(source, chain, key, attributes);
    }
    /// <summary>
    /// Same null checks as the CipherBase4 overload, but with no IsPrivate test.
    /// </summary>
    public EncryptedDocument(IValueSource source, CertificateChain2 chain, PairRecord key, Asn1Collection attributes)
    {
        if (source == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077797466));
        if (chain == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077797421));
        if (key == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077797432));
        Initialize(source, chain, key, attributes);
    }
    private static ArgumentAccessor CreateParameters(CertificateChain algorithm, int length)
    {
        // The mask-generation chain wraps the same digest chain that is passed as the first
        // argument.
        var style = new ArgumentAccessor(algorithm, new CertificateChain(Algorithms.MaskGeneration, algorithm), new HeaderBlock(length), HeaderBlock.Default);
        return style;
    }
    private void Initialize(IValueSource source, CertificateChain2 chain, CipherBase4 key, Asn1Collection attributes)
    {
        // Converts the key with GuidBuilder.Build so that both constructor paths end in the
        // PairRecord overload.
        var keyPair = GuidBuilder.Build(key);
        Initialize(source, chain, keyPair, attributes);
    }
    private void Initialize(IValueSource source, CertificateChain2 chain, PairRecord key, Asn1Collection attributes)
    {
        // Order matters here. RequestInfo must exist before EntryResolver.Resolve, which receives
        // it. The source value is cast to CertificateChain, so a source yielding another type
        // throws InvalidCastException.
        this.SignatureAlgorithm = (CertificateChain)source.GetValue();
        this.RequestInfo = new SignedDataInfo(chain, key, attributes);
        this.SignatureBits = EntryResolver.Resolve(source, this.RequestInfo);
    }
    public CipherBase4 GetKeyData()
    {
        // The key is built from the certificate inside RequestInfo, so Verify checks the request
        // against the key it carries.
        return RecordFactory2.CreateKey(this.RequestInfo.GetCertificate());
    }
    public bool Verify()
    {
        return this.VerifyKeyInfo(this.GetKeyData());
    }
    public bool VerifyKeyInfo(CipherBase4 key)
    {
        return this.VerifyDescriptor(new ValueProviderFactory(key));
    }
    public bool VerifyDescriptor(IValueProviderFactory factory)
    {
        // CreateValueProvider is called outside TryDecrypt's try block, so exceptions from the
        // factory are not rewrapped.
        return this.TryDecrypt(factory.CreateValueProvider(this.SignatureAlgorithm));
    }
    public bool TryDecrypt(IValueProvider schema)
    {
        try
        {
            // A false result is returned unchanged; any exception from TryResolve becomes a
            // CryptoWrapperException with the original as the inner exception.
            return EntryResolver.TryResolve(schema, this.RequestInfo, this.SignatureBits);
        }
        catch (Exception exception)
        {
            throw new CryptoWrapperException(StringTable2.Lookup(-2077797435), exception);
        }
    }
    /// <summary>
    /// Returns a readable name. For a PssSignature chain whose parameters are non-null and not a
    /// BufferFactoryBase, it is the digest name from those parameters plus a fixed suffix; in every
    /// other case it is the certificate's own id.
    /// </summary>
    internal static string DescribeField(CertificateChain fullName)
    {
        NodeBase2 domain = fullName.GetIntermediate();
        if (domain != null)
            if (!(domain is BufferFactoryBase))
                if (fullName.GetCertificate().IsSame(Algorithms.PssSignature))
                    return GetDigestName(ArgumentAccessor.GetInstance(domain).GetHashAlgorithm().GetCertificate()) + StringTable2.Lookup(-2077784712);

        return fullName.GetCertificate().GetId();
    }
    /// <summary>
    /// Checks twelve known digest identifiers in turn and returns the table string of the first
    /// match; an unknown identifier falls back to its id.
    /// </summary>
    private static string GetDigestName(ResourceKey2 name)
    {
        if (Algorithms.DigestA.IsSame(name))
            return StringTable2.Lookup(-2076898273);
        if (BoolKinds.DigestA.IsSame(name))
            return StringTable2.Lookup(-2076897897);
        if (CipherSuites.DigestA.IsSame(name))
            return StringTable2.Lookup(-2076897908);
        if (CipherSuites.DigestB.IsSame(name))
            return StringTable2.Lookup(-2076897857);
        if (CipherSuites.DigestC.IsSame(name))
            return StringTable2.Lookup(-2076897878);
        if (CipherSuites.DigestD.IsSame(name))
            return StringTable2.Lookup(-2076897883);
        if (CipherSuites.DigestE.IsSame(name))
            return StringTable2.Lookup(-2077973311);
        if (CipherSuites.DigestF.IsSame(name))
            return StringTable2.Lookup(-2077973257);
        if (ArrayTypes.DigestA.IsSame(name))
            return StringTable2.Lookup(-2077972720);
        if (ArrayTypes.DigestB.IsSame(name))
            return StringTable2.Lookup(-2077982031);
        if (ArrayTypes.DigestC.IsSame(name))
            return StringTable2.Lookup(-2077972736);
        if (StyleIdentifiers.DigestA.IsSame(name))
            return StringTable2.Lookup(-2077972697);
        return name.GetId();
    }
    /// <summary>
    /// Returns null when there are no timestamps or none of them is an ExtensionRequest attribute.
    /// Only the first such attribute is read, and only its first value.
    /// </summary>
    public OrderedMap2 ReadDocumentProperties()
    {
        if (this.RequestInfo.GetTimestamps() == null)
            return null;
        foreach (NodeBase2 item in this.RequestInfo.GetTimestamps())
        {
            AttributeEntry attr;
            try
            {
                // A malformed entry surfaces as an ArgumentException with its own message and the
                // parser's error inside.
                attr = AttributeEntry.GetInstance(item);
            }
            catch (System.ArgumentException ex)
            {
                throw new System.ArgumentException(StringTable2.Lookup(-2077797844), ex);
            }
            if (Algorithms.ExtensionRequest.IsSame(attr.GetAttributeType()))
            {
                var blob = new OrderedEntryStore();
                var items = attr.GetValues();
                // A matching attribute with no values is an error rather than an empty result.
                if (items == null || items.Count == 0)
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077797781));
                ArgumentList maps = ArgumentList.GetInstance(items[0]);
                try
                {
                    foreach (NodeBase2 map in maps)
                    {
                        // Each entry is a sequence of two (key, bytes) or three (key, flag, bytes)
                        // elements, and two-element entries store the flag as false. Example: a
                        // three-element entry whose middle element IsTrue gives AddOrUpdate(key,
                        // true, bytes).
                        ArgumentList keyValuePair = ArgumentList.GetInstance(map);
                        if (keyValuePair.Count == 2)
                        {
                            blob.AddOrUpdate(ResourceKey2.GetInstance(keyValuePair[0]), false, ByteSource2.GetInstance(keyValuePair[1]).GetBytes());
                        }
                        else if (keyValuePair.Count == 3)
                        {
                            bool isXml = FontSource.FromObject(keyValuePair[1]).IsTrue();
                            blob.AddOrUpdate(ResourceKey2.GetInstance(keyValuePair[0]), isXml, ByteSource2.GetInstance(keyValuePair[2]).GetBytes());
                        }
                        else
                            throw new System.InvalidOperationException(StringTable2.Lookup(-2077797711) + keyValuePair.Count + StringTable2.Lookup(-2077797691));
                    }
                }
                catch (System.ArgumentException e)
                {
                    // Parse failures inside the map become an InvalidOperationException with the
                    // parser's message appended.
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077797650) + e.Message, e);
                }
                return blob.GetSnapshot();
            }
        }
        return null;
    }
}
