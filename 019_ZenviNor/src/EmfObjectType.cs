/// <summary>
/// Object kinds as byte values, from ObjectTypeInvalid at 0 to ObjectTypeCustomLineCap at 9.
/// </summary>
internal enum EmfObjectType : byte
{
	ObjectTypeInvalid,
	ObjectTypeBrush,
	ObjectTypePen,
	ObjectTypePath,
	ObjectTypeRegion,
	ObjectTypeImage,
	ObjectTypeFont,
	ObjectTypeStringFormat,
	ObjectTypeImageAttributes,
	ObjectTypeCustomLineCap
}
