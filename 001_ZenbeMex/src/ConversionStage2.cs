/*
 * Result stage that reports the full column set and builds its options by passing 4 to acdw and
 * one combined stage mask to both acdy and acdz.
 */
using System;
internal sealed class ConversionStage2 : ResultBase
{
	public ConversionStage2(IListSlot slot)
		: base(slot)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override IColumnSet Flags()
	{
		return IColumnSet.All;
	}

	protected override afu CreateOptions()
	{
		afu options = new afu();
		options.acdw(4);
		// The same mask, from ModelConversion through Total, is passed here and again to acdz on
		// the next line.
		options.acdy(LayoutStage.ModelConversion | LayoutStage.LayoutBuild | LayoutStage.LayoutConversion | LayoutStage.LayoutReflow | LayoutStage.DocumentSave | LayoutStage.DocumentToFormat | LayoutStage.EndDocument | LayoutStage.Total);
		options.acdz(LayoutStage.ModelConversion | LayoutStage.LayoutBuild | LayoutStage.LayoutConversion | LayoutStage.LayoutReflow | LayoutStage.DocumentSave | LayoutStage.DocumentToFormat | LayoutStage.EndDocument | LayoutStage.Total);
		return options;
	}
}
