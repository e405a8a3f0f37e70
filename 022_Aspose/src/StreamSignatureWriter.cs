/*
 * Signs a stream in place with a CMS signature over every byte except a fixed gap. WriteSignature
 * finds the gap after a marker header, writes a byte-range description before it, signs the bytes
 * outside the gap, then writes the signature as hex into the gap. The range travels as a
 * RectangleF: X and Y are the start and length of the first signed part, and Width and Height are
 * the start and length of the second.
 */
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;

internal sealed class StreamSignatureWriter
{
	/// <summary>
	/// Scans byte by byte for the header built from startXmpPacket, then expects 8BIM at the header
	/// length plus 19 (the end-marker text) plus 31 past it. A 57-byte header, which is its length
	/// when startXmpPacket fits in four hex digits, found at offset i puts the marker at i + 107,
	/// and the gap starts 9 bytes later.
	/// </summary>
	private static RectangleF FindSignatureRange(Stream stream, int startXmpPacket)
	{
		RectangleF range = RectangleF.Empty;
		long position = stream.Position;
		stream.Position = 0L;
		byte[] markerBuffer = new byte[8];
		byte[] markerBytes = Encoding.ASCII.GetBytes("8BIM");
		byte[] headerBytes = Encoding.ASCII.GetBytes(string.Format("%!PS-Adobe-3.0 Resource-0x{0:X4}\n%ADO_BeginApsdata: Binary ", startXmpPacket));
		int headerLength = headerBytes.Length;
		int result = 0;
		byte[] candidate = new byte[headerLength];
		for (int i = 0; (long)i < stream.Length - headerLength; i++)
		{
			stream.Position = i;
			stream.Read(candidate, 0, headerLength);
			if (headerBytes.Length != candidate.Length || !ArrayHelper3.ArraysEqualUpTo(headerBytes, candidate, headerBytes.Length))
			{
				continue;
			}
			int endMarkerLength = string.Format("\n%ADO_EndApsdata: 0").Length;
			int markerOffset = i + headerLength + endMarkerLength + 30 + 1;
			stream.Position = markerOffset;
			stream.Read(markerBuffer, 0, 8);
			if (!ArrayHelper3.ArraysEqualUpTo(markerBytes, markerBuffer, markerBytes.Length))
			{
				stream.Position = i;
				continue;
			}
			result = markerOffset + 9;
			break;
		}
		// The gap is 32002 bytes long: 32000 hex characters plus one byte on each side. For result
		// 1000 in a 40000-byte stream, Width is 33002 and Height is 6998. If no header is found,
		// result stays 0.
		range.Y = result;
		range.Width = result + 32000 + 2;
		range.Height = stream.Length - range.Width;
		stream.Position = position;
		return range;
	}

	private static void WriteByteRange(Stream stream, RectangleF range)
	{
		int offset = (int)range.Y;
		// The description goes 40 bytes before the gap start, at offset 960 for Y 1000, so it lies
		// in the first signed part. PadRight only lengthens text that is shorter than 30
		// characters.
		offset += -40;
		string text = string.Format("%%ADO_Realdata_In_Range: {0} {1} {2} {3}", range.X, range.Y, range.Width, range.Height).PadRight(30);
		byte[] bytes = new byte[text.Length];
		for (int i = 0; i < text.Length; i++)
		{
			bytes[i] = (byte)text[i];
		}
		long position = stream.Position;
		stream.Position = offset;
		stream.Write(bytes, 0, bytes.Length);
		stream.Position = position;
	}

	/// <summary>
	/// Joins Y bytes from X with Height bytes from Width, which is the whole stream except the gap,
	/// into a new memory stream that holds exactly the bytes being signed.
	/// </summary>
	private static Stream ExtractSignedContent(Stream stream, RectangleF range)
	{
		long position = stream.Position;
		byte[] head = new byte[(int)range.Y];
		byte[] tail = new byte[(int)range.Height];
		stream.Position = (int)range.X;
		stream.Read(head, 0, head.Length);
		stream.Position = (int)range.Width;
		stream.Read(tail, 0, tail.Length);
		byte[] content = new byte[head.Length + tail.Length];
		head.CopyTo(content, 0);
		tail.CopyTo(content, head.Length);
		Stream result = new MemoryStream(content);
		stream.Position = position;
		return result;
	}

	/// <summary>
	/// The signature is attached rather than detached and embeds only the signer certificate. The
	/// encoding must fit 16000 bytes, which become the gap's 32000 hex characters; shorter output
	/// is zero-padded to 16000.
	/// </summary>
	private static byte[] CreateSignature(Stream input, X509Certificate2 certificate, DigestKind2 hashAlgorithm)
	{
		EncodedContentBuilder builder = new EncodedContentBuilder();
		byte[] content = builder.adbw(StringUtil.aukt(input));
		global::System.Security.Cryptography.Pkcs.ContentInfo contentInfo = new global::System.Security.Cryptography.Pkcs.ContentInfo(content);
		global::System.Security.Cryptography.Pkcs.SignedCms signedCms = new global::System.Security.Cryptography.Pkcs.SignedCms(contentInfo, false);
		global::System.Security.Cryptography.Pkcs.CmsSigner cmsSigner = new global::System.Security.Cryptography.Pkcs.CmsSigner(certificate);
		cmsSigner.IncludeOption = X509IncludeOption.EndCertOnly;
		cmsSigner.DigestAlgorithm = GetDigestOid(hashAlgorithm);
		signedCms.ComputeSignature(cmsSigner, false);
		byte[] encoded = signedCms.Encode();
		if (encoded.Length > 16000)
		{
			throw new global::System.InvalidOperationException("Signature data is too big!");
		}
		byte[] signature = new byte[16000];
		global::System.Array.Copy(encoded, 0, signature, 0, encoded.Length);
		return signature;
	}

	private static void WriteSignatureBytes(Stream stream, byte[] signature, RectangleF range)
	{
		string text = global::System.BitConverter.ToString(signature).Replace("-", string.Empty);
		byte[] bytes = new byte[32000];
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] = (byte)text[i];
		}
		long position = stream.Position;
		// Writing starts at Y + 1, so the hex fills Y+1 through Y+32000 inside the 32002-byte gap.
		stream.Position = (int)range.Y + 1;
		stream.Write(bytes, 0, bytes.Length);
		stream.Position = position;
	}

	private static global::System.Security.Cryptography.Oid GetDigestOid(DigestKind2 hashAlgorithm)
	{
		switch (hashAlgorithm)
		{
		case DigestKind2.SHA1:
			return new global::System.Security.Cryptography.Oid("1.3.14.3.2.26");
		case DigestKind2.SHA256:
			return new global::System.Security.Cryptography.Oid("2.16.840.1.101.3.4.2.1");
		case DigestKind2.SHA384:
			return new global::System.Security.Cryptography.Oid("2.16.840.1.101.3.4.2.2");
		case DigestKind2.SHA512:
			return new global::System.Security.Cryptography.Oid("2.16.840.1.101.3.4.2.3");
		case DigestKind2.MD5:
			return new global::System.Security.Cryptography.Oid("1.2.840.113549.2.5");
		default:
			throw new global::System.ArgumentException("Can't decrypt hash with given algorithm");
		}
	}

	/// <summary>
	/// The order matters. The range text must be written before the content is extracted because it
	/// lies in the signed part. The signature goes last into the gap, which the signature does not
	/// cover. The stream must be readable, writable and seekable.
	/// </summary>
	public static void WriteSignature(Stream stream, int startXmpPacket, global::System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, DigestKind2 hashAlgorithm)
	{
		RectangleF range = FindSignatureRange(stream, startXmpPacket);
		WriteByteRange(stream, range);
		Stream input = ExtractSignedContent(stream, range);
		byte[] buffer = CreateSignature(input, certificate, hashAlgorithm);
		WriteSignatureBytes(stream, buffer, range);
	}
}
