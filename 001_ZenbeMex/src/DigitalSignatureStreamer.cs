/// <summary>
/// Builds the XML streams written for a digital signature. GetSignatureStream delegates to coey
/// with false. GetSignatureStreams puts the signature-info stream first and adds a stream from
/// BuildSignatureXml when signature.fcym() is at least one. BuildSignatureInfo writes nested
/// elements whose names and attribute values come from StringTable. One element lets each
/// certificate in the chain write itself using the envelope algorithm id derived from fcyg(). A
/// nested group ends with SignTime formatted by FormatDateLong. Each WriteEndElement names the
/// element it closes, so starts and ends must stay paired. The writer is flushed before its
/// MemoryStream is returned.
/// </summary>
internal sealed class DigitalSignatureStreamer
    : SignatureWriterBase
{
    internal override System.IO.MemoryStream GetSignatureStream(SignedReferenceList certChain, ZenbeMex.DigitalSignatures.DigitalSignature signature)
    {
        return coey(certChain, signature, false);
    }

    protected override System.IO.MemoryStream[] GetSignatureStreams(SignedReferenceList certChain, ZenbeMex.DigitalSignatures.DigitalSignature signature)
    {
        System.IO.MemoryStream[] output = new System.IO.MemoryStream[(int)signature.fcym() == 0 ? 1 : 2];
        output[0] = BuildSignatureInfo(certChain, signature);
        if ((int)signature.fcym() >= 1)
            output[1] = BuildSignatureXml(signature);
        return output;
    }

    private static System.IO.MemoryStream BuildSignatureInfo(SignedReferenceList certChain, ZenbeMex.DigitalSignatures.DigitalSignature signature)
    {
        XmlDocumentWriter writer = new XmlDocumentWriter(new System.IO.MemoryStream(), false);

        writer.WriteStartElement(StringTable.cgza(1247314738));
        writer.WriteAttribute(StringTable.cgza(1247030359), StringTable.cgza(1247312585));
        writer.WriteStartElement(StringTable.cgza(1247312545));
        writer.WriteAttribute(StringTable.cgza(1247312278), StringTable.cgza(1246922767));

        AlgorithmKind bag = CryptoBridge.GetEnvelopeAlgorithmId(signature.fcyg());

        foreach(PartUri certificate in certChain)
            certificate.cxjl(writer, bag);

        writer.WriteEndElement(StringTable.cgza(1247312545));
        writer.WriteStartElement(StringTable.cgza(1247312661));
        writer.WriteStartElement(StringTable.cgza(1247314733));
        writer.WriteAttribute(StringTable.cgza(1247030359), StringTable.cgza(1247312530));
        writer.WriteAttribute(StringTable.cgza(1247108746), StringTable.cgza(1247315180));
        writer.WriteStartElement(StringTable.cgza(1247314128));
        writer.WriteAttribute(StringTable.cgza(1247149411), StringTable.cgza(1246922767));
        writer.WriteElement(StringTable.cgza(1247312262), StringTable.cgza(1247312471));
        writer.WriteElement(StringTable.cgza(1247146850), FormatHelper.FormatDateLong(signature.SignTime));
        writer.WriteEndElement(StringTable.cgza(1247314128));
        writer.WriteEndElement(StringTable.cgza(1247314733));
        writer.WriteEndElement(StringTable.cgza(1247312661));
        writer.WriteEndElement(StringTable.cgza(1247314738));
        writer.Flush();

        return (System.IO.MemoryStream)writer.GetBaseStream();
    }
}
