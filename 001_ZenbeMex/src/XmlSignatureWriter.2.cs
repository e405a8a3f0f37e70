/*
 * Builds XML signature pieces for a package. Two GUIDs made per instance serve as the namespace
 * and content-type strings. BuildSignatureParts writes one small document holding a timestamp into
 * a memory stream. WriteParts digests each package part and writes a reference for it, then
 * digests that document under a fixed name. WriteSignatureValue copies the same document into a
 * manifest, and WriteCertificate writes the signer's certificate data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

using ZenbeMex;
using ZenbeMex.DigitalSignatures;

internal sealed class XmlSignatureWriter : oar
{
    private readonly Guid namespaceId;
    private readonly Guid contentTypeId;

    internal XmlSignatureWriter()
    {
        // Each writer instance gets new identifiers, so two instances never produce the same
        // namespace strings.
        contentTypeId = GuidFactory.NewGuid();
        namespaceId = GuidFactory.NewGuid();
    }

    internal override MemoryStream ComputeSignature(PackageWriter3 context, DigitalSignature signature)
    {
        return this.dbzn(context, signature, true);
    }

    protected override MemoryStream[] BuildSignatureParts(PackageWriter3 context, DigitalSignature signature)
    {
        // UTF8Encoding(false) writes no byte-order mark.
        IndentedXmlWriter writer = new IndentedXmlWriter(new MemoryStream(), new UTF8Encoding(false), false);

        writer.WriteStartElement("dsig:Document");
        writer.WriteAttribute("xmlns:dsig", this.GetNamespaceId());
        writer.WriteAttribute("xmlns:saxb", string.Format(CultureInfo.InvariantCulture, "{0}nornetoignxml/item1.0", GetContentType()));
        writer.WriteStartElement("dsig:Object");
        writer.WriteAttribute("Id", "idPackageTimestamp");
        writer.WriteEscapedString(GetTimestamp());
        writer.WriteFullEndElementNamed("dsig:Object");
        writer.WriteFullEndElementNamed("dsig:Document");

        // The flush is needed so the stream holds all the output. It leaves the position at the
        // end, which WriteSignatureValue resets before reading.
        writer.FlushWriter();

        MemoryStream[] documents = new MemoryStream[] { (MemoryStream)writer.GetBaseStream() };
        return documents;
    }

    protected override void WriteParts(IndentedXmlWriter writer, MemoryStream[] documents, PackageWriter3 package, CipherId install)
    {
        XmlPassthroughFilter compressor = new XmlPassthroughFilter();
        MemoryStream source;
        string digestValue;
        foreach (EntryKey part in package)
        {
            source = part.djwg().CreateStream(part);
            // Only parts that pass ShouldCompress go through the filter, and the digest is then
            // taken over the filtered stream.
            bool gzipSourceStream = ShouldCompress(part);
            if (gzipSourceStream)
                source = compressor.Convert(source);
            digestValue = oar.dbzn(source, install);
            // An embed marker is written only for filtered parts whose result is not empty.
            bool embed = gzipSourceStream && source.Length > 0;
            WriteReference(writer, digestValue, part.djwa(), embed, install);
        }
        MemoryStream root = documents[0];
        // The root document is filtered under this fixed name before its digest is taken. Its
        // reference URI is built from the namespace id.
        compressor.SetRootName("[Content_Types].xml");
        digestValue = oar.dbzn(compressor.Convert(root), install);
        {
            string identifier = string.Format(CultureInfo.InvariantCulture, "{0}nornetoignxml/item1.0", this.GetNamespaceId());
            WriteReference(writer, digestValue, identifier, false, install);
        }
    }

    protected override void WriteCertificate(IndentedXmlWriter writer, DigitalSignature signature)
    {
        CertificateInfo2 certificate = signature.fcrl();
        writer.WriteStartElement("dsig:Object");
        writer.WriteStartElement("dsig:inst.ApplicationId");
        writer.WriteStartElement("saxb:Package");
        writer.WriteElementString("version", CryptoFactory2.chdo(signature.fcrl()));
        writer.WriteElementString("createdBy", CryptoFactory2.chdn(certificate));
        writer.EndElement();

        // The certificate bytes from chdp are stored as Base64 text.
        writer.WriteElementString("saxb:SignerCertificateData", Convert.ToBase64String(CryptoFactory2.chdp(certificate)));
        writer.WriteFullEndElementNamed("dsig:inst.ApplicationId");
        writer.WriteFullEndElementNamed("dsig:Object");
    }

    protected override void WriteSignatureValue(IndentedXmlWriter writer, MemoryStream[] documents)
    {
        MemoryStream root = documents[0];
        writer.WriteStartElement("dsig:Manifest");
        writer.WriteStartElement("dsig:Reference");
        // The stream was left at its end by the earlier writes; without this reset, eyct would
        // find nothing to read.
        root.Position = 0;
        writer.eyct(root, false);
        writer.WriteFullEndElementNamed("dsig:Reference");
        writer.WriteFullEndElementNamed("dsig:Manifest");
    }

    protected override string GetContentType()
    {
        return string.Format(CultureInfo.InvariantCulture, "{0}", contentTypeId);
    }

    private static void WriteReference(IndentedXmlWriter writer, string digestValue, string identifier, bool embed, CipherId install)
    {
        // Each reference holds, in order: the URI, an optional embed marker, the transform string
        // for install, and the digest value.
        writer.WriteStartElement("dsig:Reference");
        writer.WriteAttribute("URI", identifier);
        if (embed)
            oar.dbzn(writer);
        writer.WriteStartElement("dsig:Transforms");
        string transforms = ZenbeMex.DigitalSignatures.DigitalSignatureUtil.fcsa(install);
        writer.WriteAttribute("dsig:Transform", transforms);
        writer.EndElement();
        writer.WriteElementString("dsig:DigestValue", digestValue);
        writer.WriteFullEndElementNamed("dsig:Reference");
    }

    private static bool ShouldCompress(EntryKey part)
    {
        // The match is ordinal and case-sensitive, so a part ending in ".XML" is not filtered.
        if (!".xml".Equals(Path.GetExtension(part.djwa()), StringComparison.Ordinal))
            return false;

        ResourceStreamProvider xmlPart = part.djwg() as ResourceStreamProvider;
        if (xmlPart == null)
            return false;

        // A part is filtered only when its entry's adob flag is false.
        return !xmlPart.FindEntry(part).adob();
    }

    private string GetNamespaceId()
    {
        return string.Format(CultureInfo.InvariantCulture, "{0}", namespaceId);
    }

    private static string GetTimestamp()
    {
        // The brackets, dashes and T are escaped literals. The colons are the time separator of
        // the current culture, so they follow that culture's setting.
        return pue.dlzj().ToString("\\[yyyy\\-MM\\-dd\\THH:mm:ssZ\\]", CultureInfo.CurrentCulture);
    }
}
