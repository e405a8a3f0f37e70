/*
 * Read-only view over a parsed SerializedState2, built directly, from bytes, or from an AsnObject
 * read from a stream; any parse failure surfaces as an IOException. The getters reach into the
 * state's primary, secondary and tertiary values, and into its source object with its certificate
 * chain and settings. They also reach its extra state, which serves as the certificate store and
 * is handed to the base class through GetSignatureStore. VerifyAgainst checks the signer, the
 * issuer and the stored certificates against id lists supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SignedDocument : NodeResolverBase
{
    private readonly SerializedState2 state;

    public SignedDocument(SerializedState2 state)
    {
        this.state = state;
    }

    public SignedDocument(byte[] data) : this(Parse(data))
    {
    }

    public SignedDocument(Stream input) : this(Parse(input))
    {
    }

    private static SerializedState2 Parse(byte[] data)
    {
        try
        {
            return SerializedState2.FromObject(data);
        }
        catch (Exception ex)
        {
            // The message joins the lookup text with the caught exception's ToString, so its type,
            // message and stack trace appear in the text.
            throw new IOException(StringTable2.Lookup(-2077777234) + ex);
        }
    }

    private static SerializedState2 Parse(Stream input)
    {
        try
        {
            return SerializedState2.FromObject(AsnObject.ReadFrom(input));
        }
        catch (Exception ex)
        {
            throw new IOException(StringTable2.Lookup(-2077777234) + ex);
        }
    }

    public SerializedState2 GetDocument()
    {
        return state;
    }

    public int GetPageCount()
    {
        return state.GetPrimaryValue().IntValue();
    }

    public SignedContent GetMetadata()
    {
        return state.GetSourceObject();
    }

    public CertificateChain GetMetadataSection()
    {
        return state.GetSourceObject().GetChain();
    }

    public string GetMetadataName()
    {
        return state.GetSourceObject().GetChain().GetCertificate().GetName();
    }

    public ByteSource2 GetSettings()
    {
        return state.GetSourceObject().GetSettings();
    }

    public byte[] GetRawContent()
    {
        return state.GetSourceObject().GetRawContent();
    }

    /// <summary>
    /// Null when the state has no secondary value; GetSecondaryInfo likewise gives null when there
    /// is no tertiary value.
    /// </summary>
    public string GetSecondaryName()
    {
        return state.GetSecondaryValue()?.GetName();
    }

    public BigNumber GetSecondaryInfo()
    {
        return state.GetTertiaryValue()?.GetNumber();
    }

    public bool IsValid()
    {
        // A null fallback policy is read as FontSource.Default.
        return (state.GetFallbackPolicy() ?? FontSource.Default).IsTrue();
    }

    public void VerifyAgainst(IList<string> signerIds, IList<string> issuerIds, IList<string> certificateIds)
    {
        // Checks run in a fixed order, and the first failure throws a VerificationException with
        // its own code; passing every check returns normally.
        if (signerIds == null)
        {
            throw new VerificationException(StringTable2.Lookup(-2077848395), 128);
        }

        SignedContent content = GetMetadata();
        ResourceKey2 signer = content.GetChain().GetCertificate();
        if (!signerIds.Contains(signer.GetId()))
        {
            throw new VerificationException(StringTable2.Lookup(-2077848383), 128);
        }

        // A null issuer list skips the issuer check, and a state without a secondary value passes
        // it.
        if (issuerIds != null)
        {
            ResourceKey2 issuer = state.GetSecondaryValue();
            if (issuer != null && !issuerIds.Contains(issuer.GetId()))
            {
                throw new VerificationException(StringTable2.Lookup(-2077847784), 256);
            }
        }

        // Skipped when no list is given or the state has no certificate store; otherwise every
        // stored key's id must be in the list.
        if (certificateIds != null && GetCertificateStore() != null)
        {
            foreach (ResourceKey2 key in GetCertificateStore().GetKeys())
            {
                if (!certificateIds.Contains(key.GetId()))
                {
                    throw new VerificationException(StringTable2.Lookup(-2077847758), 8388608);
                }
            }
        }

        // Last, the signer's size from KeySizeTable must equal the size of the content's settings.
        if (KeySizeTable.GetSize(signer) != content.GetSettings().GetSize())
        {
            throw new VerificationException(StringTable2.Lookup(-2077847735), 4);
        }
    }

    public byte[] GetBinaryData()
    {
        return state.GetEncoded();
    }

    internal OrderedMap2 GetCertificateStore()
    {
        return state.GetExtraState();
    }

    public bool HasCertificates()
    {
        return GetCertificateStore() != null;
    }

    public IList<ResourceKey2> GetCertificates()
    {
        return KeySizeTable.ToKeyList(GetCertificateStore());
    }

    /// <summary>
    /// The base class sees the same extra state that GetCertificateStore returns.
    /// </summary>
    protected override OrderedMap2 GetSignatureStore()
    {
        return GetCertificateStore();
    }
}
