/*
 * Signs a stream in place: it locates a reserved gap after a marker, writes a four-number range
 * header 40 bytes before the gap, signs the bytes outside the gap with a CMS signature, and writes
 * that signature as hex into the gap. SignAndEmbed fixes the order; the header is written before
 * the content is read, so any part of it inside the signed ranges is signed in its final form.
 * Each helper that seeks restores the stream position it found.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

internal sealed class SignatureEmbedder
{
	public static void SignAndEmbed(Stream stream, int version, X509Certificate2 certificate, DigestKind digestKind)
	{
		FloatRect region = FindSignatureRegion(stream, version);
		WriteRegionHeader(stream, region);
		byte[] signature = CreateSignature(ReadSignedContent(stream, region), certificate, digestKind);
		WriteSignature(stream, signature, region);
	}

	private static FloatRect FindSignatureRegion(Stream stream, int version)
	{
		FloatRect result = FloatRect.Empty;
		long position = stream.Position;
		stream.Position = 0L;
		string text = string.Format(ResourceStrings2.GetString(-922783622), version);
		byte[] array = new byte[8];
		byte[] bytes = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923389407));
		byte[] bytes2 = Encoding.ASCII.GetBytes(text);
		int num = bytes2.Length;
		int num2 = 0;
		byte[] array2 = new byte[num];
		// Tries every byte offset for the version-built marker; after a match it skips the marker,
		// a formatted string's length, 30 bytes (the PadRight width used by WriteRegionHeader) and
		// one byte, and expects the 8-byte second marker there.
		for (int i = 0; (long)i < stream.Length - num; i++)
		{
			stream.Position = i;
			stream.Read(array2, 0, num);
			if (bytes2.Length == array2.Length && ArrayUtils2.PrefixEquals(bytes2, array2, bytes2.Length))
			{
				int length = string.Format(ResourceStrings2.GetString(-922783658)).Length;
				int num3 = i + num + length + 30 + 1;
				stream.Position = num3;
				stream.Read(array, 0, 8);
				if (bytes.Length == array.Length && ArrayUtils2.PrefixEquals(bytes, array, bytes.Length))
				{
					// Skips the 8 matched bytes plus one, so Y is the offset just past them; if no
					// match is found Y stays 0.
					num3 += 9;
					num2 = num3;
					break;
				}
				stream.Position = i;
			}
		}
		result.SetY(num2);
		// Width marks the end of the gap: one byte, the 32000 hex bytes written at Y+1, and one
		// more byte; Height is the rest of the stream. For Y=1000 on a 40000-byte stream, Width is
		// 33002 and Height 6998.
		result.SetWidth(num2 + 32000 + 2);
		result.SetHeight(stream.Length - result.GetWidth());
		stream.Position = position;
		return result;
	}

	private static void WriteRegionHeader(Stream stream, FloatRect region)
	{
		int num = (int)region.GetY();
		// The header goes 40 bytes before the gap and is padded to at least 30 characters, one
		// byte per char.
		num -= 40;
		long position = stream.Position;
		string text = string.Format(ResourceStrings2.GetString(-922783710), region.GetX(), region.GetY(), region.GetWidth(), region.GetHeight()).PadRight(30);
		byte[] array = new byte[text.Length];
		for (int i = 0; i < text.Length; i++)
		{
			array[i] = (byte)text[i];
		}
		stream.Position = num;
		stream.Write(array, 0, array.Length);
		stream.Position = position;
	}

	private static Stream ReadSignedContent(Stream stream, FloatRect region)
	{
		long position = stream.Position;
		// The signed content is Y bytes read from X followed by everything from Width to the end,
		// which leaves out the gap.
		byte[] array = new byte[(int)region.GetY()];
		byte[] array2 = new byte[(int)region.GetHeight()];
		stream.Position = (int)region.GetX();
		stream.Read(array, 0, array.Length);
		stream.Position = (int)region.GetWidth();
		stream.Read(array2, 0, array2.Length);
		byte[] array3 = new byte[array.Length + array2.Length];
		array.CopyTo(array3, 0);
		array2.CopyTo(array3, array.Length);
		MemoryStream memoryStream = new MemoryStream(array3);
		stream.Position = position;
		return memoryStream;
	}

	private static byte[] CreateSignature(Stream content, X509Certificate2 certificate, DigestKind digestKind)
	{
		ContentEncoder encoder = new ContentEncoder();
		SignedCms signedCms = new SignedCms(new ContentInfo(encoder.ckqu(BinaryUtil.ReadStreamBytes(content))), false);
		CmsSigner cmsSigner = new CmsSigner(certificate);
		cmsSigner.IncludeOption = X509IncludeOption.EndCertOnly;
		cmsSigner.DigestAlgorithm = GetDigestOid(digestKind);
		signedCms.ComputeSignature(cmsSigner, false);
		byte[] array = signedCms.Encode();
		// The encoded blob is zero-padded to 16000 bytes, whose hex form fills the 32000-byte gap
		// exactly; a larger blob throws instead of overrunning it.
		if (array.Length > 16000)
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-922783686));
		}
		byte[] result = new byte[16000];
		Array.Copy(array, 0, result, 0, array.Length);
		return result;
	}

	private static void WriteSignature(Stream stream, byte[] signature, FloatRect region)
	{
		string text = BitConverter.ToString(signature).Replace(ResourceStrings2.GetString(-923331280), string.Empty);
		// Each signature byte becomes two hex characters, so the 16000-byte buffer yields the
		// 32000 characters copied here.
		byte[] array = new byte[32000];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = (byte)text[i];
		}
		long position = stream.Position;
		stream.Position = (int)region.GetY() + 1;
		stream.Write(array, 0, array.Length);
		stream.Position = position;
	}

	private static Oid GetDigestOid(DigestKind digestKind)
	{
		// Picks the digest OID from resource strings; any other kind throws ArgumentException.
		switch (digestKind)
		{
		case DigestKind.Md5:
			return new Oid(ResourceStrings2.GetString(-922783307));
		case DigestKind.Sha1:
			return new Oid(ResourceStrings2.GetString(-922783301));
		case DigestKind.Sha256:
			return new Oid(ResourceStrings2.GetString(-922783360));
		case DigestKind.Sha384:
			return new Oid(ResourceStrings2.GetString(-922783341));
		case DigestKind.Sha512:
			return new Oid(ResourceStrings2.GetString(-922783386));
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-922783383));
		}
	}
}
