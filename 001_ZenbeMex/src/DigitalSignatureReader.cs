/*
 * Reads one signature record from a binary stream and checks it against the signed content. The
 * stream holds length fields and two times, then two strings, the signature, the certificate and
 * two extra blocks, and it is consumed in that order. The certificate supplies a key state that
 * turns the reversed signature into data whose last 16 bytes are the expected value. That value is
 * compared with a digest of the content followed by the time. Any failure, including a missing
 * certificate, produces a DigitalSignature marked invalid rather than an exception.
 */
using System;
using System.IO;

using ZenbeMex;
using ZenbeMex.DigitalSignatures;

internal static class DigitalSignatureReader
{
	internal static DigitalSignature ReadDigitalSignature(BinaryReader reader, byte[] content)
	{
		DigitalSignature digitalSignature = new DigitalSignature(DigitalSignatureType.CryptoApi);
		bool isValid;
		try
		{
			int firstNameLength = reader.ReadInt32();
			int secondNameLength = reader.ReadInt32();
			// The first time value is read only to move past its 8 bytes.
			DigitalSignatureReader.ReadFileTime(reader);
			uint highTime = reader.ReadUInt32();
			uint lowTime = reader.ReadUInt32();
			// The high word is shifted up and the low word ORed in. For example, high 1 and low 2
			// give 0x0000000100000002.
			long fileTime = (long)highTime;
			fileTime <<= 32;
			fileTime |= (long)((ulong)lowTime);
			digitalSignature.fcrh(DateTime.FromFileTimeUtc(fileTime));
			reader.ReadInt32();
			int signatureLength = reader.ReadInt32();
			int certificateLength = reader.ReadInt32();
			reader.ReadInt32();
			int firstExtraLength = reader.ReadInt32();
			int secondExtraLength = reader.ReadInt32();
			reader.ReadInt32();
			// Each string length is a character count plus one, doubled for two-byte characters. A
			// count of 5 therefore reads 12 bytes.
			BinaryStringReader.ReadUnicodeString(reader, (firstNameLength + 1) * 2);
			BinaryStringReader.ReadUnicodeString(reader, (secondNameLength + 1) * 2);
			byte[] signatureBytes = reader.ReadBytes(signatureLength);
			byte[] certificateBytes = reader.ReadBytes(certificateLength);
			reader.ReadBytes(firstExtraLength);
			reader.ReadBytes(secondExtraLength);
			if (certificateLength == 0)
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2076353413));
			}
			CertificateInfo2 certificate = CryptoFactory2.chdm(certificateBytes);
			digitalSignature.fcrh(certificate);
			HashState keyState = CryptoFactory2.chdl(certificate);
			// The byte order is reversed before the key operations. The decrypted length is the
			// key's bit size shifted right by 3, so 1024 becomes 128.
			Array.Reverse(signatureBytes);
			byte[] signatureData = HashHelper.bbbv(signatureBytes);
			byte[] decrypted = HashHelper.bbbv(HashHelper.bbbv(keyState, signatureData), keyState.amlx().atjb() >> 3);
			digitalSignature.fcrh(new byte[16]);
			Array.Copy(decrypted, decrypted.Length - 16, digitalSignature.SignatureValue, 0, 16);
			BlockCipher4 hash = CryptoFactory2.chdl(CipherId.Md5);
			hash.bkxc(content, 0, content.Length);
			// The time goes into the hash low word first and then high word, which is the reverse
			// of the order it had in the stream.
			hash.bkxc(BitConverter.GetBytes(lowTime), 0, 4);
			hash.bkxc(BitConverter.GetBytes(highTime), 0, 4);
			byte[] digest = new byte[hash.bkxc()];
			hash.bkxc(digest, 0);
			isValid = ArrayUtil2.ctkr(digitalSignature.SignatureValue, digest);
		}
		catch
		{
			isValid = false;
		}
		digitalSignature.fcrh(isValid);
		return digitalSignature;
	}

	private static DateTime ReadFileTime(BinaryReader reader)
	{
		uint highTime = reader.ReadUInt32();
		uint lowTime = reader.ReadUInt32();
		long fileTimeUtc = (long)highTime;
		fileTimeUtc <<= 32;
		fileTimeUtc |= (long)((ulong)lowTime);
		return DateTime.FromFileTimeUtc(fileTimeUtc);
	}
}
