/// <summary>
/// Writes parts of an XML signature through XmlDocumentWriter by overriding lhm hooks. Data streams
/// are copied raw from their start, and each stream also gets a reference element holding its
/// digest. The signature block holds key values from the envelope and the Base64 serial number from
/// CryptoBridge.GetSerialNumber. BuildSignatureXml produces a separate fragment with the sign time,
/// a digest over the serial number, and the issuer and subject names. AppendSignedBytes splices the
/// Base64 signature value into the last stream, just before its fixed closing text.
/// </summary>
internal abstract class SignatureWriterBase : lhm {
	protected SignatureWriterBase() {
	}

	protected override void WriteStreams(XmlDocumentWriter writer, System.IO.MemoryStream[] streams) {
		foreach (System.IO.MemoryStream stream in streams) {
			// Rewinds each stream so the whole content is copied even if it was read or written
			// before.
			stream.Position = 0L;
			writer.WriteRawStream(stream, false);
		}
	}

	protected override void WriteSignature(XmlDocumentWriter writer, ZenbeMex.DigitalSignatures.DigitalSignature signature) {
		writer.WriteStartElement(StringTable.cgza(1247315643));
		// The key value part is skipped when the envelope's key kind is Unknown; the serial number
		// element is written in every case.
		if (CryptoBridge.GetPrimaryKeyKind(signature.fcyg()) != KeyKind.Unknown) {
			WriteKeyValue(writer, signature.fcyg());
		}
		writer.WriteStartElement(StringTable.cgza(1247315637));
		writer.WriteElement(StringTable.cgza(1247314789), System.Convert.ToBase64String(CryptoBridge.GetSerialNumber(signature.fcyg())));
		writer.EndElement();
		writer.WriteEndElement(StringTable.cgza(1247315643));
	}

	private static void WriteKeyValue(XmlDocumentWriter writer, CmsEnvelope envelope) {
		KeyKind kind = CryptoBridge.GetPrimaryKeyKind(envelope);
		// EllipticCurve keys write nothing here. Dsa writes its four parameters, and every other
		// kind goes through the RSA path.
		if (kind != KeyKind.EllipticCurve) {
			writer.WriteStartElement(StringTable.cgza(1247315622));
			if (kind == KeyKind.Dsa) {
				WriteDsaKeyValue(writer, envelope);
			} else {
				WriteRsaKeyValue(writer, envelope);
			}
			writer.WriteEndElement(StringTable.cgza(1247315622));
		}
	}

	private static void WriteDsaKeyValue(XmlDocumentWriter writer, CmsEnvelope envelope) {
		DsaParameterSet parameters = CryptoBridge.GetDsaParameters(envelope);
		writer.WriteStartElement(StringTable.cgza(1247315607));
		writer.WriteElement(StringTable.cgza(1247024441), System.Convert.ToBase64String(parameters.dfwd()));
		writer.WriteElement(StringTable.cgza(1247024433), System.Convert.ToBase64String(parameters.dfwe()));
		writer.WriteElement(StringTable.cgza(1247024513), System.Convert.ToBase64String(parameters.dfwf()));
		writer.WriteElement(StringTable.cgza(1247024385), System.Convert.ToBase64String(parameters.dfwg()));
		writer.EndElement();
	}

	private static void WriteRsaKeyValue(XmlDocumentWriter writer, CmsEnvelope envelope) {
		PayloadCipher key = CryptoBridge.GetRsaPublicKey(envelope);
		writer.WriteStartElement(StringTable.cgza(1247315589));
		writer.WriteElement(StringTable.cgza(1247315563), System.Convert.ToBase64String(key.GetEncryptTransform().aqyx()));
		writer.WriteElement(StringTable.cgza(1247315557), System.Convert.ToBase64String(key.GetDecryptTransform().aqyx()));
		writer.EndElement();
	}

	protected override void WriteStreamsWithOptions(XmlDocumentWriter writer, System.IO.MemoryStream[] streams, SignedReferenceList references, AlgorithmKind algorithm) {
		// One reference element per stream, in array order, each digested with the given
		// algorithm.
		foreach (System.IO.MemoryStream stream in streams) {
			WriteReference(writer, stream, algorithm);
		}
	}

	protected override string GetSignatureName() {
		return StringTable.cgza(1247315542);
	}

	protected override System.IO.MemoryStream[] AppendSignedBytes(System.IO.MemoryStream[] streams, ZenbeMex.DigitalSignatures.DigitalSignature signature, byte[] signatureValue) {
		// The caller's array is changed in place: its last slot gets the new stream and the same
		// array is returned. An empty array gives index -1 and throws.
		int last = streams.Length - 1;
		streams[last] = AppendSignatureValue(streams[last], signatureValue);
		return streams;
	}

	private static System.IO.MemoryStream AppendSignatureValue(System.IO.MemoryStream stream, byte[] signatureValue) {
		// ToArray copies the whole buffer whatever the Position, and the input stream itself is
		// left unchanged.
		byte[] content = stream.ToArray();
		// The content must end with the fixed suffix text. With 100 content bytes and a 12-byte
		// suffix, suffixStart is 88 and bytes 88 to 99 are compared. Content shorter than the
		// suffix makes suffixStart negative, and GetString throws.
		int suffixStart = content.Length - System.Text.Encoding.UTF8.GetByteCount(StringTable.cgza(1247315517));
		if (System.Text.Encoding.UTF8.GetString(content, suffixStart, content.Length - suffixStart) != StringTable.cgza(1247315517)) {
			throw new System.InvalidOperationException(StringTable.cgza(1247315467));
		}
		// UTF-8 without a byte order mark, because these bytes are spliced into the middle of
		// existing content.
		XmlDocumentWriter writer = new XmlDocumentWriter((System.IO.Stream)new System.IO.MemoryStream(), (System.Text.Encoding)new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false), false);
		writer.WriteStartElement(StringTable.cgza(1247315389));
		writer.WriteStartElement(StringTable.cgza(1247315353));
		writer.WriteStartElement(StringTable.cgza(1247315324));
		writer.WriteElement(StringTable.cgza(1247315288), System.Convert.ToBase64String(signatureValue));
		writer.WriteEndElement(StringTable.cgza(1247315324));
		writer.WriteEndElement(StringTable.cgza(1247315353));
		writer.WriteEndElement(StringTable.cgza(1247315389));
		writer.Flush();
		byte[] inserted = ((System.IO.MemoryStream)writer.GetBaseStream()).ToArray();
		System.IO.MemoryStream result = new System.IO.MemoryStream();
		// The result is the prefix, then the three nested elements holding the Base64 signature
		// value, then the suffix again, rewound to position 0 for the caller.
		result.Write(content, 0, suffixStart);
		result.Write(inserted, 0, inserted.Length);
		result.Write(System.Text.Encoding.UTF8.GetBytes(StringTable.cgza(1247315517)), 0, System.Text.Encoding.UTF8.GetByteCount(StringTable.cgza(1247315517)));
		result.Position = 0L;
		return result;
	}

	/// <summary>
	/// Each WriteStartElement is closed by a WriteEndElement naming the same entry, in reverse
	/// order, and moving one call breaks the nesting. The digest method and value elements use the
	/// same names that WriteReferenceElement writes.
	/// </summary>
	protected static System.IO.MemoryStream BuildSignatureXml(ZenbeMex.DigitalSignatures.DigitalSignature signature) {
		XmlDocumentWriter writer = new XmlDocumentWriter((System.IO.Stream)new System.IO.MemoryStream(), (System.Text.Encoding)new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false), false);
		writer.WriteStartElement(StringTable.cgza(1247314738));
		writer.WriteStartElement(StringTable.cgza(1247315257));
		writer.WriteAttribute(StringTable.cgza(1247315227), StringTable.cgza(1247315220));
		writer.WriteAttribute(StringTable.cgza(1247108746), StringTable.cgza(1247315180));
		writer.WriteStartElement(StringTable.cgza(1247315146));
		writer.WriteAttribute(StringTable.cgza(1247030359), StringTable.cgza(1247315120));
		writer.WriteStartElement(StringTable.cgza(1247315103));
		writer.WriteElement(StringTable.cgza(1247315068), FormatHelper.FormatDateLong(signature.SignTime));
		writer.WriteStartElement(StringTable.cgza(1247315047));
		writer.WriteStartElement(StringTable.cgza(1247315011));
		writer.WriteStartElement(StringTable.cgza(1247315005));
		writer.WriteStartElement(StringTable.cgza(1247317253));
		writer.WriteAttribute(StringTable.cgza(1247319386), StringTable.cgza(1247030922));
		writer.WriteEndElement(StringTable.cgza(1247317253));
		// The digest object is created from the envelope's algorithm id and applied by
		// DigestHelper.bvoo to the serial number bytes. The result is written in Base64.
		byte[] digest = DigestHelper.bvoo(CryptoBridge.CreateDigest(CryptoBridge.GetEnvelopeAlgorithmId(signature.fcyg())), CryptoBridge.GetSerialNumber(signature.fcyg()));
		writer.WriteElement(StringTable.cgza(1247317271), System.Convert.ToBase64String(digest));
		writer.WriteEndElement(StringTable.cgza(1247315005));
		writer.WriteStartElement(StringTable.cgza(1247314977));
		writer.WriteElement(StringTable.cgza(1247314955), CryptoBridge.GetIssuerName(signature.fcyg()));
		writer.WriteElement(StringTable.cgza(1247312894), CryptoBridge.GetSubjectName(signature.fcyg()));
		writer.WriteEndElement(StringTable.cgza(1247314977));
		writer.WriteEndElement(StringTable.cgza(1247315011));
		writer.WriteEndElement(StringTable.cgza(1247315047));
		writer.WriteStartElement(StringTable.cgza(1247312871));
		writer.Open(StringTable.cgza(1247312836));
		writer.WriteEndElement(StringTable.cgza(1247312871));
		writer.WriteEndElement(StringTable.cgza(1247315103));
		writer.WriteEndElement(StringTable.cgza(1247315146));
		writer.WriteEndElement(StringTable.cgza(1247315257));
		writer.WriteEndElement(StringTable.cgza(1247314738));
		writer.Flush();
		// No rewind happens here; WriteStreams sets Position to 0 before copying.
		return (System.IO.MemoryStream)writer.GetBaseStream();
	}

	private static void WriteReference(XmlDocumentWriter writer, System.IO.MemoryStream stream, AlgorithmKind algorithm) {
		// A null id from FindId is formatted as an empty string by string.Format.
		string uri = string.Format(StringTable.cgza(1247204582), FindId(stream));
		string text = FindText(stream);
		// When a text value is found and StringHelper.dwlf accepts it, the digest covers that
		// text's UTF-8 bytes; otherwise it covers the stream itself.
		System.IO.MemoryStream source = (StringHelper.dwlf(text) ? new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)) : stream);
		TextExport export = new TextExport();
		export.eczo(StringTable.cgza(1247314594));
		string digest = lhm.coey(export.bbpk((System.IO.Stream)source), algorithm);
		string algorithmUri = ZenbeMex.DigitalSignatures.DigitalSignatureUtil.fcyw(algorithm);
		WriteReferenceElement(writer, digest, uri, algorithmUri);
	}

	private static string FindId(System.IO.MemoryStream stream) {
		// The attribute is looked up on the reader's current element first. Otherwise elements
		// with the given name are walked and the first one carrying the attribute is used; the
		// result is null if none has it.
		BoolParser reader = new BoolParser((System.IO.Stream)stream);
		string id = reader.aaux(StringTable.cgza(1247030359), (string)null);
		if (id != null) {
			return id;
		}
		while (reader.aaux(StringTable.cgza(1247314738))) {
			id = reader.aaux(StringTable.cgza(1247030359), (string)null);
			if (id != null) {
				return id;
			}
		}
		return null;
	}

	private static string FindText(System.IO.MemoryStream stream) {
		BoolParser reader = new BoolParser((System.IO.Stream)stream);
		// Returns aavg for the first element in the walk whose aavj equals the table string, or
		// null when the walk ends without a match.
		while (reader.aaux(StringTable.cgza(1247314738))) {
			if (reader.aavj() == StringTable.cgza(1247312795)) {
				return reader.aavg();
			}
		}
		return null;
	}

	private static void WriteReferenceElement(XmlDocumentWriter writer, string digest, string uri, string algorithmUri) {
		writer.WriteStartElement(StringTable.cgza(1247317209));
		// Only a uri equal to one fixed string gets the alternate attribute value and the extra
		// content written by lhm.coey.
		bool isSpecialReference = uri == StringTable.cgza(1247314683);
		writer.WriteAttribute(StringTable.cgza(1247108765), isSpecialReference ? StringTable.cgza(1247312733) : StringTable.cgza(1247312780));
		writer.WriteAttribute(StringTable.cgza(1246907520), uri);
		if (isSpecialReference) {
			lhm.coey(writer);
		}
		writer.WriteStartElement(StringTable.cgza(1247317253));
		writer.WriteAttribute(StringTable.cgza(1247319386), algorithmUri);
		writer.EndElement();
		writer.WriteElement(StringTable.cgza(1247317271), digest);
		writer.WriteEndElement(StringTable.cgza(1247317209));
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override bool IsSignatureSupported() {
		return true;
	}
}
