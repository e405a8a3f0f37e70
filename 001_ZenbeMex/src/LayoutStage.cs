/*
 * Bit flags that mark layout, reflow and output stages, so any set of stages fits in one int.
 */
using System;

/// <summary>
/// Each member is its own bit, so stages combine with |: LayoutBuild | LayoutReflow is 2 | 8 = 10.
/// </summary>
[Flags]
internal enum LayoutStage
{
	None = 0,
	ModelConversion = 1 << 0,
	LayoutBuild = 1 << 1,
	LayoutConversion = 1 << 2,
	LayoutReflow = 1 << 3,
	HeaderFooterReflow = 1 << 4,
	StoryReflow = 1 << 5,
	PageReflow = 1 << 6,
	ColumnGroupReflow = 1 << 7,
	ColumnReflow = 1 << 8,
	ShellReflow = 1 << 9,
	RowReflow = 1 << 10,
	CellReflow = 1 << 11,
	LineBlockReflow = 1 << 12,
	LineReflow = 1 << 13,
	TextBoxReflow = 1 << 14,
	DocumentSave = 1 << 15,
	DocumentToFormat = 1 << 16,
	LayoutToFormat = 1 << 17,
	GarmenixBuild = 1 << 18,
	GarmenixOptimization = 1 << 19,
	GarmenixToFormat = 1 << 20,
	EndDocument = 1 << 21,
	/// <summary>
	/// Total is the single bit 22, not the union of the stages above.
	/// </summary>
	Total = 1 << 22
}
