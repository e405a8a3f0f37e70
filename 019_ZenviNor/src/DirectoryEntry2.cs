using System.IO;

internal struct DirectoryEntry2
{
	/// <summary>
	/// The header.
	/// </summary>
	public LhrPair Header;

	/// <summary>
	/// The flags.
	/// </summary>
	public byte Flags;

	/// <summary>
	/// The reserved bytes.
	/// </summary>
	public byte[] Reserved;

	/// <summary>
	/// Reads from specified stream.
	/// </summary>
	/// <returns>The from.</returns>
	/// <param name="reader">Reader.</param>
	public DirectoryEntry2 Read(BinaryReader reader)
	{
		LhrPair header = default(LhrPair);
		Header = header.Read(reader);
		Flags = reader.ReadByte();
		// Seven reserved bytes follow the flag byte and are read one at a time, so the entry
		// always uses the pair plus eight bytes.
		Reserved = new byte[7];
		for (int i = 0; i < 7; i++)
		{
			Reserved[i] = reader.ReadByte();
		}

		return this;
	}
}
