/// <summary>
/// Computes unsigned 32-bit hashes of an int, a ushort, a string or a byte array.
/// </summary>
internal interface IHashProvider {

	uint HashInt(int offset);

	uint HashUShort(ushort offset);

	uint HashString(string offset);

	uint HashBytes(byte[] offset);
}
