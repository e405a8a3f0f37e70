/*
 * Wraps an output stream so that written bytes are encrypted inside nested enveloped sections.
 * Protect and ProtectWithKeySize build a key generator from the name string and set its size.
 * ProtectWithGenerator then derives the key and converts it once for each entry in cpjd.
 * OpenEncryptedStream writes the outer, envelope, recipient and content headers, then returns a
 * wrapper whose writes pass through the cipher. Disposing the wrapper finishes the writers from
 * the innermost outward. SetKeySize and SetSecondaryCipher are read while the stream is opened, so
 * they must be called before Protect.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SecureStreamWriter : DocumentSaverBase
{
    private object extraHeaderElement;
    private object extraHeaderNode;
    private int keySize;
    private bool useSecondaryCipher;

    public SecureStreamWriter()
    {
    }

    public SecureStreamWriter(RandomSource3 random)
        : base(random)
    {
    }

    public void SetKeySize(int size)
    {
        keySize = size;
    }

    public void SetSecondaryCipher(bool value)
    {
        useSecondaryCipher = value;
    }

    /// <summary>
    /// The generator's salt feeds both the key derivation and the key-info node, so both describe
    /// the same key. If any converter fails, the whole call throws MailMergeException and no stream
    /// is returned.
    /// </summary>
    private Stream ProtectWithGenerator(Stream stream, String str, KeyGeneratorBase keyGenerator)
    {
        byte[] salt = keyGenerator.bkkp();
        KeyParameter key = ByteDecoder.dbyj(str, salt);
        NodeBase2 keyInfo = cpjh(str, salt);
        ICipherParameters cipherParameters;
        // Also returns, through the out parameter, the cipher parameters later used to initialise
        // the cipher.
        CertificateChain chain = cpjh(str, key, keyInfo, out cipherParameters);
        // Sized to the converter count; each converter either adds one recipient node or the loop
        // throws.
        ItemList5 recipients = new ItemList5(cpjd.Count);
        foreach (IConverter2 converter in cpjd)
        {
            try
            {
                recipients.eivr((NodeBase2)converter.Convert(key, cpje));
            }
            catch (CryptoException2 ex)
            {
                throw new MailMergeException(StringTable2.Lookup(-2077970511), ex);
            }
            catch (UnsupportedFeatureException ex)
            {
                throw new MailMergeException(StringTable2.Lookup(-2077970486), ex);
            }
        }
        return OpenEncryptedStream(stream, chain, cipherParameters, recipients);
    }

    private Stream OpenEncryptedStream(Stream stream, CertificateChain chain, ICipherParameters cipherParameters, ItemList5 recipients)
    {
        // Render, crypto and IO failures are each rethrown as MailMergeException with its own
        // message.
        try
        {
            FixedBufferStream outerGenerator = new FixedBufferStream(stream);
            outerGenerator.WriteTerminator((AsnObject)BuiltInStyles.HeadingStyle);
            FixedBufferStream envelopeGenerator = new FixedBufferStream(outerGenerator.GetStream(), 0, true);
            // The envelope header variant depends on whether either extra header field is set;
            // when both are null the second form is written.
            envelopeGenerator.WriteTerminator((AsnObject)(extraHeaderElement != null || extraHeaderNode != null ? HeaderBlock.ewhd : HeaderBlock.ewhb));
            Stream envelopeStream = envelopeGenerator.GetStream();
            gae recipientGenerator;
            // The flag only picks which generator writes the recipient set; both write to the
            // envelope stream.
            if (!useSecondaryCipher)
            {
                recipientGenerator = new MemoryStreamWriter(envelopeStream);
            }
            else
            {
                recipientGenerator = new ReadBufferStream(envelopeStream);
            }
            // Disposing the recipient generator right after the loop closes the recipient block
            // before the content header is written to the same envelope stream.
            using (gae generator = recipientGenerator)
            {
                foreach (NodeBase2 recipient in recipients)
                {
                    generator.Save(recipient);
                }
            }
            FixedBufferStream contentGenerator = new FixedBufferStream(envelopeStream);
            contentGenerator.WriteTerminator((AsnObject)BuiltInStyles.TitleStyle);
            contentGenerator.WriteTerminator((NodeBase2)chain);
            hml octetStream = new hml(contentGenerator.GetStream(), 0, false);
            // keySize is read here, so changing it later does not affect a stream that is already
            // open.
            Stream octetOutput = octetStream.bqou(keySize);
            IStreamCodec cipher = ExportFactory.bltu(chain.GetCertificate());
            // Initialises the cipher with the parameters from key derivation combined with cpje.
            cipher.Process(true, new CipherParameters2(cipherParameters, cpje));
            // Bytes written to the returned stream pass through this cipher into the octet output.
            global::CipherOutputStream cipherStream = new global::CipherOutputStream(octetOutput, null, cipher);
            return new CipherOutputStream(this, cipherStream, outerGenerator, envelopeGenerator, contentGenerator, octetStream);
        }
        catch (RenderException2 ex)
        {
            throw new MailMergeException(StringTable2.Lookup(-2077970652), ex);
        }
        catch (CryptoException2 ex)
        {
            throw new MailMergeException(StringTable2.Lookup(-2077970618), ex);
        }
        catch (IOException ex)
        {
            throw new MailMergeException(StringTable2.Lookup(-2077970592), ex);
        }
    }

    public Stream Protect(Stream stream, String str)
    {
        KeyGeneratorBase keyGenerator = NameRegistry2.CreateFromName(str);
        keyGenerator.bkkn(new CountedItem(cpje, keyGenerator.bkkm()));
        return ProtectWithGenerator(stream, str, keyGenerator);
    }

    public Stream ProtectWithKeySize(Stream stream, String str, int size)
    {
        KeyGeneratorBase keyGenerator = NameRegistry2.CreateFromName(str);
        keyGenerator.bkkn(new CountedItem(cpje, size));
        return ProtectWithGenerator(stream, str, keyGenerator);
    }

    /// <summary>
    /// Forwards writes to the cipher stream and keeps every nested writer so that disposal can
    /// finish them in order.
    /// </summary>
    private sealed class CipherOutputStream : ByteStream
    {
        private readonly DocumentSaverBase owner;
        private readonly global::CipherOutputStream cipherStream;
        private readonly FixedBufferStream outerGenerator;
        private readonly FixedBufferStream envelopeGenerator;
        private readonly FixedBufferStream contentGenerator;
        private readonly hml octetStream;

        public CipherOutputStream(DocumentSaverBase owner, global::CipherOutputStream cipherStream, FixedBufferStream outerGenerator, FixedBufferStream envelopeGenerator, FixedBufferStream contentGenerator, hml octetStream)
        {
            this.owner = owner;
            this.cipherStream = cipherStream;
            this.outerGenerator = outerGenerator;
            this.envelopeGenerator = envelopeGenerator;
            this.contentGenerator = contentGenerator;
            this.octetStream = octetStream;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            cipherStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            cipherStream.WriteByte(value);
        }

        protected override void Dispose(bool disposing)
        {
            // Closes the innermost writers first: cipher, then octet, then content. If the owner
            // has an attribute source, its attributes go into the envelope as a trailing element.
            // Only then do the envelope and outer writers close, so each section is finished
            // before the one that contains it.
            if (disposing)
            {
                cipherStream.Dispose();
                octetStream.Dispose();
                contentGenerator.Dispose();
                if (owner.cpjf != null)
                {
                    // The attribute set is built from an empty context dictionary.
                    Asn1Collection attributes = FugSequence.FromCollection((IReadOnlyCollection<NodeBase2>)owner.cpjf.aala(new Dictionary<ContextKey, object>()));
                    envelopeGenerator.WriteTerminator((AsnObject)new CurveFactory(false, 1, (NodeBase2)attributes));
                }
                envelopeGenerator.Dispose();
                outerGenerator.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
