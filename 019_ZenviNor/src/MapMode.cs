/// <summary>
/// Windows GDI mapping modes numbered 1 to 8, so zero is not a defined value.
/// </summary>
internal enum MapMode : uint {

	MM_TEXT = 1,

	MM_LOMETRIC,

	MM_HIMETRIC,

	MM_LOENGLISH,

	MM_HIENGLISH,

	MM_TWIPS,

	MM_ISOTROPIC,

	MM_ANISOTROPIC
}
