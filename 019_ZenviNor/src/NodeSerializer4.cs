/// <summary>
/// Reads and writes ExtraData as a sequence of Int32s: a leading value, a count, then that many
/// values.
/// </summary>
internal sealed class NodeSerializer4
{
	public static ExtraData Read(System.IO.BinaryReader reader)
	{
		ExtraData extraData = new ExtraData();
		int signature = reader.ReadInt32();
		// On a mismatch the four bytes stay consumed and a new, unfilled ExtraData is returned.
		if (signature != 134248036)
		{
			return extraData;
		}
		int count = reader.ReadInt32();
		// With 10 bytes left on a seekable stream, a count of 3 throws, since 10 / 4 is 2.
		if (count < 0 || (reader.BaseStream.CanSeek && count > (reader.BaseStream.Length - reader.BaseStream.Position) / 4))
		{
			throw new System.IO.InvalidDataException();
		}
		extraData.cqgg(count);
		extraData.cqge(signature);
		int[] values = new int[extraData.cqgf()];
		for (int i = 0; i < extraData.cqgf(); i++)
		{
			values[i] = reader.ReadInt32();
		}
		extraData.cqgi(values);
		return extraData;
	}

	public static void Write(System.IO.BinaryWriter writer, ExtraData extraData)
	{
		writer.Write(extraData.cqgd());
		writer.Write(extraData.cqgf());
		for (int i = 0; i < extraData.cqgf(); i++)
		{
			writer.Write(extraData.cqgh()[i]);
		}
	}
}
