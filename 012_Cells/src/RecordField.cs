/// <summary>
/// Holds one record field, made of a 16-bit tag, a type and a value, all settable after
/// construction. IsLongValue tests the top tag bit (0x8000), so tag 0x8001 counts as long and
/// 0x0001 does not.
/// </summary>
internal sealed class RecordField
{
	private ushort tag;

	private AccessMode fieldType;

	private object fieldValue;

	internal RecordField(ushort tag, AccessMode fieldType, object fieldValue)
	{
		this.tag = tag;
		this.fieldValue = fieldValue;
		this.fieldType = fieldType;
	}

	internal bool IsLongValue()
	{
		return (tag & 32768) != 0;
	}

	internal ushort GetTag()
	{
		return tag;
	}

	internal void SetTag(ushort newTag)
	{
		tag = newTag;
	}

	internal AccessMode GetFieldType()
	{
		return fieldType;
	}

	internal void SetFieldType(AccessMode newType)
	{
		fieldType = newType;
	}

	internal object GetFieldValue()
	{
		return fieldValue;
	}

	internal void SetFieldValue(object newValue)
	{
		fieldValue = newValue;
	}
}
