/*
 * A content slot whose storage starts as an Int64 entry at key 0. It sizes and writes its value in
 * one of two ways, depending on the storage kind: as a string decoded from bytes, or as a long.
 */
using System;

internal sealed class IntValueSlot : ContentItem
{
	internal IntValueSlot()
	{
		parent = new IntStorage(0, PlaceholderValue.Int64);
	}

	internal override int ReadValue()
	{
		int result = 0;
		if (parent.Kind == PlaceholderValue.Binary)
		{
			result = ValueWriter.GetStringSize(parent.Key, ByteDecoder.Decode((byte[])value));
			return result;
		}
		PlaceholderValue kind = parent.Kind;
		if (kind == PlaceholderValue.Int64)
		{
			result = ValueWriter.GetLongSize(parent.Key, (long)value);
			return result;
		}
		// Any kind other than Binary or Int64 raises a data type error, and WriteValue fails the
		// same way.
		throw new DataTypeException(LoadErrorKind.DataType, "");
	}

	internal override void WriteValue(ValueWriter writer)
	{
		if (parent.Kind == PlaceholderValue.Binary)
		{
			writer.Write(parent.Key, null, ByteDecoder.Decode((byte[])value));
			return;
		}
		PlaceholderValue kind = parent.Kind;
		if (kind == PlaceholderValue.Int64)
		{
			writer.Write(parent.Key, null, (long)value);
			return;
		}
		throw new DataTypeException(LoadErrorKind.DataType, "");
	}
}
