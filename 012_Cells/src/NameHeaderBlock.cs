/// <summary>
/// Builds a record with type code 1068 whose body holds the archive's name and path, two bytes per
/// character, written from offset 4.
/// </summary>
internal sealed class NameHeaderBlock : RecordBase3
{
	internal NameHeaderBlock(ArchiveInfo A_0)
	{
		typeCode = 1068;
		int num = 8 + ((A_0.Name == null) ? 0 : (A_0.Name.Length * 2)) + 4 + ((A_0.Path == null) ? 0 : (A_0.Path.Length * 2));
		bodyBytes = new byte[num];
		int num2 = 4;
		num2 = BinaryCodec.WriteString(bodyBytes, num2, A_0.Name);
		num2 = BinaryCodec.WriteString(bodyBytes, num2, A_0.Path);
	}
}
