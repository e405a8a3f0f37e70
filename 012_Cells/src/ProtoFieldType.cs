/// <summary>
/// Eighteen field types numbered 0–17 in declaration order.
/// </summary>
internal enum ProtoFieldType
{
	Double,
	Float,
	Int64,
	UInt64,
	Int32,
	Fixed64,
	Fixed32,
	Bool,
	String,
	Group,
	Message,
	Bytes,
	UInt32,
	SFixed32,
	SFixed64,
	SInt32,
	SInt64,
	Enum
}
