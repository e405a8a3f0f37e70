/// <summary>
/// Eight JSON value kinds numbered 0–7, with IsNull as 0.
/// </summary>
internal enum JsonValueKind
{
	IsNull,
	IsBoolean,
	IsNumber,
	IsString,
	IsDateTime,
	IsObject,
	IsArray,
	IsObjectAttr
}
