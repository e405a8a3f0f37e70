/*
 * Writes signature parts as XML into fresh memory streams. CreateSignatureStreams allocates an
 * array sized by fcyd from the signature's fcym value, fills slot 0 with a package object part
 * listing the signed references and the signing time, slot 1 with a signature information part
 * describing the signer's environment, and slot 2 with BuildSignatureXml only when fcym is above
 * its default. Each part is written as UTF-8 without a byte order mark, flushed, and returned as
 * the writer's underlying MemoryStream.
 */
using System;
using System.IO;

using ZenbeMex.DigitalSignatures;

internal sealed class SignatureStreamWriter : SignatureWriterBase {
    internal override MemoryStream CreateSignatureStream(SignedReferenceList signingInfo, DigitalSignature digitalSignature) {
        return coey(signingInfo, digitalSignature, true);
    }

    protected override MemoryStream[] CreateSignatureStreams(SignedReferenceList signingInfo, DigitalSignature digitalSignature) {
        // Slots 0 and 1 are always written, so fcyd must yield at least two; slot 2 is written
        // only for a non-default fcym.
        MemoryStream[] streams = new MemoryStream[DigitalSignature.fcyd(digitalSignature.fcym())];
        streams[0] = CreatePackageObjectStream(signingInfo, digitalSignature);
        streams[1] = CreateSignatureInfoStream(digitalSignature);
        if (digitalSignature.fcym() > default(DigitalSignature.esai)) streams[2] = BuildSignatureXml(digitalSignature);

        return streams;
    }

    private static MemoryStream CreatePackageObjectStream(SignedReferenceList signingInfo, DigitalSignature digitalSignature) {
        XmlDocumentWriter writer = new XmlDocumentWriter(new MemoryStream(), new global::System.Text.UTF8Encoding(false), false);
        writer.WriteStartElement(StringTable.cgza(1247314738));
        writer.WriteAttribute(StringTable.cgza(1247030359), StringTable.cgza(1247312585));
        writer.WriteAttribute(StringTable.cgza(1247312563), NamespaceRegistry.GetPartName(OpenXmlNamespace.DigitalSignature, false));
        writer.WriteStartElement(StringTable.cgza(1247312545));

        // Resolved once and handed to every reference, each of which writes itself into the
        // element opened just above.
        AlgorithmKind encTransform = CryptoBridge.GetEnvelopeAlgorithmId(digitalSignature.fcyg());

        foreach (PartUri obj in signingInfo) {
            obj.cxjl(writer, encTransform);
        }

        // Every WriteEndElement names the element it closes, in reverse of the order the starts
        // were written.
        writer.WriteEndElement(StringTable.cgza(1247312545));
        writer.WriteStartElement(StringTable.cgza(1247312661));
        writer.WriteStartElement(StringTable.cgza(1247314733));

        writer.WriteAttribute(StringTable.cgza(1247030359), StringTable.cgza(1247312530));
        writer.WriteAttribute(StringTable.cgza(1247108746), StringTable.cgza(1247315180));
        writer.WriteStartElement(StringTable.cgza(1247312516));
        writer.WriteElement(StringTable.cgza(1247312482), StringTable.cgza(1247312471));
        // The sign time is the only variable content in this second block.
        writer.WriteElement(StringTable.cgza(1247312434), FormatHelper.FormatDateLong(digitalSignature.SignTime));
        writer.WriteEndElement(StringTable.cgza(1247312516));
        writer.WriteEndElement(StringTable.cgza(1247314733));
        writer.WriteEndElement(StringTable.cgza(1247312661));
        writer.WriteEndElement(StringTable.cgza(1247314738));
        // Flushed so buffered output reaches the MemoryStream before it is returned; the cast
        // below holds because the writer was built on a MemoryStream.
        writer.Flush();

        return (MemoryStream)writer.GetBaseStream();
    }

    private static MemoryStream CreateSignatureInfoStream(DigitalSignature digitalSignature) {
        XmlDocumentWriter writer = new XmlDocumentWriter(new MemoryStream(), new global::System.Text.UTF8Encoding(false), false);

        writer.WriteStartElement(StringTable.cgza(1247314738));
        writer.WriteAttribute(StringTable.cgza(1247030359), StringTable.cgza(1247312416));
        writer.WriteStartElement(StringTable.cgza(1247312661));
        writer.WriteStartElement(StringTable.cgza(1247314733));

        writer.WriteAttribute(StringTable.cgza(1247030359), StringTable.cgza(1247312395));
        writer.WriteAttribute(StringTable.cgza(1247108746), StringTable.cgza(1247315180));
        writer.WriteStartElement(StringTable.cgza(1247314116));
        writer.WriteAttribute(StringTable.cgza(1247149411), NamespaceRegistry.GetPartName(OpenXmlNamespace.MicrosoftDigitalSignature, false));

        Guid guid = digitalSignature.fcyj();
        // An empty fcyj GUID counts as unsigned and changes three outputs below: this element, the
        // base64 element and the final flag element.
        bool isSigned = !guid.Equals(Guid.Empty);

        // A set GUID is written uppercase with a StringTable format string; otherwise the element
        // is written through Open with no value.
        if (isSigned) writer.WriteElement(StringTable.cgza(1247314070), digitalSignature.fcyj().ToString(StringTable.cgza(1247024545)).ToUpper());
        else writer.Open(StringTable.cgza(1247314070));

        writer.Open(StringTable.cgza(1247314048));

        // The base64 bytes are written only when the GUID is set and ArrayHelper.crak accepts
        // fcyf().
        if (isSigned && ArrayHelper.crak(digitalSignature.fcyf())) writer.WriteElement(StringTable.cgza(1247313996), System.Convert.ToBase64String(digitalSignature.fcyf()));
        else writer.Open(StringTable.cgza(1247313996));

        writer.WriteElement(StringTable.cgza(1247314094), digitalSignature.Comments);
        writer.WriteElement(StringTable.cgza(1247313975), digitalSignature.WindowsVersion);
        writer.WriteElement(StringTable.cgza(1247314008), digitalSignature.OfficeVersion);
        writer.WriteElement(StringTable.cgza(1247313920), digitalSignature.ApplicationVersion);
        writer.WriteElement(StringTable.cgza(1247312371), StringTable.cgza(1247029289));
        // The two resolutions and the colour depth go through WriteIntElement rather than as
        // strings.
        writer.WriteIntElement(StringTable.cgza(1247315926), digitalSignature.HorizontalResolution);
        writer.WriteIntElement(StringTable.cgza(1247315951), digitalSignature.VerticalResolution);
        writer.WriteIntElement(StringTable.cgza(1247315891), digitalSignature.ColorDepth);
        // Unlike the first GUID, an empty fcyk falls back to a fixed StringTable string instead of
        // an empty element.
        writer.WriteElement(StringTable.cgza(1247313946), !digitalSignature.fcyk().Equals(Guid.Empty) ? digitalSignature.fcyk().ToString(StringTable.cgza(1247024545)).ToUpper() : StringTable.cgza(1247241004));
        writer.Open(StringTable.cgza(1247312364));
        writer.WriteElement(StringTable.cgza(1247312329), StringTable.cgza(1246925867));
        // This value is written only for the default fcym, the case in which no slot-2 part is
        // produced; other values write an empty string.
        writer.WriteElement(StringTable.cgza(1247312298), digitalSignature.fcym() == default(DigitalSignature.esai) ? StringTable.cgza(1247271031) : string.Empty);
        writer.WriteElement(StringTable.cgza(1247314036), isSigned ? StringTable.cgza(1247106046) : StringTable.cgza(1247029289));

        writer.WriteEndElement(StringTable.cgza(1247314116));
        writer.WriteEndElement(StringTable.cgza(1247314733));
        writer.WriteEndElement(StringTable.cgza(1247312661));
        writer.WriteEndElement(StringTable.cgza(1247314738));
        writer.Flush();

        return (MemoryStream)writer.GetBaseStream();
    }
}
