/*
 * Produces signature streams for a package. WriteSignature defers to the base class's Evaluate
 * with false, and WriteSignatureParts supplies the streams. The first stream is always an XML
 * signature document. A timestamp stream from the base class is added when the signature's
 * accuracy is Moderate or higher. GetSignature writes one child element per package entry, using
 * the cipher id derived from the signature's hash algorithm, followed by a nested block holding
 * the formatted signing time.
 */
using System.IO;
using ZenbeMex.DigitalSignatures;

internal sealed class SignaturePartWriter : SignatureWriterBase
{
    public SignaturePartWriter()
    {
    }

    /// <summary>
    /// Returns a signature.
    /// </summary>
    internal override MemoryStream WriteSignature(PackageWriter3 package, DigitalSignature signature)
    {
        return this.Evaluate(package, signature, false);
    }

    protected override MemoryStream[] WriteSignatureParts(PackageWriter3 package, DigitalSignature signature)
    {
        // The array has one slot when accuracy is None and two otherwise.
        var streams = new MemoryStream[signature.GetAccuracy() == CertificateAccuracy.None ? 1 : 2];

        streams[0] = GetSignature(package, signature);
        if (signature.GetAccuracy() >= CertificateAccuracy.Moderate)
        {
            streams[1] = SignatureWriterBase.GetTimestamp(signature);
        }

        return streams;
    }

    private static MemoryStream GetSignature(PackageWriter3 package, DigitalSignature signature)
    {
        // The new MemoryStream is the stream returned at the end, so it is not disposed here.
        IndentedXmlWriter writer = new IndentedXmlWriter(new MemoryStream(), false);

        writer.WriteStartElement(StringTable2.Lookup(-2076596085));
        writer.WriteAttribute(StringTable2.Lookup(-2076897764), StringTable2.Lookup(-2076597485));
        writer.WriteStartElement(StringTable2.Lookup(-2076597461));
        writer.WriteAttribute(StringTable2.Lookup(-2076597672), StringTable2.Lookup(-2076989020));

        CipherId cipherId = CryptoFactory2.GetCipherId(signature.GetHashAlgorithm());
        // Each entry writes its own element, in the package's enumeration order, using the same
        // cipher id.
        foreach (EntryKey entry in package)
        {
            entry.WriteTo(writer, cipherId);
        }

        // Every named end call must close the innermost open element, in reverse order of the
        // start calls above.
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076597461));
        writer.WriteStartElement(StringTable2.Lookup(-2076598049));
        writer.WriteStartElement(StringTable2.Lookup(-2076596090));
        writer.WriteAttribute(StringTable2.Lookup(-2076897764), StringTable2.Lookup(-2076597468));
        writer.WriteAttribute(StringTable2.Lookup(-2076934697), StringTable2.Lookup(-2076594442));
        writer.WriteStartElement(StringTable2.Lookup(-2076595479));
        writer.WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076989020));
        writer.WriteElementString(StringTable2.Lookup(-2076597688), StringTable2.Lookup(-2076597351));
        // The signing time is the only value here taken from the signature rather than from fixed
        // strings.
        writer.WriteElementString(StringTable2.Lookup(-2076909841), NumberFormatter3.FormatDateTime(signature.SignTime));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076595479));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076596090));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076598049));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076596085));
        // Flushing before taking the base stream makes sure all buffered XML has reached the
        // MemoryStream.
        writer.FlushWriter();

        return (MemoryStream)writer.GetBaseStream();
    }
}
