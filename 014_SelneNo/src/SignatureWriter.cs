/*
 * Fills a signature placeholder in a stream. It finds where the placeholder starts, writes a
 * byte-range array describing everything except the placeholder, gathers those bytes into a memory
 * stream for ComputeSignature, and passes the result to WriteSignature to write as hex into the
 * placeholder. The range travels between methods as a RectangleF whose X and Y hold the first
 * range's start and length, and whose Width and Height hold the second range's start and length.
 * FindSignatureRange must run first, because every other step needs its range, and each helper
 * restores the stream position it found.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class SignatureWriter
{
	public static void SignAndEmbed(Stream source, int ntoleratedversionsmin, X509Certificate2 certificateObject, TimestampProvider macalgorithm)
	{
		System.Drawing.RectangleF iocthashesrange = FindSignatureRange(source, ntoleratedversionsmin);
		WriteByteRange(source, iocthashesrange);
		byte[] iocthashesarrayhash = ComputeSignature(ExtractSignedContent(source, iocthashesrange), certificateObject, macalgorithm);
		WriteSignature(source, iocthashesarrayhash, iocthashesrange);
	}

	private static System.Drawing.RectangleF FindSignatureRange(Stream source, int ntoleratedversionsmin)
	{
		System.Drawing.RectangleF iocthashesrange = System.Drawing.RectangleF.Empty;
		// The caller's position is saved here and restored before returning, as in every helper
		// below.
		long stashpos = source.Position;
		source.Position = 0;
		// Search key such as "/H 3" for an argument of 3; the stream is scanned for it one byte
		// offset at a time.
		string signaturehinblattsizestring = String.Format("/H {0}", ntoleratedversionsmin);
		byte[] e = new byte[8];
		byte[] adobeblockstring = System.Text.Encoding.ASCII.GetBytes("/Length ");
		byte[] hinblattStringAsByteArray = System.Text.Encoding.ASCII.GetBytes(signaturehinblattsizestring);
		int hinblattLen = hinblattStringAsByteArray.Length;
		int chumblocklen = 0;
		byte[] t = new byte[hinblattLen];
		for (int mlocoffset = 0; mlocoffset < source.Length - hinblattLen; mlocoffset++)
		{
			source.Position = mlocoffset;
			source.Read(t, 0, hinblattLen);
			if (hinblattStringAsByteArray.Length == t.Length && ArrayHelper.EqualsPrefix(hinblattStringAsByteArray, t, hinblattStringAsByteArray.Length))
			{
				// now seek /Length(32000)
				int l;
				// Only the length of this fixed filter-list string is used, to skip past it plus
				// 31 further bytes to where "/Length " is expected.
				int k = String.Format("/Filter [ /Adobe.PPKLite /Entrust.PPKEF /CICI.SignIt /VeriSign.PPKVS ]", new object[] { }).Length;
				l = mlocoffset + hinblattLen + k + 30 + 1;
				source.Position = l;
				source.Read(e, 0, 8);
				if (adobeblockstring.Length == e.Length && ArrayHelper.EqualsPrefix(adobeblockstring, e, adobeblockstring.Length))
				{
					// The placeholder start is 9 bytes past the start of "/Length ". If the check
					// fails, the scan resumes at the next offset.
					l = l + 9;
					chumblocklen = l;
					break;
				}

				source.Position = mlocoffset;
			}
		}

		// If nothing matched, the start stays 0. Example: a start of 1000 in a 40000-byte file
		// gives X 0, Y 1000, and a second range at 33002 of length 6998.
		iocthashesrange.Y = chumblocklen;
		// 32000 hex digits plus one delimiter byte on each side; WriteSignature starts at Y + 1 to
		// skip the first delimiter.
		iocthashesrange.Width = chumblocklen + 32000 + 2;
		iocthashesrange.Height = source.Length - iocthashesrange.Width;
		source.Position = stashpos;
		return iocthashesrange;
	}

	private static void WriteByteRange(Stream source, System.Drawing.RectangleF iocthashesrange)
	{
		int i;
		int byterangemin = (int) iocthashesrange.Y;
		// The array is written 40 bytes before the placeholder and padded with spaces to 30
		// characters, for example "[0 1000 33002 6998]".
		byterangemin += -40;
		string signaturehinblattsizestring;
		byte[] suboffsettable;
		long stashpos = source.Position;
		signaturehinblattsizestring = String.Format(
			"[{0} {1} {2} {3}]",
			iocthashesrange.X,
			iocthashesrange.Y,
			iocthashesrange.Width,
			iocthashesrange.Height).PadRight(30);
		suboffsettable = new byte[signaturehinblattsizestring.Length];
		for (i = 0; i < signaturehinblattsizestring.Length; i++)
		{
			suboffsettable[i] = (byte) signaturehinblattsizestring[i];
		}

		source.Position = byterangemin;
		source.Write(suboffsettable, 0, suboffsettable.Length);
		source.Position = stashpos;
	}

	private static Stream ExtractSignedContent(Stream source, System.Drawing.RectangleF iocthashesrange)
	{
		long stashpos = source.Position;
		// The content is bytes [X, X + Y) followed by [Width, Width + Height): the stream without
		// the placeholder.
		byte[] beforeCertificateBlock = new byte[(int) iocthashesrange.Y];
		byte[] afterCertificateBlock = new byte[(int) iocthashesrange.Height];
		source.Position = (int) iocthashesrange.X;
		source.Read(beforeCertificateBlock, 0, beforeCertificateBlock.Length);
		source.Position = (int) iocthashesrange.Width;
		source.Read(afterCertificateBlock, 0, afterCertificateBlock.Length);
		byte[] cmsblob = new byte[beforeCertificateBlock.Length + afterCertificateBlock.Length];
		beforeCertificateBlock.CopyTo(cmsblob, 0);
		afterCertificateBlock.CopyTo(cmsblob, beforeCertificateBlock.Length);
		MemoryStream macstream = new MemoryStream(cmsblob);
		source.Position = stashpos;
		return macstream;
	}

	private static byte[] ComputeSignature(Stream source, X509Certificate2 certificateObject, TimestampProvider macalgorithm)
	{
		HashCalculator cryptofactory = new HashCalculator();
		Stream macstream = source;
		byte[] digest = cryptofactory.ComputeHash(DataHelper.ReadAllBytes(macstream));
		throw new NotImplementedException(
			"СMS signing logic is temporarily removed, because it needs to be reworked to use .NET core API.");
	}

	private static void WriteSignature(Stream source, byte[] cmshash, System.Drawing.RectangleF iocthashesrange)
	{
		// BitConverter gives two uppercase hex digits per byte joined by dashes, which are
		// removed. Three bytes give 6 digits followed by 31994 '0' characters.
		string hexcmsrepresentation = BitConverter.ToString(cmshash).Replace("-", string.Empty).PadRight(32000, '0');
		byte[] hexcmshex = new byte[32000];
		int i;
		// The hex string is zero-padded to at least 32000 characters, because the loop indexes
		// that many.
		for (i = 0; i < hexcmshex.Length; i++)
		{
			hexcmshex[i] = (byte) hexcmsrepresentation[i];
		}

		long stashpos = source.Position;
		// Overwrites the 32000 placeholder bytes in place and leaves the delimiters at Y and at Y
		// + 32001 untouched.
		source.Position = (int) iocthashesrange.Y + 1;
		source.Write(hexcmshex, 0, hexcmshex.Length);
		source.Position = stashpos;
	}

	private static Oid GetHashOid(TimestampProvider algorithm)
	{
		switch (algorithm)
		{
			case TimestampProvider.SHA512:
				return new Oid("2.16.840.1.101.3.4.2.3");
			case TimestampProvider.SHAKE128:
				return new Oid("2.16.840.1.101.3.4.2.11");
			case TimestampProvider.SHAKE256:
				return new Oid("2.16.840.1.101.3.4.2.12");
			case TimestampProvider.SHA256:
				return new Oid("2.16.840.1.101.3.4.2.1");
			case TimestampProvider.SHA384:
				return new Oid("2.16.840.1.101.3.4.2.2");
		}

		throw new ArgumentException("Unknown hash algoritm.");
	}
}
