/// <summary>
/// Element kinds for typed arrays; TYPESCOUNT (12) follows the last kind, BOOL (11).
/// </summary>
internal enum ArrayElementType : int
{
	INVALID,
	Int8,
	UINT8,
	Int16,
	UINT16,
	Int32,
	UINT32,
	Int64,
	UINT64,
	FLOAT32,
	FLOAT64,
	BOOL,
	TYPESCOUNT
}
