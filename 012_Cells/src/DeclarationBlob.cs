/// <summary>
/// Serializes a descriptor as a type-187 record, sizing the buffer first and then writing in the
/// same order. The header is 3 bytes, each string adds 4 plus 2 per character, and bounds add 16.
/// Byte 2 holds flags: 2 for an assembly and 1 for a suffix. Non-simple records set byte 0, set
/// byte 1 when marshaled, and end with bdte or else Owner.uzt.
/// </summary>
internal sealed class DeclarationBlob : RecordBase3
{
	internal DeclarationBlob(MarshalDescriptor descriptor)
	{
		typeCode = 187;
		int num = 3;
		if (descriptor.Assembly != null)
		{
			num += 4 + descriptor.Assembly.Length * 2;
		}
		if (descriptor.Suffix != null)
		{
			num += 4 + descriptor.Suffix.Length * 2;
		}
		if (descriptor.IsSimple)
		{
			num += 16;
		}
		else if (!string.IsNullOrEmpty(descriptor.bdte))
		{
			num += 4 + descriptor.bdte.Length * 2;
		}
		else
		{
			num += 4 + descriptor.Owner.uzt.Length * 2;
		}
		bodyBytes = new byte[num];
		int num2 = 3;
		if (descriptor.Assembly != null)
		{
			bodyBytes[2] |= 2;
			num2 = BinaryCodec.WriteString(bodyBytes, num2, descriptor.Assembly);
		}
		if (descriptor.Suffix != null)
		{
			bodyBytes[2] |= 1;
			num2 = BinaryCodec.WriteNullableString(bodyBytes, num2, descriptor.Suffix);
		}
		if (descriptor.IsSimple)
		{
			BinaryCodec.WriteBounds(descriptor.Range, bodyBytes, num2);
			return;
		}
		bodyBytes[0] = 1;
		if (descriptor.IsMarshaled)
		{
			bodyBytes[1] = 1;
		}
		if (!string.IsNullOrEmpty(descriptor.bdte))
		{
			num2 = BinaryCodec.WriteString(bodyBytes, num2, descriptor.bdte);
		}
		else
		{
			num2 = BinaryCodec.WriteString(bodyBytes, num2, descriptor.Owner.uzt);
		}
	}
}
