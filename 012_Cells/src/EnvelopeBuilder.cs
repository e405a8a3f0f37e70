/*
 * Produces an IndexExpression from either a TripleBinding or an ExtensionData. Encrypt serializes
 * the extension data through the stream of a provider obtained from the challenge, and stores that
 * provider's loader with the output bytes as a CellPair. SetRecipient stores an AreaReference
 * instead. Build writes one of three payloads into the step's stream and wraps the resulting bytes
 * with the step's target algorithm. If neither a binding nor a recipient is present, Encrypt must
 * run before Build, because otherwise the head is built from a null key pair.
 */
using System;
using System.IO;

internal sealed class EnvelopeBuilder
{
    private TripleBinding binding;

    private ExtensionData extensionData;

    private AreaReference recipient;

    private CellPair keyPair;

    public EnvelopeBuilder(TripleBinding source)
    {
        binding = source;
    }

    public EnvelopeBuilder(ExtensionData value)
    {
        extensionData = value;
    }

    public EnvelopeBuilder SetRecipient(AreaReference reference)
    {
        recipient = reference;
        return this;
    }

    /// <summary>
    /// Needs the ExtensionData constructor, because extensionData is null after the TripleBinding
    /// one. The stream is flushed and closed before CreateContent so that the collected bytes are
    /// complete.
    /// </summary>
    public EnvelopeBuilder Encrypt(Challenge challenge, char[] password)
    {
        ResourceProviderBase provider = challenge.cbax(password);
        Transport transport = provider.CreateStream();
        byte[] bytes = extensionData.TrySerialize();
        transport.Stream().Write(bytes, 0, bytes.Length);
        transport.Stream().Flush();
        StreamUtil.CloseStream(transport.Stream());
        keyPair = new CellPair((Algorithm)provider.CreateLoader(), new DerBitString(((ByteResult)transport.CreateContent()).GetBytes()));
        return this;
    }

    public IndexExpression Build(FormatterStep step)
    {
        // A recipient and an encrypted key pair cannot both be set; Build throws when both are
        // set.
        if (recipient != null && keyPair != null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188294423));
        }
        Transport transport = step.CreateStream();
        IndexHead head = null;
        byte[] bytes;
        // A binding takes precedence, and then head stays null. Otherwise the recipient is used
        // when it is set, and the key pair from Encrypt is used after that.
        if (binding != null)
        {
            bytes = binding.TrySerialize();
            transport.Stream().Write(bytes, 0, bytes.Length);
        }
        else if (recipient != null)
        {
            head = new IndexHead(recipient, extensionData);
            bytes = head.TrySerialize();
            transport.Stream().Write(bytes, 0, bytes.Length);
        }
        else
        {
            head = new IndexHead(keyPair, extensionData);
            bytes = head.TrySerialize();
            transport.Stream().Write(bytes, 0, bytes.Length);
        }
        // The stream is closed before CreateContent is read, as in Encrypt.
        transport.Stream().Flush();
        StreamUtil.CloseStream(transport.Stream());
        StreamDataProvider result = (StreamDataProvider)transport.CreateContent();
        return new IndexExpression(head, (Algorithm)step.Target(), new DerBitString(result.GetBytes()));
    }
}
