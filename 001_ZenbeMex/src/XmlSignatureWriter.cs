/*
 * Writes the parts of an XML signature as overrides of lhm. The constructor draws two GUIDs that
 * stay fixed for the instance, so GetOriginId and GetSignatureName return the same text on every
 * call. SignToStreams builds a small Relationships document in a MemoryStream. WriteSignedParts
 * digests every part and then the first stream of prepO, writing one Object per digest.
 * WriteContent copies that same first stream raw into KeyInfo/X509Data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using ZenbeMex.DigitalSignatures;

internal sealed class XmlSignatureWriter : lhm
{
	private readonly Guid originId;

	private readonly Guid signatureId;

	internal XmlSignatureWriter()
	{
		signatureId = GuidFactory.byod();
		originId = GuidFactory.byod();
	}

	internal override MemoryStream Sign(SignedReferenceList parts, DigitalSignature signature)
	{
		return coey(parts, signature, true);
	}

	protected override MemoryStream[] SignToStreams(SignedReferenceList parts, DigitalSignature signature)
	{
		// Uses a UTF-8 encoding that emits no byte order mark.
		XmlDocumentWriter xmlWriter = new XmlDocumentWriter(new MemoryStream(), new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), false);
		xmlWriter.WriteStartElement("Relationships");
		xmlWriter.WriteAttribute("xmlns", GetOriginId());
		xmlWriter.WriteAttribute("Id", $"rIdX{GetSignatureName()}");
		xmlWriter.WriteStartElement("Relationship");
		xmlWriter.WriteAttribute("Type", "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/origin");
		xmlWriter.Seek(GetSigningTime());
		xmlWriter.WriteEndElement("Relationship");
		xmlWriter.WriteEndElement("Relationships");
		xmlWriter.Flush();
		// The single element is the writer's own base stream, so it must be a MemoryStream, which
		// the constructor call above provides.
		return new MemoryStream[1] { (MemoryStream)xmlWriter.GetBaseStream() };
	}

	protected override void WriteSignedParts(XmlDocumentWriter xmlWriter, MemoryStream[] prepO, SignedReferenceList parts, AlgorithmKind opts)
	{
		TextExport textExport = new TextExport();
		foreach (PartUri part in parts)
		{
			MemoryStream memoryStream = part.cxjs().Export(part);
			// Parts that pass IsTransformedRelationshipPart are transformed by TextExport before
			// digesting. Only for those parts, and only when the transformed stream is non-empty,
			// isEmpty is true, and WriteObject then writes lhm.coey(xmlWriter) instead of a
			// Manifest and DigestValue.
			bool flag = IsTransformedRelationshipPart(part);
			if (flag)
			{
				memoryStream = textExport.bbpk(memoryStream);
			}
			string text = lhm.coey(memoryStream, opts);
			bool isEmpty = flag && memoryStream.Length != 0;
			WriteObject(xmlWriter, text, part.cxjm(), isEmpty, opts);
		}
		MemoryStream memoryStream2 = prepO[0];
		// The same TextExport, now configured with this content-type string, transforms the first
		// prepO stream, and that stream's digest is written under the rIdX-prefixed origin id.
		textExport.eczo("application/vnd.openxmlformats-package.relationships+xml;JPEG=-1;PNG=-1;odttf=-1;Extension=*");
		string text2 = lhm.coey(textExport.bbpk(memoryStream2), opts);
		string envelopePartName = $"rIdX{GetOriginId()}";
		WriteObject(xmlWriter, text2, envelopePartName, false, opts);
	}

	protected override void WriteSignatureInfo(XmlDocumentWriter xmlWriter, DigitalSignature signature)
	{
		CmsEnvelope envelope = signature.fcyg();
		xmlWriter.WriteStartElement("SignedInfo");
		xmlWriter.WriteStartElement("CanonicalizationMethod");
		xmlWriter.WriteStartElement("SignatureMethod");
		// Algorithm receives the envelope's issuer name, Type its subject name, and SignatureValue
		// the Base64 of its serial number.
		xmlWriter.WriteElement("Algorithm", CryptoBridge.GetIssuerName(signature.fcyg()));
		xmlWriter.WriteElement("Type", CryptoBridge.GetSubjectName(envelope));
		xmlWriter.EndElement();
		string value = Convert.ToBase64String(CryptoBridge.GetSerialNumber(envelope));
		xmlWriter.WriteElement("SignatureValue", value);
		xmlWriter.WriteEndElement("CanonicalizationMethod");
		xmlWriter.WriteEndElement("SignedInfo");
	}

	protected override void WriteContent(XmlDocumentWriter xmlWriter, MemoryStream[] prepO)
	{
		MemoryStream ms = prepO[0];
		xmlWriter.WriteStartElement("KeyInfo");
		xmlWriter.WriteStartElement("X509Data");
		// Rewinds first, since the stream may still be positioned at its end.
		ms.Position = 0L;
		xmlWriter.WriteRawStream(ms, false);
		xmlWriter.WriteEndElement("X509Data");
		xmlWriter.WriteEndElement("KeyInfo");
	}

	protected override string GetSignatureName()
	{
		return $"sigOrigin{signatureId}";
	}

	private static void WriteObject(XmlDocumentWriter xmlWriter, string envelopeContent, string envelopePartName, bool isEmpty, AlgorithmKind opts)
	{
		xmlWriter.WriteStartElement("Object");
		xmlWriter.WriteAttribute("Id", envelopePartName);
		if (isEmpty)
		{
			lhm.coey(xmlWriter);
		}
		else
		{
			xmlWriter.WriteStartElement("Manifest");
			string value = DigitalSignatureUtil.fcyw(opts);
			xmlWriter.WriteAttribute("Reference", value);
			xmlWriter.EndElement();
			xmlWriter.WriteElement("DigestValue", envelopeContent);
		}
		xmlWriter.WriteEndElement("Object");
	}

	/// <summary>
	/// True only when the extension is .rels in any letter case, the source is a
	/// ResourceStreamProvider, and the FindEntry result's byed() is false.
	/// </summary>
	private static bool IsTransformedRelationshipPart(PartUri part)
	{
		if (!".rels".Equals(Path.GetExtension(part.cxjm()), StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}
		ResourceStreamProvider provider = part.cxjs() as ResourceStreamProvider;
		if (provider == null)
		{
			return false;
		}
		return !provider.FindEntry(part).byed();
	}

	private string GetOriginId()
	{
		return $"sigOrigin{originId}";
	}

	private static string GetSigningTime()
	{
		// Invariant culture keeps digits and separators the same under any locale, and the Z is
		// written as a literal character.
		return DateTimeHelper.GetNow().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
	}
}
