/// <summary>
/// Twenty-four load error categories numbered from zero in declaration order, from Chart through
/// FileCorrupted.
/// </summary>
internal enum LoadErrorKind
{
	Chart,
	DataType,
	DataValidation,
	ConditionalFormatting,
	FileFormat,
	Formula,
	InvalidData,
	InvalidOperator,
	IncorrectPassword,
	License,
	Limitation,
	PageSetup,
	PivotTable,
	Shape,
	Sparkline,
	SheetName,
	SheetType,
	Interrupted,
	IO,
	Permission,
	UnsupportedFeature,
	UnsupportedStream,
	UndisclosedInformation,
	FileCorrupted
}
