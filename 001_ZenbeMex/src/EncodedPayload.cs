/*
 * Parses a property document from a BinaryReader. The reader's base stream is copied into a
 * MemoryStream, and ReaderBase2 then walks the sections under the root element. Content properties
 * supply two Base64 blobs, program properties build an EncryptionInfo, code properties go entry by
 * entry through ReadProperty, and two section names are skipped. Any other section name throws.
 * The getters return null for any section that was not present.
 */
using System;
using System.IO;

internal sealed class EncodedPayload : EncryptionSettings
{
	private byte[] primaryBlob;

	private byte[] secondaryBlob;

	private readonly EncryptionInfo profile;

	internal EncodedPayload(BinaryReader reader)
	{
		MemoryStream stream = new MemoryStream();
		StreamUtil.CopyStreamTo(reader.BaseStream, stream);
		ReaderBase2 propertyReader = new ReaderBase2(stream);
		string rootName = propertyReader.GetLocalName();
		while (propertyReader.bcub(rootName))
		{
			string sectionName = propertyReader.GetLocalName();
			// The negated test sends CODE-PROPERTIES past every other branch to ReadCodeProperties
			// at the bottom of the loop.
			if (!(sectionName == "CODE-PROPERTIES"))
			{
				if (sectionName == "CONTENT-PROPERTIES")
				{
					ReadContentProperties(propertyReader);
					continue;
				}
				// These two sections are accepted, but this code reads nothing from them.
				if (sectionName == "CONTENT-PROPERTIE" || sectionName == "IMAGE-PROPERTIES")
				{
					continue;
				}
				if (sectionName == "PROGRAM-PROPERTIES")
				{
					profile = new EncryptionInfo(propertyReader);
					continue;
				}
				throw new InvalidOperationException(StringTable2.Lookup(-2076593551));
			}
			ReadCodeProperties(propertyReader);
		}
	}

	private void ReadCodeProperties(ReaderBase2 reader)
	{
		while (reader.HasAttributes())
		{
			// Any entry that ReadProperty rejects aborts the whole parse.
			if (!ReadProperty(reader))
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2076593551));
			}
		}
	}

	private void ReadContentProperties(ReaderBase2 reader)
	{
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			// data fills the primary blob and view-properties fills the secondary one. If a name
			// repeats, the later value overwrites the earlier one.
			if (!(name == "data"))
			{
				if (name == "view-properties")
				{
					secondaryBlob = Convert.FromBase64String(reader.GetValue());
					continue;
				}
				throw new InvalidOperationException(StringTable2.Lookup(-2076593551));
			}
			primaryBlob = Convert.FromBase64String(reader.GetValue());
		}
	}

	internal byte[] GetPrimaryBlob()
	{
		return primaryBlob;
	}

	internal byte[] GetSecondaryBlob()
	{
		return secondaryBlob;
	}

	internal EncryptionInfo GetProfile()
	{
		return profile;
	}
}
