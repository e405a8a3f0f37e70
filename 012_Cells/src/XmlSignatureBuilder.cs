/*
 * Builds the XML element trees for a signed document from a certificate entry, using SHA1 or
 * SHA256 as chosen in the constructor or through the setters. ConfigureAlgorithms fixes the active
 * signing and digest algorithms and creates the shared keyInfo node. It must therefore run before
 * any builder that reads those fields or attaches keyInfo. Text to be hashed or signed is produced
 * by serializing an element with AcceptName and then passing it through XmlSignatureWriter2 under
 * a lock on its azas object. Digests come from CertificateSigner, computed over the encoded text
 * or over a stream, and are stored Base64-encoded.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal class XmlSignatureBuilder
{
	protected EntryList7 certificate;

	/// <summary>
	/// Node naming the active digest method. It is rebuilt by each ConfigureAlgorithms call, and
	/// that same instance is attached to every reference and digest element these builders create
	/// afterwards.
	/// </summary>
	protected EntryListWriter2 keyInfo;

	/// <summary>
	/// Configured pair, which ConfigureAlgorithms copies into the active pair unless it is called
	/// with Md5Digest.
	/// </summary>
	protected Digest signingAlgorithm;

	protected Digest digestAlgorithm;

	/// <summary>
	/// Active pair used for hashing, signing and method names. It holds the enum default until
	/// ConfigureAlgorithms runs.
	/// </summary>
	protected Digest activeSigningAlgorithm;

	protected Digest activeDigestAlgorithm;

	[ToggleAttribute(true)]
	public XmlSignatureBuilder(EntryList7 customer)
	{
		// A null entry list is rejected up front as invalid data.
		if (customer == null)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187698213));
		}
		certificate = customer;
		// The default pair is SHA256 when nz.njf equals nz.njd and SHA1 otherwise. The setters can
		// change it before ConfigureAlgorithms copies it.
		if (nz.njf == nz.njd)
		{
			signingAlgorithm = Digest.SHA256;
			digestAlgorithm = Digest.SHA256;
			return;
		}
		signingAlgorithm = Digest.SHA1;
		digestAlgorithm = Digest.SHA1;
	}

	public Digest GetSigningAlgorithm()
	{
		return signingAlgorithm;
	}

	/// <summary>
	/// Takes effect only at the next ConfigureAlgorithms call, because only the active fields are
	/// read when building.
	/// </summary>
	public void SetSigningAlgorithm(Digest value)
	{
		signingAlgorithm = value;
	}

	public Digest GetDigestAlgorithm()
	{
		return digestAlgorithm;
	}

	public void SetDigestAlgorithm(Digest value)
	{
		digestAlgorithm = value;
	}

	/// <summary>
	/// Picks the name from the key's algorithm and the active signing algorithm. Md5Digest yields
	/// one fixed name. Sha256Digest and every other algorithm each have a SHA1 name and a SHA256
	/// name. Any other active value throws ArgumentException with that value appended.
	/// </summary>
	protected string GetSignatureMethodName(SignatureAlgorithm algorithm)
	{
		if (algorithm == SignatureAlgorithm.Md5Digest)
		{
			return StringPool.Lookup(-187709086);
		}
		if (algorithm == SignatureAlgorithm.Sha256Digest)
		{
			if (activeSigningAlgorithm == Digest.SHA1)
			{
				return StringPool.Lookup(-187709091);
			}
			if (activeSigningAlgorithm == Digest.SHA256)
			{
				return StringPool.Lookup(-187709163);
			}
			throw new ArgumentException(StringPool.Lookup(-187708977) + activeSigningAlgorithm.ToString());
		}
		if (activeSigningAlgorithm == Digest.SHA1)
		{
			return StringPool.Lookup(-187709008);
		}
		if (activeSigningAlgorithm == Digest.SHA256)
		{
			return StringPool.Lookup(-187709341);
		}
		throw new ArgumentException(StringPool.Lookup(-187708977) + activeSigningAlgorithm.ToString());
	}

	/// <summary>
	/// Depends only on activeDigestAlgorithm, so the name reflects the last ConfigureAlgorithms
	/// call.
	/// </summary>
	protected string GetDigestMethodName()
	{
		if (activeDigestAlgorithm == Digest.SHA1)
		{
			return StringPool.Lookup(-187709349);
		}
		if (activeDigestAlgorithm == Digest.SHA256)
		{
			return StringPool.Lookup(-187709426);
		}
		throw new ArgumentException(StringPool.Lookup(-187708977) + activeSigningAlgorithm.ToString());
	}

	protected void ConfigureAlgorithms(SignatureAlgorithm algorithm)
	{
		// Md5Digest forces SHA1 for both active algorithms whatever was configured, and any other
		// value uses the configured pair.
		if (algorithm == SignatureAlgorithm.Md5Digest)
		{
			activeSigningAlgorithm = Digest.SHA1;
			activeDigestAlgorithm = Digest.SHA1;
		}
		else
		{
			activeSigningAlgorithm = signingAlgorithm;
			activeDigestAlgorithm = digestAlgorithm;
		}
		// A new keyInfo node replaces the previous one and carries the digest method name just
		// chosen.
		keyInfo = new EntryListWriter2(StringPool.Lookup(-187698120));
		keyInfo.entries.Add(new Attribute3(StringPool.Lookup(-187695238), GetDigestMethodName()));
	}

	[ToggleAttribute(true)]
	protected Element2 BuildKeyInfo(CertificateEntry entry)
	{
		// The key value child is added only when the credential's key algorithm is not
		// Sha256Digest. The container with the Base64 raw certificate data is always added, after
		// it.
		Element2 element = new Element2(StringPool.Lookup(-187697446), string.Empty);
		if (entry.GetCredential().GetKeyAlgorithm() != SignatureAlgorithm.Sha256Digest)
		{
			string value = entry.GetCredential().GetPublicKeyXml();
			Element2 keyValue = new Element2(StringPool.Lookup(-187709188), value);
			element.AddChild(keyValue);
		}
		string text = Convert.ToBase64String(entry.GetCredential().GetRawData());
		Element2 child = new Element2(StringPool.Lookup(-187697479), text);
		Element2 container = new Element2(StringPool.Lookup(-187697496), string.Empty);
		container.AddChild(child);
		element.AddChild(container);
		return element;
	}

	protected Element2 BuildHeaderElement(CertificateEntry entry)
	{
		// The value is the formatted validity end wrapped between two fixed strings.
		string str = FormatTimestamp(entry.GetValidUntil());
		string value = StringPool.Lookup(-187709235) + str + StringPool.Lookup(-187708628);
		return new Element2(StringPool.Lookup(-187697648), value);
	}

	protected Element2 BuildSignedInfo(CertificateEntry entry)
	{
		// Nesting is root, header, security, then token, and the token children follow in the
		// fixed order in which they are added below.
		Element2 root = new Element2(StringPool.Lookup(-187697000), string.Empty) { kdn = { new Attribute3(StringPool.Lookup(-187696273), StringPool.Lookup(-187708435)) } };
		Element2 header = new Element2(StringPool.Lookup(-187697648), string.Empty);
		root.AddChild(header);
		Element2 security = new Element2(StringPool.Lookup(-187697430), string.Empty);
		security.kdn.Add(new Attribute3(StringPool.Lookup(-187696273), StringPool.Lookup(-187697470)));
		security.kdn.Add(new Attribute3(StringPool.Lookup(-187695179), StringPool.Lookup(-187708424)));
		header.AddChild(security);
		Element2 token = new Element2(StringPool.Lookup(-187708462), string.Empty);
		token.kdn.Add(new Attribute3(StringPool.Lookup(-187696177), StringPool.Lookup(-187708504)));
		security.AddChild(token);

		string idValue = string.Empty;
		// An empty Guid identifier yields an empty value instead of the wrapped Guid text.
		if (!entry.ReadIdentifier().Equals(Guid.Empty))
		{
			idValue = StringPool.Lookup(-187699798) + entry.ReadIdentifier().ToString() + StringPool.Lookup(-187720493);
		}
		token.AddChild(new Element2(StringPool.Lookup(-187708826), idValue));

		// Null description, payload and label become empty strings, so each of these child
		// elements is always present.
		string description = string.IsNullOrEmpty(entry.GetDescription()) ? string.Empty : entry.GetDescription();
		token.AddChild(new Element2(StringPool.Lookup(-187708812), description));

		string payload = (entry.GetPayload() == null) ? string.Empty : Convert.ToBase64String(entry.GetPayload());
		token.AddChild(new Element2(StringPool.Lookup(-187708864), payload));

		string label = string.IsNullOrEmpty(entry.GetLabel()) ? string.Empty : entry.GetLabel();
		token.AddChild(new Element2(StringPool.Lookup(-187697231), label));

		token.AddChild(new Element2(StringPool.Lookup(-187708833), StringPool.Lookup(-187708886)));
		token.AddChild(new Element2(StringPool.Lookup(-187708868), StringPool.Lookup(-187708920)));
		token.AddChild(new Element2(StringPool.Lookup(-187708899), StringPool.Lookup(-187708920)));
		token.AddChild(new Element2(StringPool.Lookup(-187708684), StringPool.Lookup(-187720485)));
		token.AddChild(new Element2(StringPool.Lookup(-187708731), StringPool.Lookup(-187708706)));
		token.AddChild(new Element2(StringPool.Lookup(-187708765), StringPool.Lookup(-187708742)));
		token.AddChild(new Element2(StringPool.Lookup(-187708788), StringPool.Lookup(-187708769)));

		// Unlike the identifier, the lock id is wrapped even when it is Guid.Empty.
		Guid lockId = entry.ReadLockId();
		token.AddChild(new Element2(StringPool.Lookup(-187708058), StringPool.Lookup(-187699798) + lockId.ToString() + StringPool.Lookup(-187720493)));
		token.AddChild(new Element2(StringPool.Lookup(-187708040), string.Empty));

		int keyType = entry.GetKeyType();
		token.AddChild(new Element2(StringPool.Lookup(-187708067), keyType.ToString()));
		// Reads activeDigestAlgorithm, so it reflects the last ConfigureAlgorithms call.
		token.AddChild(new Element2(StringPool.Lookup(-187708110), GetDigestMethodName()));

		int formatCode = entry.GetFormatCode();
		token.AddChild(new Element2(StringPool.Lookup(-187708138), formatCode.ToString()));
		return root;
	}

	[ToggleAttribute(true)]
	protected Element2 BuildSignature(CertificateEntry entry)
	{
		// Entries with the Username policy get no signature block, and callers must handle the
		// null result.
		if (entry.GetPolicy() == SubTokenType.Username)
		{
			return null;
		}
		CertificateSigner signer = entry.GetCredential();
		Element2 root = new Element2(StringPool.Lookup(-187697000), string.Empty);
		Element2 security = new Element2(StringPool.Lookup(-187707934), string.Empty);
		security.kdn.Add(new Attribute3(StringPool.Lookup(-187695179), StringPool.Lookup(-187708424)));
		security.kdn.Add(new Attribute3(StringPool.Lookup(-187707968), StringPool.Lookup(-187707951)));
		root.AddChild(security);
		Element2 token = new Element2(StringPool.Lookup(-187707975), string.Empty);
		token.kdn.Add(new Attribute3(StringPool.Lookup(-187696273), StringPool.Lookup(-187697607)));
		security.AddChild(token);
		Element2 signature = new Element2(StringPool.Lookup(-187708013), string.Empty);
		token.AddChild(signature);
		Element2 timestamp = new Element2(StringPool.Lookup(-187708292), FormatTimestamp(entry.GetValidUntil()));
		signature.AddChild(timestamp);
		Element2 signedInfo = new Element2(StringPool.Lookup(-187708341), string.Empty);
		signature.AddChild(signedInfo);
		Element2 reference = new Element2(StringPool.Lookup(-187708369), string.Empty);
		signedInfo.AddChild(reference);
		Element2 digest = new Element2(StringPool.Lookup(-187708355), string.Empty);
		reference.AddChild(digest);
		digest.AddChild(keyInfo);
		// The digest covers the signer's raw certificate bytes under the active digest algorithm
		// and is stored Base64-encoded.
		byte[] value = CertificateSigner.HashAndSign(signer.GetRawData(), activeDigestAlgorithm);
		Element2 digestValue = new Element2(StringPool.Lookup(-187696749), Convert.ToBase64String(value));
		digest.AddChild(digestValue);
		Element2 issuerSerial = new Element2(StringPool.Lookup(-187708407), string.Empty);
		reference.AddChild(issuerSerial);
		Element2 issuer = new Element2(StringPool.Lookup(-187708185), signer.GetIssuer());
		issuerSerial.AddChild(issuer);
		Element2 serial = new Element2(StringPool.Lookup(-187708174), signer.GetSerialNumberHex());
		issuerSerial.AddChild(serial);
		Element2 keyElement = new Element2(StringPool.Lookup(-187708213), string.Empty);
		signature.AddChild(keyElement);
		// The key entry list and the trailer entry list below are both attached empty.
		EntryListWriter2 keyEntries = new EntryListWriter2(StringPool.Lookup(-187708236));
		keyElement.AddChild(keyEntries);
		Element2 trailer = new Element2(StringPool.Lookup(-187708268), string.Empty);
		security.AddChild(trailer);
		EntryListWriter2 trailerEntries = new EntryListWriter2(StringPool.Lookup(-187707544));
		trailer.AddChild(trailerEntries);
		return root;
	}

	private string FormatTimestamp(DateTime value)
	{
		// DateTime.ToString with only a format string uses the current culture's formatting data.
		return value.ToString(StringPool.Lookup(-187707561));
	}

	protected string FormatBase64Lines(byte[] data)
	{
		// Splits the Base64 text into 72-character chunks, each preceded by a fixed separator, and
		// stops after the first chunk shorter than 72. For 100 characters that gives chunks of 72
		// and 28. For exactly 144 it gives 72, 72 and an empty final chunk, and empty data gives
		// the separator alone.
		string text = Convert.ToBase64String(data);
		string text2 = string.Empty;
		while (true)
		{
			string text3 = text.Substring(0, Math.Min(72, text.Length));
			text2 = text2 + StringPool.Lookup(-187707596) + text3;
			if (text3.Length < 72)
			{
				break;
			}
			text = text.Substring(72);
		}
		return text2;
	}

	protected Element2 ComputeSignatureValue(CertificateEntry entry, Element2 usernametoken)
	{
		string hex = string.Empty;
		string hexKey = string.Empty;
		// The token is serialized to text first. The lock keeps the static ClearSeenKeys and
		// AppendResource calls from interleaving with other callers that lock the same object.
		usernametoken.AcceptName(ref hexKey);
		lock (XmlSignatureWriter2.azas)
		{
			XmlSignatureWriter2.ClearSeenKeys();
			XmlSignatureWriter2.AppendResource(hexKey, ref hex);
		}
		// The text is encoded with Encoding2.akar() and signed with the active signing algorithm,
		// and the result is laid out in 72-character lines.
		byte[] data = entry.GetCredential().Sign(Encoding2.akar().GetBytes(hex), activeSigningAlgorithm);
		return new Element2(StringPool.Lookup(-187697513), FormatBase64Lines(data));
	}

	protected Element2 BuildSignedDocument(Element2 body, Element2 xml, Element2 nonce, CertificateEntry entry)
	{
		string dataString = string.Empty;
		string dataString2 = string.Empty;
		// The body and then the xml element are each serialized, passed through
		// XmlSignatureWriter2 under the lock, and hashed with the active digest algorithm.
		body.AcceptName(ref dataString2);
		lock (XmlSignatureWriter2.azas)
		{
			XmlSignatureWriter2.ClearSeenKeys();
			XmlSignatureWriter2.AppendResource(dataString2, ref dataString);
		}
		byte[] bytes = HashText(dataString);
		// Both strings are reset before reuse, so the xml digest starts from empty text just as
		// the body's did.
		dataString2 = string.Empty;
		dataString = string.Empty;
		xml.AcceptName(ref dataString2);
		lock (XmlSignatureWriter2.azas)
		{
			XmlSignatureWriter2.ClearSeenKeys();
			XmlSignatureWriter2.AppendResource(dataString2, ref dataString);
		}
		byte[] bytes2 = HashText(dataString);
		// The SignedInfo children are, in order, the canonicalization method, the signature method
		// from the credential's key algorithm, the body reference, the xml reference and then the
		// optional nonce reference. Each reference carries the shared keyInfo node and a Base64
		// digest.
		Element2 signedInfo = new Element2(StringPool.Lookup(-187697598), string.Empty);
		EntryListWriter2 xmlNode = new EntryListWriter2(StringPool.Lookup(-187707589));
		xmlNode.entries.Add(new Attribute3(StringPool.Lookup(-187695238), StringPool.Lookup(-187695329)));
		signedInfo.AddChild(xmlNode);
		EntryListWriter2 xmlNode2 = new EntryListWriter2(StringPool.Lookup(-187697876));
		xmlNode2.entries.Add(new Attribute3(StringPool.Lookup(-187695238), GetSignatureMethodName(entry.GetCredential().GetKeyAlgorithm())));
		signedInfo.AddChild(xmlNode2);
		Element2 bodyReference = new Element2(StringPool.Lookup(-187696061), string.Empty);
		bodyReference.kdn.Add(new Attribute3(StringPool.Lookup(-187696759), StringPool.Lookup(-187707618)));
		bodyReference.kdn.Add(new Attribute3(StringPool.Lookup(-187698699), StringPool.Lookup(-187707401)));
		bodyReference.AddChild(keyInfo);
		Element2 child = new Element2(StringPool.Lookup(-187696749), Convert.ToBase64String(bytes));
		bodyReference.AddChild(child);
		signedInfo.AddChild(bodyReference);
		Element2 xmlReference = new Element2(StringPool.Lookup(-187696061), string.Empty);
		xmlReference.kdn.Add(new Attribute3(StringPool.Lookup(-187696759), StringPool.Lookup(-187707484)));
		xmlReference.kdn.Add(new Attribute3(StringPool.Lookup(-187698699), StringPool.Lookup(-187707401)));
		xmlReference.AddChild(keyInfo);
		Element2 child2 = new Element2(StringPool.Lookup(-187696749), Convert.ToBase64String(bytes2));
		xmlReference.AddChild(child2);
		signedInfo.AddChild(xmlReference);
		if (nonce != null)
		{
			string dataString3 = string.Empty;
			string text = string.Empty;
			((Element2)((Element2)nonce.ardt[0]).ardt[0]).AcceptName(ref dataString3);
			// String.Insert at index 20 throws ArgumentOutOfRangeException when the serialized
			// text is shorter than 20 characters.
			dataString3 = dataString3.Insert(20, StringPool.Lookup(-187707470));
			lock (XmlSignatureWriter2.azas)
			{
				XmlSignatureWriter2.ClearSeenKeys();
				XmlSignatureWriter2.AppendResource(dataString3, ref text);
			}
			byte[] bytes3 = HashText(text);
			Element2 nonceReference = new Element2(StringPool.Lookup(-187696061), string.Empty);
			nonceReference.kdn.Add(new Attribute3(StringPool.Lookup(-187696759), StringPool.Lookup(-187707794)));
			nonceReference.kdn.Add(new Attribute3(StringPool.Lookup(-187698699), StringPool.Lookup(-187707840)));
			// Only the nonce reference gets a transforms element, placed ahead of its keyInfo and
			// digest.
			Element2 transforms = new Element2(StringPool.Lookup(-187695973), string.Empty);
			nonceReference.AddChild(transforms);
			EntryListWriter2 xmlNode3 = new EntryListWriter2(StringPool.Lookup(-187695254));
			xmlNode3.entries.Add(new Attribute3(StringPool.Lookup(-187695238), StringPool.Lookup(-187695329)));
			transforms.AddChild(xmlNode3);
			nonceReference.AddChild(keyInfo);
			Element2 child3 = new Element2(StringPool.Lookup(-187696749), Convert.ToBase64String(bytes3));
			nonceReference.AddChild(child3);
			signedInfo.AddChild(nonceReference);
		}
		return signedInfo;
	}

	protected Element2 BuildBinaryElement(Stream stream, string referenceId)
	{
		// Hashes the stream with the active digest algorithm. The caller's referenceId becomes the
		// reference attribute, followed by keyInfo and the Base64 digest.
		byte[] inputBytes = CertificateSigner.ComputeStreamHash(stream, activeDigestAlgorithm);
		Element2 reference = new Element2(StringPool.Lookup(-187696061), string.Empty) { kdn = { new Attribute3(StringPool.Lookup(-187696759), referenceId) } };
		reference.AddChild(keyInfo);
		Element2 digestValue = new Element2(StringPool.Lookup(-187696749), Convert.ToBase64String(inputBytes));
		reference.AddChild(digestValue);
		return reference;
	}

	protected byte[] HashText(string x)
	{
		// Used by BuildSignedDocument for each serialized part. The text is encoded with
		// Encoding2.akar() and then processed with the active digest algorithm.
		byte[] bytes = Encoding2.akar().GetBytes(x);
		return CertificateSigner.HashAndSign(bytes, activeDigestAlgorithm);
	}
}
