/// <summary>
/// Record 187: three flag bytes, then optional strings, then either bounds or a name.
/// </summary>
internal sealed class DeclarationBlob : RecordBase3
{
	internal DeclarationBlob(MarshalDescriptor descriptor)
	{
		cagp = 187;
		// Each string costs a 4-byte length plus 2 bytes per character; for example "Ab" adds 8.
		// Bounds add a fixed 16.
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
		cago = new byte[num];
		int num2 = 3;
		if (descriptor.Assembly != null)
		{
			// Flag bit 2 marks an Assembly string and bit 1 a Suffix, in that write order.
			cago[2] |= 2;
			num2 = BinaryCodec.WriteString(cago, num2, descriptor.Assembly);
		}
		if (descriptor.Suffix != null)
		{
			cago[2] |= 1;
			num2 = BinaryCodec.WriteNullableString(cago, num2, descriptor.Suffix);
		}
		if (descriptor.IsSimple)
		{
			BinaryCodec.WriteBounds(descriptor.Range, cago, num2);
			// In simple records bytes 0 and 1 stay zero; only bytes after the bounds remain unset.
			return;
		}
		cago[0] = 1;
		if (descriptor.IsMarshaled)
		{
			cago[1] = 1;
		}
		if (!string.IsNullOrEmpty(descriptor.bdte))
		{
			num2 = BinaryCodec.WriteString(cago, num2, descriptor.bdte);
		}
		else
		{
			num2 = BinaryCodec.WriteString(cago, num2, descriptor.Owner.uzt);
		}
	}
}
