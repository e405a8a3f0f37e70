/// <summary>
/// Writes a dictionary object's fields: it calls ReadCount for the reactors and writes a zero Int64
/// header. It adds the storage byte and a zero entry byte only when the encoding's label equals one
/// resource string.
/// </summary>
internal sealed class ByteStreamReader : CadDictionaryObject
{
	protected override void WriteReactorFields()
	{
		ReadCount();
	}

	protected override void WriteHeaderFields()
	{
		reader.WriteInt64(0L);
	}

	protected override void WriteStorageFields()
	{
		if (GetEncoding().GetLabel() == ResourceStrings2.GetString(-923302588))
		{
			ReadByteValue();
		}
	}

	protected override void WriteEntryCount()
	{
		if (GetEncoding().GetLabel() == ResourceStrings2.GetString(-923302588))
		{
			reader.WriteByte(0);
		}
	}
}
