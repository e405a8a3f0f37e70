/*
 * Holds a key name and salt bytes that are read from and written to XML attributes, with the salt
 * as Base64; Initialize sets a fixed name and a 16-byte salt from GuidFactory.bzmc.
 */
using System;

internal sealed class ProtectionKeyInfo
{
	private byte[] salt;
	private string name;

	internal void ReadXml(XmlReaderWrapper reader)
	{
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076288475))
				salt = Convert.FromBase64String(reader.GetValue());
			else if (name == StringTable2.Lookup(-2076288447))
				this.name = reader.GetValue();
		}
	}

	internal void WriteXml(ElementWriter3 writer)
	{
		writer.efsg(StringTable2.Lookup(-2076288396));
		writer.efsh(StringTable2.Lookup(-2076288365), name);
		// Convert.ToBase64String throws on a null salt, so ReadXml or Initialize must supply one
		// first.
		writer.cmvb(StringTable2.Lookup(-2076288323), Convert.ToBase64String(salt));
		writer.efsg();
	}

	internal void Initialize()
	{
		name = StringTable2.Lookup(-2076288304);
		salt = GuidFactory.bzmc(16);
	}

	internal byte[] GetSalt()
	{
		return salt;
	}

	internal string GetKeyName()
	{
		return name;
	}
}
