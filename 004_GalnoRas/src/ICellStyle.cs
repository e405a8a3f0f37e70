/*
 * Pairs an Aspose.Cells Style with the StyleFlag that selects which of its parts apply.
 */
using Aspose.Cells;

internal interface ICellStyle
{
	Style Style();

	StyleFlag StyleFlags();
}
