/*
 * Builds a signed-data package from queued signers. Each AddSignature… overload and
 * AddSignatureRecord builds a SignatureRequest, whose constructor checks the algorithms, and
 * appends it to a list. SignToOutput runs every request against one content loader and merges the
 * results with the base's existing etfv entries. It then wraps them, together with the content, in
 * a PackagedDocument. GetSignedCollection runs the same requests without building the package.
 * CompatibilityMode is read at call time and passed to the helpers that build each part.
 */
using System;
using System.Collections.Generic;

internal sealed partial class FontRecord
    : wic
{
    /// <summary>
    /// List of data about objects to sign
    /// </summary>
    private readonly IList<SignatureRequest> _signers = new List<SignatureRequest>();
	/// <summary>
	/// Set directly or through SetCompatibilityMode. SignToOutput reads it while it runs, so it
	/// must be set before that call; GetSignedCollection does not read it.
	/// </summary>
	internal bool CompatibilityMode;

	public FontRecord()
	{ }

	public FontRecord(
        RandomSource3 defPolicy )
        : base(defPolicy)
    { }

    #region Choice functions with single support

    /// <summary>
    /// The other OID comes from ContentFactory2.cthn(type, digestOid)?.eocj(), so a null result
    /// from cthn is passed on as null. ContentItem2 content is wrapped by wic.etgc and byte arrays
    /// by wic.etgb.
    /// </summary>
    public void AddSignature(
        CipherBase4 type,
        ContentItem2 contents,
        string digestOid)
    {
        AddNamedSignature(type, contents, ContentFactory2.cthn(type, digestOid)?.eocj(), digestOid);
    }

    public void AddNamedSignature(
        CipherBase4 type,
        ContentItem2 contents,
        string digestOid,
        string signatureOid)
    {
        // The plain form signs with an empty PropertyBag and with no unsigned attributes and no
        // attribute table.
        AddSigner(type, wic.etgc(contents), new ResourceKey2(digestOid), new ResourceKey2(signatureOid), new PropertyBag(), null, null);
    }

	public void AddSignature(
        CipherBase4 type,
        byte[] contents,
        string digestOid)
    {
        AddNamedSignature(type, contents, ContentFactory2.cthn(type, digestOid)?.eocj(), digestOid);
    }

    public void AddNamedSignature(
        CipherBase4 type,
        byte[] contents,
        string digestOid,
        string signatureOid)
    {
        AddSigner(type, wic.etgb(contents), new ResourceKey2(digestOid), new ResourceKey2(signatureOid), new PropertyBag(), null, null);
    }

	public void AddSignatureWithOptions(
        CipherBase4 type,
        ContentItem2 contents,
        string digestOid,
        Context2 signedAttr,
        Context2 unsignedAttr)
    {
        AddNamedSignatureWithOptions(type, contents, ContentFactory2.cthn(type, digestOid)?.eocj(), digestOid, signedAttr, unsignedAttr);
    }

    public void AddNamedSignatureWithOptions(
        CipherBase4 type,
        ContentItem2 contents,
        string digestOid,
        string signatureOid,
        Context2 signedAttr,
        Context2 unsignedAttr)
    {
        // Unlike the plain overloads, signedAttr is wrapped in a PropertyBag and also kept as the
        // attribute table, and unsignedAttr is wrapped in a ContextProvider2.
        AddSigner(type, wic.etgc(contents), new ResourceKey2(digestOid), new ResourceKey2(signatureOid), new PropertyBag(signedAttr), new ContextProvider2(unsignedAttr), signedAttr);
    }

	public void AddSignatureWithOptions(
        CipherBase4 type,
        byte[] contents,
        string digestOid,
        Context2 signedAttr,
        Context2 unsignedAttr)
    {
        AddNamedSignatureWithOptions(type, contents, ContentFactory2.cthn(type, digestOid)?.eocj(), digestOid, signedAttr, unsignedAttr);
    }

    public void AddNamedSignatureWithOptions(
        CipherBase4 type,
        byte[] contents,
        string digestOid,
        string signatureOid,
        Context2 signedAttr,
        Context2 unsignedAttr)
    {
        AddSigner(type, wic.etgb(contents), new ResourceKey2(digestOid), new ResourceKey2(signatureOid), new PropertyBag(signedAttr), new ContextProvider2(unsignedAttr), signedAttr);
    }
	public void AddSignatureWithPolicies(
        CipherBase4 type,
        ContentItem2 contents,
        string digestOid,
        IMetadataReader signedAttr,
        IMetadataReader unsignedAttr)
    {
        AddNamedSignatureWithPolicies(type, contents, ContentFactory2.cthn(type, digestOid)?.eocj(), digestOid, signedAttr, unsignedAttr);
    }

    public void AddNamedSignatureWithPolicies(
        CipherBase4 type,
        ContentItem2 contents,
        string digestOid,
        string signatureOid,
        IMetadataReader signedAttr,
        IMetadataReader unsignedAttr)
    {
        // The readers are used as given, and no attribute table is kept, unlike the WithOptions
        // forms.
        AddSigner(type, wic.etgc(contents), new ResourceKey2(digestOid), new ResourceKey2(signatureOid), signedAttr, unsignedAttr, null);
    }

	public void AddSignatureWithPolicies(
        CipherBase4 type,
        byte[] contents,
        string digestOid,
        IMetadataReader signedAttr,
        IMetadataReader unsignedAttr)
    {
        AddNamedSignatureWithPolicies(type, contents, ContentFactory2.cthn(type, digestOid)?.eocj(), digestOid, signedAttr, unsignedAttr);
    }

    public void AddNamedSignatureWithPolicies(
        CipherBase4 type,
        byte[] contents,
        string digestOid,
        string signatureOid,
        IMetadataReader signedAttr,
        IMetadataReader unsignedAttr)
    {
        AddSigner(type, wic.etgb(contents), new ResourceKey2(digestOid), new ResourceKey2(signatureOid), signedAttr, unsignedAttr, null);
    }

    /// <summary>
    /// Takes a prepared signer from the request's GetTarget, so the algorithm is read from that
    /// value rather than from OID strings; see the second SignatureRequest constructor.
    /// </summary>
    public void AddSignatureRecord(
        ExportRequest signerInf)
    {
        _signers.Add(new SignatureRequest(this, signerInf.GetTarget(), signerInf.GetSession(), signerInf.GetSink(), signerInf.GetErrorSink(), null));
    }

	private void AddSigner(
        CipherBase4 type,
        ArchiveReader contents,
        ResourceKey2 digestOid,
        ResourceKey2 signatureOid,
        IMetadataReader signedAttr,
        IMetadataReader unsignedAttr,
        Context2 attrTab)
    {
        // The request constructor checks the algorithms first, so a rejected signer throws before
        // anything is added to _signers.
        _signers.Add(new SignatureRequest(this, type, etga, contents, signatureOid, digestOid, signedAttr, unsignedAttr, attrTab));
    }
	#endregion


    #region Methods


    /// <summary>
    /// Generate PKCS#7 message for all entries in list above
    /// </summary>
    /// <returns>
    /// message binary content
    /// </returns>
    public PackagedDocument SignDocument(
        IStreamLoader allStore)
    {
        // Passes detached as false, so the ContentPart carries no content bytes.
        return SignDocument(allStore, false);
    }

    /// <summary>
    ///  Generate PKCS#7 message for all entries in list above
    /// </summary>
    /// <returns>
    /// message binary content
    /// </returns>
    public PackagedDocument SignDocument(
        IStreamLoader allStore,
        bool detached)
    {
		// The base's eter value becomes the content-type text for signedData.
		return SignToOutput(wic.eter, allStore, detached);
    }


    public PackagedDocument SignToOutput(
        string encPolicy,
        IStreamLoader allStore,
        bool detached)
    {
        ItemSet2 cmsEncGen = new ItemSet2(etgb());
        // Sized for the existing etfv entries plus one result per queued signer.
        var certList = new List<ParameterSet>(etfv.Count + _signers.Count);

        // Cleared at the start of each run, so a second call does not reuse what etfw held from
        // the first.
        etfw.Clear();

        ByteSource2 cipherEncOid;
        // The existing entries come first in certList, in etfv order, followed by one result per
        // signer in queue order.
        foreach (FontApplier2 storeData in etfv)
        {
            DocumentConversionHelpers.WriteRecursive(cmsEncGen, storeData);
            certList.Add(storeData.dlsp());
        }

        ResourceKey2 signedData = new ResourceKey2(encPolicy);

        try
        {
            // Every request receives the same content-type key and content loader. Only these four
            // exception types are wrapped in MailMergeException, and the first failure stops the
            // loop.
            foreach (SignatureRequest sI in _signers)
            {
                ParameterSet certic = sI.ajmm(signedData, allStore);
                cmsEncGen.AddResolved(certic.GetName());
                certList.Add(certic);
            }
        }
        catch (System.IO.IOException ioEx)
        {
            throw new MailMergeException("IO failure during signed data generation", ioEx);
        }
        catch (CryptoException2 cryptoEx)
        {
            throw new MailMergeException("crypto failure during signed data generation.", cryptoEx);
        }
        catch (CryptoWrapperException lcEx)
        {
            throw new MailMergeException("unable to encode signed data.", lcEx);
        }
        catch (LayoutException aeEx)
        {
            throw new MailMergeException("unable to process signed data.", aeEx);
        }

        // These read etft with etfy and etfu with etfz only after every signer has run.
        Asn1Collection digestAlgorithmsBER =
                DocumentConversionHelpers.ToResultOrNull((IReadOnlyCollection<NodeBase2>)etft, etfy, CompatibilityMode);
        Asn1Collection signerInfosBER =
                DocumentConversionHelpers.ToResultOrNull((IReadOnlyCollection<NodeBase2>)etfu, etfz, CompatibilityMode);

        cipherEncOid = null;
        // When detached is true, the bytes are read from allStore and carried in the ContentPart,
        // in the form that CompatibilityMode selects. Otherwise the ContentPart holds null.
        if (detached)
        {
            try
            {
                var encodedContent = DocumentConversionHelpers.ToBytes(allStore);
                if (CompatibilityMode)
                    cipherEncOid = ByteSequence.FromBuffer(encodedContent);
                else
                    cipherEncOid = ByteArraySource.FromBytesUnchecked(encodedContent);
            }
            catch (System.IO.IOException ex)
            {
                // An IOException while reading the content is reported as missing content to sign.
                throw new MailMergeException("Attempting to perform detached signature, but no content for signing was found", ex);
            }
        }

        ContentPart encInfo = new ContentPart(
                            signedData,
                            cipherEncOid);

        // The name set, both collections and the result list all use the same CompatibilityMode
        // value.
        ContentDescriptor sd = new ContentDescriptor(
                        cmsEncGen.CreateView(IsCompatibilityMode()),
                        encInfo,
                        digestAlgorithmsBER,
                        signerInfosBER,
                        DocumentConversionHelpers.ToResult(certList, false, IsCompatibilityMode()));

        // The signed-data structure is wrapped once more under the fixed BuiltInStyles.bfry key
        // before it is packaged with the loader.
        ContentPart ci = new ContentPart(
            BuiltInStyles.bfry,
            sd);

        return new PackagedDocument(allStore, ci);
    }

	public LookupList GetSignedCollection(
		FontApplier2 smimeCapabilities)
	{
		// Cleared at the start of each run, as in SignToOutput.
		etfw.Clear();

		// A single loader over smimeCapabilities.dlss() is given to every signer. Every result,
		// existing or new, is wrapped as a FontApplier2 with a null key and null bytes.
		IStreamLoader allStore = new EmbeddedData(smimeCapabilities.dlss());
        var certList = new List<FontApplier2>();
        foreach (FontApplier2 storeData in etfv)
        {
            certList.Add(new FontApplier2(storeData.dlsp(), (ResourceKey2)null, allStore, (byte[])null));
        }

        ParameterSet cert;
        foreach (SignatureRequest sI in _signers)
		{
			try
			{
                // A null content-type key is passed here instead of one built from a policy
                // string. Errors are wrapped as in SignToOutput, but inside the loop, per signer.
                cert = sI.ajmm(null, allStore);
                certList.Add(new FontApplier2(cert, (ResourceKey2)null, allStore, (byte[])null));
			}
			catch (System.IO.IOException ioEx)
			{
				throw new MailMergeException("IO failure during signed data generation", ioEx);
			}
			catch (CryptoException2 cryptoEx)
			{
				throw new MailMergeException("crypto failure during signed data generation.", cryptoEx);
			}
			catch (CryptoWrapperException lcEx)
			{
				throw new MailMergeException("unable to encode signed data.", lcEx);
			}
			catch (LayoutException aeEx)
			{
				throw new MailMergeException("unable to process signed data.", aeEx);
			}
		}

		return new LookupList(certList);
	}

	public bool IsCompatibilityMode()
	{
        return CompatibilityMode;
    }

    public void SetCompatibilityMode(bool useDer)
	{
		CompatibilityMode = useDer;
	}
    #endregion

    #region Signer info itself

    private sealed partial class SignatureRequest
    {
        private readonly wic wic;
        private readonly IValueSource contentSignerBuilder;
        private readonly ArchiveReader contents;
        private readonly CertificateChain sigAlgId;
        private readonly ResourceKey2 signatureOid;
        private readonly IMetadataReader signedAttr;
        private readonly IMetadataReader unsignedAttr;
        private readonly Context2 attrTab;

        /// <summary>
        /// Chooses how to build the signer from the signature OID, in this order: a QuaternaryStyle
        /// match, then a CacheEntryData.ByKey entry, then a CipherSource.eytw entry, then a
        /// fallback. An OID found in both tables follows the ByKey rules. Each branch except the
        /// fallback checks the digest OID against what it allows, and throws MailMergeException on
        /// a mismatch or an obsolete entry.
        /// </summary>
        internal SignatureRequest(
            wic wic,
            CipherBase4 type,
            RandomSource3 defPolicy,
            ArchiveReader contents,
            ResourceKey2 digestOid,
            ResourceKey2 signatureOid,
            IMetadataReader signedAttr,
            IMetadataReader unsignedAttr,
            Context2 attrTab)
        {
            IValueSource outer;

            if (NamedStyles.QuaternaryStyle.aszc((AsnObject)signatureOid))
            {
                if (!CipherSuites.dwos.aszc((AsnObject)digestOid))
                    throw new MailMergeException("Expected digest algorithm, found encryption");
                outer = new ResourceReader(new CertificateChain(signatureOid), type, defPolicy);
            }
            else
            {
                CacheEntryData version;
                if (CacheEntryData.ByKey.TryGetValue(signatureOid, out version))
                {
                    if (version.HasSecondary())
                        throw new MailMergeException(string.Format("Obsolete signature algorithm {0}", version));
                    if (!CipherSuites.dwos.aszc((AsnObject)digestOid) && !CipherSuites.Identifier014.aszc((AsnObject)digestOid))
                        throw new MailMergeException(string.Format("Expected digest algorithm or signature algorithm with no digest encrypt indicator. {0}", version));
                    outer = new ResourceReader(new CertificateChain(signatureOid), type, defPolicy);
                }
                else
                {
                    CipherSource enc;
                    if (CipherSource.eytw.TryGetValue(signatureOid, out enc))
                    {
                        if (enc.eyub())
                            throw new MailMergeException(string.Format("Obsolete signature algorithm {0}", enc));
                        // The only allowed digest is the one that cthp pairs with this signature
                        // OID.
                        if (!ContentFactory2.cthp(signatureOid).aszc((AsnObject)digestOid))
                            throw new MailMergeException(string.Format("Expected digest algorithm or signature algorithm with no digest encrypt indicator. {0}", enc));
                        outer = new ResourceReader(new CertificateChain(signatureOid), type, defPolicy);
                    }
                    else
                        outer = new ResourceReader(ContentFactory2.cthn(digestOid) + " with " + ContentFactory2.ctho(signatureOid), type, defPolicy);
                }
            }
            this.wic = wic;
            this.contentSignerBuilder = outer;
            this.contents = contents;
            // Whichever branch chose the signer, the recorded digest identifier is derived from
            // digestOid through wic.etgb().alrd.
            this.sigAlgId = wic.etgb().alrd(digestOid);
            this.signatureOid = signatureOid;
            this.signedAttr = signedAttr;
            this.unsignedAttr = unsignedAttr;
            this.attrTab = attrTab;
        }

        /// <summary>
        /// Reads the algorithm from the prepared builder instead of taking OIDs, and GetValue must
        /// return a CertificateChain or the cast throws InvalidCastException. Known signature
        /// algorithms must carry null parameters, and the branch taken fixes the digest identifier.
        /// </summary>
        internal SignatureRequest(
            wic wic,
            IValueSource contentSignerBuilder,
            ArchiveReader contents,
            IMetadataReader signedAttr,
            IMetadataReader unsignedAttr,
            Context2 attrTab)
        {
            CertificateChain algId = (CertificateChain)contentSignerBuilder.GetValue();
            ResourceKey2 signatureOid = algId.GetCertificate();
            NodeBase2 algParams = algId.GetIntermediate();

            CertificateChain sigOid;
            if (NamedStyles.QuaternaryStyle.aszc((AsnObject)signatureOid))
            {
                if (algParams != null)
                    throw new MailMergeException("RSA digest algorithm must have None params");
                // Both QuaternaryStyle and ByKey matches record dwos as the digest identifier.
                sigOid = new CertificateChain(CipherSuites.dwos);
            }
            else
            {
                CacheEntryData version;
                if (CacheEntryData.ByKey.TryGetValue(signatureOid, out version))
                {
                    if (version.HasSecondary())
                        throw new MailMergeException(string.Format("Obsolete signature algorithm {0}", version));
                    if (algParams != null)
                        throw new MailMergeException(string.Format("Algorithm {0} must have None params", version));
                    sigOid = new CertificateChain(CipherSuites.dwos);
                }
                else
                {
                    CipherSource enc;
                    if (CipherSource.eytw.TryGetValue(signatureOid, out enc))
                    {
                        if (enc.eyub())
                            throw new MailMergeException(string.Format("Obsolete signature algorithm {0}", enc));
                        if (algParams != null)
                            throw new MailMergeException(string.Format("Algorithm {0} must have None params", enc));
                        // An eytw match records the digest that cthp pairs with the signature OID.
                        sigOid = new CertificateChain(ContentFactory2.cthp(signatureOid));
                    }
                    else
                        sigOid = wic.etgb().alrd(algId);
                }
            }

            this.wic = wic;
            this.contentSignerBuilder = contentSignerBuilder;
            this.contents = contents;
            this.sigAlgId = sigOid;
            this.signatureOid = signatureOid;
            this.signedAttr = signedAttr;
            this.unsignedAttr = unsignedAttr;
            this.attrTab = attrTab;
        }
    }
    #endregion
}
