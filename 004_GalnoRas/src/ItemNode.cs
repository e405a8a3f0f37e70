/*
 * Comparison node whose text measures are read and replaced as a list.
 */
using System.Collections.Generic;

internal abstract class ItemNode : ComparisonNode3
{
	internal abstract List<TextMeasureBase> GetMeasures();

	internal abstract void SetMeasures(List<TextMeasureBase> value);
}
