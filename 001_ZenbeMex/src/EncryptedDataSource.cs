/*
 * Turns a wrapped object into a ContextValue that holds a content-type string and bytes, with
 * optional password encryption. CreateContext picks the path. With no algorithm it calls Resolve,
 * which dispatches on the object's runtime type and serializes it. Otherwise it calls
 * ResolveEncrypted, which accepts only a CipherBase4 that has a packager and encrypts its package
 * bytes under a newly filled salt. Both paths unwrap a QueryPair by recursing on its secondary
 * value. IOExceptions from either path reach the caller as ProcessingException.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class EncryptedDataSource : IContextProvider
{
    /// <summary>
    /// Set once by the constructor. A null algorithm is the switch CreateContext tests, so the
    /// one-argument constructor always takes the unencrypted path.
    /// </summary>
    private readonly object source;
    private readonly string algorithm;
    /// <summary>
    /// The caller's array is kept, not copied, so its contents at the time CreateContext runs are
    /// what gets used.
    /// </summary>
    private readonly char[] password;
    private readonly RandomSource3 random;

    public EncryptedDataSource(object value)
      : this(value, (string)null, (char[])null, (RandomSource3)null)
    {
    }

    /// <summary>
    /// No argument is checked here. The null checks for the encryption inputs run only when
    /// CreateContext reaches ResolveEncrypted, which happens only when algorithm is non-null.
    /// </summary>
    public EncryptedDataSource(object value, string algorithm, char[] password, RandomSource3 random)
    {
        this.source = value;
        this.algorithm = algorithm;
        this.password = password;
        this.random = random;
    }

    /// <summary>
    /// The type tests run top to bottom and the first match wins. For example, an object that is
    /// both a ContextValue and an IContextProvider is returned as it is rather than asked to create
    /// a context.
    /// </summary>
    private static ContextValue Resolve(object value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077776810));
        // Nested QueryPairs are unwrapped one level per call. A null secondary value ends in the
        // ArgumentNullException above.
        if (value is QueryPair pair)
            return EncryptedDataSource.Resolve((object)pair.GetSecondary());
        if (value is ContextValue resource)
            return resource;
        if (value is IContextProvider provider)
            return provider.CreateContext();
        string contentType;
        byte[] data;
        if (value is ContentItem2 item)
        {
            contentType = StringTable2.Lookup(-2077776829);
            // A thumbprint failure becomes an IOException carrying the original exception's text,
            // which CreateContext then wraps in ProcessingException.
            try
            {
                data = item.GetThumbprint();
            }
            catch (LayoutException ex)
            {
                throw new IOException(StringTable2.Lookup(-2077776783) + ex.ToString());
            }
        }
        else if (value is CertificateInfo certificate)
        {
            contentType = StringTable2.Lookup(-2077776740);
            try
            {
                data = certificate.GetThumbprint();
            }
            catch (ParsingException ex)
            {
                throw new IOException(StringTable2.Lookup(-2077776783) + ex.ToString());
            }
        }
        else if (value is CipherBase4 cipher)
        {
            // Both branches convert the cipher, through OptionsConverter or through
            // GuidBuilder.FromCipher, and pass the result to a further GetPackageBytes overload
            // chosen by the converter's return type.
            if (cipher.HasPackager())
                data = EncryptedDataSource.GetPackageBytes(cipher, out contentType);
            else
                data = EncryptedDataSource.GetConvertedPackageBytes(cipher, out contentType);
        }
        else if (value is ByteSink sink)
            data = EncryptedDataSource.GetPackageBytes(sink, out contentType);
        else if (value is PairRecord record)
            data = EncryptedDataSource.GetPackageBytes(record, out contentType);
        else if (value is DocumentSecurity security)
        {
            contentType = StringTable2.Lookup(-2077776755);
            data = security.Serialize();
        }
        else if (value is EncodedResult encoded)
        {
            contentType = StringTable2.Lookup(-2077776727);
            data = encoded.Encode();
        }
        else if (value is EncryptedDocument document)
        {
            contentType = StringTable2.Lookup(-2077776683);
            data = document.ToBytes();
        }
        else if (value is ContentPart part)
        {
            contentType = StringTable2.Lookup(-2076847367);
            data = part.ToBytes();
        }
        else
        {
            // Any type not matched above ends here in a ProcessingException naming the value's
            // type. Since this is not an IOException, CreateContext lets it pass through
            // unwrapped.
            if (!(value is AlgorithmIdentifier3 identifier))
                throw new ProcessingException(StringTable2.Lookup(-2077776653) + TypeNameFormatter2.GetTypeName(value));
            contentType = StringTable2.Lookup(-2076847367);
            data = identifier.ToBytes();
        }
        return new ContextValue(contentType, data);
    }

    private static ContextValue ResolveEncrypted(
      object value,
      string algorithm,
      char[] password,
      RandomSource3 random)
    {
        // All four inputs are checked before any work. A QueryPair is checked again on each
        // recursion.
        if (value == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077776111));
        if (algorithm == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077776114));
        if (password == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077776069));
        if (random == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077776080));
        if (value is QueryPair pair)
            return EncryptedDataSource.ResolveEncrypted((object)pair.GetSecondary(), algorithm, password, random);
        string contentType = (string)null;
        byte[] packageBytes = (byte[])null;
        CipherBase4 cipher = value as CipherBase4;
        // Only a CipherBase4 whose HasPackager is true yields bytes. Every other type, including
        // those Resolve accepts, falls through to the ProcessingException.
        if (cipher != null && cipher.HasPackager())
            packageBytes = EncryptedDataSource.GetPackageBytes(cipher, out contentType);
        if (contentType == null || packageBytes == null)
            throw new ProcessingException(StringTable2.Lookup(-2077776653) + TypeNameFormatter2.GetTypeName(value));
        // Upper-casing makes the caller's spelling case-insensitive. After that, one looked-up
        // name is swapped for another, and the swapped name is used for the salt size, the
        // encryption call and the recorded attribute.
        string algorithmName = algorithm.ToUpperInvariant();
        if (algorithmName == StringTable2.Lookup(-2077968446))
            algorithmName = StringTable2.Lookup(-2077776083);
        // The salt is 16 bytes when the normalized name equals one looked-up value, and 8 bytes
        // for any other name.
        byte[] keySalt = new byte[TypeNameFormatter2.AreEqual(algorithmName, StringTable2.Lookup(-2077776046)) ? 16 : 8];
        // The salt is filled from the supplied random source on every call, so each CreateContext
        // draws a new one.
        random.NextBytes(keySalt);
        byte[] encrypted = TokenTables.Encrypt(true, packageBytes, password, algorithmName, keySalt);
        List<AttributeEntry> attributes = new List<AttributeEntry>(2);
        attributes.Add(new AttributeEntry(StringTable2.Lookup(-2077776049), StringTable2.Lookup(-2077776001)));
        // The second attribute joins the algorithm name, a looked-up separator and the salt as hex
        // text, so the ContextValue records both inputs used besides the password.
        attributes.Add(new AttributeEntry(StringTable2.Lookup(-2077776019), algorithmName + StringTable2.Lookup(-2076897292) + NumberParser2.ToHex(keySalt, true)));
        return new ContextValue(contentType, (IList<AttributeEntry>)attributes, encrypted);
    }

    public ContextValue CreateContext()
    {
        try
        {
            return this.algorithm == null ? EncryptedDataSource.Resolve(this.source) : EncryptedDataSource.ResolveEncrypted(this.source, this.algorithm, this.password, this.random);
        }
        catch (IOException ex)
        {
            // Only IOException is translated. ArgumentNullException and ProcessingException from
            // the resolvers pass through unchanged.
            throw new ProcessingException(StringTable2.Lookup(-2077775970), (Exception)ex);
        }
    }

    private static byte[] GetPackageBytes(CipherBase4 cipher, out string contentType)
    {
        return EncryptedDataSource.GetPackageBytes(OptionsConverter.Convert(cipher), out contentType);
    }

    private static byte[] GetPackageBytes(ByteSink sink, out string contentType)
    {
        // The key from the chain's certificate selects the output. The tests run in order: a
        // document match and either template match return the content bytes under different
        // content types. Either macro-enabled match builds a six-entry collection. Anything else
        // returns the whole sink's bytes.
        CertificateChain chain = sink.GetChain();
        ResourceKey2 key = chain.GetCertificate();
        if (key.Matches((AsnObject)Algorithms.Document))
        {
            contentType = StringTable2.Lookup(-2077775995);
            return sink.GetContent().ToBytes();
        }
        if (key.Matches((AsnObject)ArrayKind.Template) || key.Matches((AsnObject)StyleIdentifiers.Template))
        {
            contentType = StringTable2.Lookup(-2077775953);
            return sink.GetContent().ToBytes();
        }
        if (key.Matches((AsnObject)ArrayKind.MacroEnabled) || key.Matches((AsnObject)BoolKinds.MacroEnabled))
        {
            contentType = StringTable2.Lookup(-2077775918);
            TripleValueSet values = TripleValueSet.FromObject((object)chain.GetIntermediate());
            BigNumber content = HeaderBlock.Parse((object)sink.GetContent()).GetValue();
            // The combined value comes from the third chain value, applied to the content together
            // with the first value.
            BigNumber combined = values.GetThird().Combine(content, values.GetFirst());
            // The entries are in a fixed order: the version marker, the three chain values, the
            // combined value, then the content itself.
            ValueCollection2 collection = new ValueCollection2(new NodeBase2[6]
            {
                HeaderBlock.Version,
                new HeaderBlock(values.GetFirst()),
                new HeaderBlock(values.GetSecond()),
                new HeaderBlock(values.GetThird()),
                new HeaderBlock(combined),
                new HeaderBlock(content)
            });
            return collection.ToBytes();
        }
        contentType = StringTable2.Lookup(-2077775932);
        return sink.ToBytes();
    }

    private static byte[] GetConvertedPackageBytes(CipherBase4 cipher, out string contentType)
    {
        return EncryptedDataSource.GetPackageBytes(GuidBuilder.FromCipher(cipher), out contentType);
    }

    private static byte[] GetPackageBytes(PairRecord record, out string contentType)
    {
        contentType = StringTable2.Lookup(-2077775894);
        return record.ToBytes();
    }
}
