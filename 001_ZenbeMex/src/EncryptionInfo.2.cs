/*
 * Reads attributes from a reader for as long as bcuf() holds. Each attribute that the base
 * ReadProperty does not consume must be salt, verifier or verifierHash. Its Base64 text is decoded
 * into the bytes that the three accessors return.
 */
using System;

internal sealed class EncryptionInfo : EncryptionSettings
{
	private readonly byte[] encodedSalt;
	private readonly byte[] encodedVerifier;
	private readonly byte[] encodedVerifierHash;

	internal EncryptionInfo(ReaderBase2 documentPropertyXmlReader)
	{
		while (documentPropertyXmlReader.bcuf())
		{
			if (ReadProperty(documentPropertyXmlReader))
			{
				continue;
			}

			switch (documentPropertyXmlReader.bcun())
			{
				case "salt":
					encodedSalt = Convert.FromBase64String(documentPropertyXmlReader.bcuq());
					break;
				case "verifier":
					encodedVerifier = Convert.FromBase64String(documentPropertyXmlReader.bcuq());
					break;
				case "verifierHash":
					encodedVerifierHash = Convert.FromBase64String(documentPropertyXmlReader.bcuq());
					break;
				// Any other attribute name stops construction with InvalidOperationException.
				// Absent attributes leave their arrays null, and malformed Base64 throws
				// FormatException from Convert.
				default:
					throw new InvalidOperationException("Unknown document protection attribute: " + documentPropertyXmlReader.bcun());
			}
		}
	}

	internal byte[] GetPrimaryData()
	{
		return encodedSalt;
	}


	internal byte[] GetSecondaryData()
	{
		return encodedVerifier;
	}

	internal byte[] GetTertiaryData()
	{
		return encodedVerifierHash;
	}
}
