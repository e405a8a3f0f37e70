/*
 * Builds the XML parts of a digital signature, each in its own in-memory stream. WriteSignature
 * passes the work to the base CreateSignatureStream with a true flag. BuildParts fills an array
 * sized for the signature kind with a references part from the key ring and a
 * signature-information part. It adds a third part only for Extended or later kinds. Both XML
 * builders write UTF-8 without a byte-order mark, close elements innermost first, and flush before
 * returning the writer's underlying stream.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex.DigitalSignatures;

internal sealed class DigitalSignatureWriter2 : SignatureWriterBase
{
	public DigitalSignatureWriter2() { }

	internal override MemoryStream WriteSignature(PackageWriter3 keyRing, DigitalSignature digitalSignature)
	{
		return this.CreateSignatureStream(keyRing, digitalSignature, true);
	}

	protected override MemoryStream[] BuildParts(PackageWriter3 keyRing, DigitalSignature digitalSignature)
	{
		// Slots 0 and 1 are always filled, so GetPartCount must return at least 2 for every kind
		// and at least 3 from Extended up. A smaller count throws IndexOutOfRangeException.
		MemoryStream[] ds = new MemoryStream[DigitalSignature.GetPartCount(digitalSignature.GetSignatureKind())];
		ds[0] = BuildObjectPart(keyRing, digitalSignature);
		ds[1] = BuildObjectPart(digitalSignature);

		// Relies on the SignatureKind ordering: Extended and every later value get the extra part.
		if (digitalSignature.GetSignatureKind() >= SignatureKind.Extended)
		{
			ds[2] = SignatureWriterBase.BuildExtraPart(digitalSignature);
		}

		return ds;
	}

	private static MemoryStream BuildObjectPart(PackageWriter3 keyRing, DigitalSignature digitalSignature)
	{
		IndentedXmlWriter ts = new IndentedXmlWriter(new MemoryStream(),
			new UTF8Encoding(false), false);
		ts.WriteStartElement(StringTable2.Lookup(-2076596085));
		ts.WriteAttribute(StringTable2.Lookup(-2076897764),
			StringTable2.Lookup(-2076597485));
		ts.WriteAttribute(StringTable2.Lookup(-2076597499),
			NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DigitalSignature, false));
		ts.WriteStartElement(StringTable2.Lookup(-2076597461));
		// One hash id, taken from the signature's digest algorithm, is shared by every key ring
		// entry's reference.
		CipherId dcp = CryptoFactory2.GetHashId(
			digitalSignature.GetDigestAlgorithm());

		// An empty key ring still writes the enclosing element, just with no references inside.
		foreach (EntryKey ki in keyRing)
		{
			ki.WriteReference(ts, dcp);
		}

		ts.WriteFullEndElementNamed(StringTable2.Lookup(-2076597461));
		ts.WriteStartElement(StringTable2.Lookup(-2076598049));
		ts.WriteStartElement(StringTable2.Lookup(-2076596090));
		ts.WriteAttribute(StringTable2.Lookup(-2076897764),
			StringTable2.Lookup(-2076597468));
		ts.WriteAttribute(StringTable2.Lookup(-2076934697),
			StringTable2.Lookup(-2076594442));
		ts.WriteStartElement(StringTable2.Lookup(-2076597426));
		ts.WriteElementString(StringTable2.Lookup(-2076597388),
			StringTable2.Lookup(-2076597351));
		ts.WriteElementString(StringTable2.Lookup(-2076597372),
			NumberFormatter3.FormatDateTime(digitalSignature.SignTime));
		ts.WriteFullEndElementNamed(StringTable2.Lookup(-2076597426));
		ts.WriteFullEndElementNamed(StringTable2.Lookup(-2076596090));
		ts.WriteFullEndElementNamed(StringTable2.Lookup(-2076598049));
		ts.WriteFullEndElementNamed(StringTable2.Lookup(-2076596085));
		// Flushing pushes buffered output into the MemoryStream; without it, the returned stream
		// could lack the tail of the XML.
		ts.FlushWriter();

		return (MemoryStream)ts.GetBaseStream();
	}

	private static MemoryStream BuildObjectPart(DigitalSignature digitalSignature)
	{
		IndentedXmlWriter ts = new IndentedXmlWriter(new MemoryStream(),
			new UTF8Encoding(false), false);

		ts.WriteStartElement(StringTable2.Lookup(-2076596085));
		ts.WriteAttribute(StringTable2.Lookup(-2076897764),
			StringTable2.Lookup(-2076597334));
		ts.WriteStartElement(StringTable2.Lookup(-2076598049));
		ts.WriteStartElement(StringTable2.Lookup(-2076596090));
		ts.WriteAttribute(StringTable2.Lookup(-2076897764),
			StringTable2.Lookup(-2076597283));
		ts.WriteAttribute(StringTable2.Lookup(-2076934697),
			StringTable2.Lookup(-2076594442));
		ts.WriteStartElement(StringTable2.Lookup(-2076594915));
		ts.WriteAttribute(StringTable2.Lookup(-2076910360),
			NamespaceRegistry.LookupNamespace(OpenXmlPartKind.MicrosoftDigitalSignature, false));

		Guid signatureLineId = digitalSignature.GetSignatureLineId();
		// Guid.Empty means no signature line. This flag chooses between an element and a raw line
		// for the id, decides whether the provider id is written, and picks the value of the last
		// element.
		bool haveSignatureLineId = !signatureLineId.Equals(Guid.Empty);

		if (haveSignatureLineId)
		{
			signatureLineId = digitalSignature.GetSignatureLineId();
			// The Guid is formatted with a table format string and then upper-cased.
			ts.WriteElementString(StringTable2.Lookup(-2076594897),
				signatureLineId.ToString(StringTable2.Lookup(-2076887890)).ToUpper());
		}
		else
		{
			// Without a line id, a raw line is written under the same table key instead of an
			// element.
			ts.WriteRawLine(StringTable2.Lookup(-2076594897));
		}

		ts.WriteRawLine(StringTable2.Lookup(-2076594855));

		// The provider id is written as Base64 text only when a signature line exists and the id
		// has bytes; otherwise a raw line is written.
		if (haveSignatureLineId && ArrayUtil2.IsNotEmpty(digitalSignature.GetProviderId()))
		{
			ts.WriteElementString(StringTable2.Lookup(-2076594843),
				Convert.ToBase64String(digitalSignature.GetProviderId()));
		}
		else
		{
			ts.WriteRawLine(StringTable2.Lookup(-2076594843));
		}

		ts.WriteElementString(StringTable2.Lookup(-2076594937),
			digitalSignature.Comments);
		ts.WriteElementString(StringTable2.Lookup(-2076594808),
			digitalSignature.WindowsVersion);
		ts.WriteElementString(StringTable2.Lookup(-2076594831),
			digitalSignature.OfficeVersion);
		ts.WriteElementString(StringTable2.Lookup(-2076594727),
			digitalSignature.ApplicationVersion);
		ts.WriteElementString(StringTable2.Lookup(-2076597307),
			StringTable2.Lookup(-2076898735));
		ts.WriteIntElement(StringTable2.Lookup(-2076594705),
			digitalSignature.HorizontalResolution);
		ts.WriteIntElement(StringTable2.Lookup(-2076594752),
			digitalSignature.VerticalResolution);
		ts.WriteIntElement(StringTable2.Lookup(-2076595180),
			digitalSignature.ColorDepth);
		// An empty requested-signer Guid writes a fixed table string; otherwise the Guid is
		// written in the same upper-cased format as the line id.
		ts.WriteElementString(StringTable2.Lookup(-2076594765),
			digitalSignature.GetRequestedSignerId().Equals(Guid.Empty) ? StringTable2.Lookup(-2076816244) : digitalSignature.GetRequestedSignerId().ToString(StringTable2.Lookup(-2076887890)).ToUpper());
		ts.WriteRawLine(StringTable2.Lookup(-2076597258));
		ts.WriteElementString(StringTable2.Lookup(-2076597741),
			StringTable2.Lookup(-2076985984));
		// The Standard kind gets a table string here, and every other kind gets an empty element.
		ts.WriteElementString(StringTable2.Lookup(-2076597700),
			digitalSignature.GetSignatureKind() == SignatureKind.Standard ? StringTable2.Lookup(-2076772009) : string.Empty);
		// Follows haveSignatureLineId: one table value is written with a line id, another without.
		ts.WriteElementString(StringTable2.Lookup(-2076594867),
			haveSignatureLineId ? StringTable2.Lookup(-2076934533) : StringTable2.Lookup(-2076898735));
		// Closed innermost first, matching the four elements opened above.
		ts.WriteFullEndElementNamed(StringTable2.Lookup(-2076594915));
		ts.WriteFullEndElementNamed(StringTable2.Lookup(-2076596090));
		ts.WriteFullEndElementNamed(StringTable2.Lookup(-2076598049));
		ts.WriteFullEndElementNamed(StringTable2.Lookup(-2076596085));
		ts.FlushWriter();

		return (MemoryStream)ts.GetBaseStream();
	}
}
