/// <summary>
/// Metafile data kinds stored as uint and numbered 1 to 5, with no member at zero.
/// </summary>
internal enum MetafileDataType : uint
{
	MetafileDataTypeWmf = 1u,
	MetafileDataTypeWmfPlaceable,
	MetafileDataTypeEmf,
	MetafileDataTypeEmfPlusOnly,
	MetafileDataTypeEmfPlusDual
}
