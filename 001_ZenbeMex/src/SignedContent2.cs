/*
 * Wraps a CipherDescriptor, either given directly or decoded through a DerSequenceReader from
 * bytes or a stream. It exposes the descriptor's content, version, algorithm, content type and
 * signer data. Signer-based getters return null without key data, while VerifySignature throws
 * instead. Verification picks a digest by signer name, initializes it with the cipher, feeds it
 * the spec's encoded bytes and checks the stored signature.
 */
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Decodes signed content and verifies its signature.
/// </summary>
internal sealed class SignedContent2 : NodeResolverBase
{
    private CipherDescriptor descriptor;

    public SignedContent2(CipherDescriptor content)
    {
        descriptor = content;
    }

    public SignedContent2(byte[] buffer)
        : this(new DerSequenceReader(buffer))
    {
    }

    public SignedContent2(Stream inputStream)
        : this(new DerSequenceReader(inputStream))
    {
    }

    // Create new instance of decoded signature based on input stream reader.
    private SignedContent2(DerSequenceReader decoder)
    {
        try
        {
            // Decoding failures that raise ArgumentException or InvalidCastException are rethrown
            // as IOException, with the looked-up prefix before the original message.
            descriptor = CipherDescriptor.FromObject(decoder.fbyx());
        }
        catch (ArgumentException ae)
        {
            throw new IOException(StringTable2.Lookup(-2077777234) + ae.Message);
        }
        catch (InvalidCastException e)
        {
            throw new IOException(StringTable2.Lookup(-2077777234) + e.Message);
        }
    }

    /// <summary>
    /// Gets the raw encoded content.
    /// </summary>
    public byte[] GetContent()
    {
        try
        {
            // An IOException while encoding the spec is rethrown as ContentParseException, with
            // the IOException kept as its inner exception.
            return descriptor.GetSpec().bjqy();
        }
        catch (IOException ioe)
        {
            throw new ContentParseException(StringTable2.Lookup(-2077777196), ioe);
        }
    }

    /// <summary>
    /// Get the version info.
    /// </summary>
    public int GetVersion()
    {
        // The stored value is offset by one, so a stored 0 reports version 1.
        return descriptor.GetSpec().ctfg().ewhn() + 1;
    }

    /// <summary>
    /// Gets the digest algorithm identifier.
    /// </summary>
    public GeneralName GetDigestAlgorithmId()
    {
        return GeneralName.eids((object)descriptor.GetSpec().ctfh());
    }

    public OrderedMap2 GetContentType()
    {
        return OrderedMap2.Coerce(descriptor.GetSpec().ctfj());
    }

    protected override OrderedMap2 GetContentTypeCore()
    {
        return GetContentType();
    }

    public string GetSignerName()
    {
        if (!HasSignerInfo())
            return null;

        return descriptor.GetKeyData().djuw().cyyf().eock();
    }

    public byte[] GetSignature()
    {
        if (!HasSignerInfo())
            return null;

        return descriptor.GetKeyData().djuy();
    }

    private List<ContentItem2> CollectItems()
    {
        var items = new List<ContentItem2>();

        // A null list yields an empty result, and entries that epdw returns null for are skipped.
        ArgumentList list = descriptor.GetKeyData().djuz();

        if (list != null)
        {
            foreach (NodeBase2 enc in list)
            {
                IPositionHolder obj = IPositionHolder.epdw((object)enc);
                if (obj != null)
                    items.Add(new ContentItem2(obj));
            }
        }

        return items;
    }

    /// <summary>
    /// Gets the items of the signer data.
    /// </summary>
    public ContentItem2[] GetAttributes()
    {
        // Null means there is no signer data, while an empty array means signer data with no
        // convertible items.
        if (!HasSignerInfo())
            return null;

        return CollectItems().ToArray();
    }

    /// <summary>
    /// Returns true if signer data is present.
    /// </summary>
    public bool HasSignerInfo()
    {
        return descriptor.GetKeyData() != null;
    }

    /// <summary>
    /// Verifies the signature of the content with the given cipher.
    /// </summary>
    public bool VerifySignature(CipherBase4 cipher)
    {
        if (!HasSignerInfo())
            throw new ContentParseException(StringTable2.Lookup(-2077777174));
        try
        {
            // The signer name selects the digest, which is initialized with false and the cipher
            // and then fed the spec bytes. TryWriteBytes on the stored signature gives the result.
            IStreamBuffer digest = EntryFactory.cfba(GetSignerName());
            digest.Write(false, (ICipherParameters)cipher);

            byte[] input = descriptor.GetSpec().bjqy();
            digest.WriteBytes(input, 0, input.Length);

            return digest.TryWriteBytes(GetSignature());
        }
        catch (Exception ex)
        {
            // Any exception from the steps above becomes a ContentParseException, with its text
            // appended to the prefix.
            throw new ContentParseException(StringTable2.Lookup(-2077777101) + ex, ex);
        }
    }

    public byte[] GetEncoded()
    {
        // Encodes the whole descriptor, unlike GetContent, which encodes only the spec.
        return descriptor.bjqy();
    }
}
