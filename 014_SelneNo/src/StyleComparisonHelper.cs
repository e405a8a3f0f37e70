/*
 * Compares and copies two families of settings one property at a time. The equality methods
 * require every listed property to match. Floating values may differ by less than 1E-05, and
 * arrays are compared with ArrayHelper2.ArrayEquals. The copy methods write each of b's values
 * into a.
 */
using System;

[Label]
internal sealed class StyleComparisonHelper
{
	public StyleComparisonHelper()
	{
	}

	/// <summary>
	/// Opacity 0.5 against 0.500001 passes and 0.5 against 0.5001 fails. NaN never passes, because
	/// any comparison with NaN is false.
	/// </summary>
	public static bool AreStylesEqual(IRenderSettings2 a, IRenderSettings2 b)
	{
		// The checks short-circuit left to right, so the sample and value arrays are compared only
		// after the earlier checks pass, and bounds are compared last.
		if (a.GetPosition() == b.GetPosition() && a.IsEnabledFlag() == b.IsEnabledFlag() && Math.Abs(a.GetRatio() - b.GetRatio()) < 1E-05 && a.IsLocked() == b.IsLocked() && a.GetDepth() == b.GetDepth() && a.IsDirty() == b.IsDirty() && Math.Abs(a.GetScale() - b.GetScale()) < 1E-05 && ArrayHelper2.ArrayEquals<double>(a.GetSamples(), b.GetSamples()) && a.IsVisible() == b.IsVisible() && a.GetThreshold() == b.GetThreshold() && Math.Abs(a.GetOpacity() - b.GetOpacity()) < 1E-05 && Math.Abs(a.GetGamma() - b.GetGamma()) < 1E-05 && Math.Abs(a.GetOffset() - b.GetOffset()) < 1E-05 && Math.Abs(a.GetTolerance() - b.GetTolerance()) < 1E-05 && a.GetIndex() == b.GetIndex() && a.GetQuality() == b.GetQuality() && a.GetColumns() == b.GetColumns() && a.GetRows() == b.GetRows() && ArrayHelper2.ArrayEquals<double>(a.GetValues(), b.GetValues()) && Math.Abs(a.GetWeight() - b.GetWeight()) < 1E-05)
		{
			return ArrayHelper2.ArrayEquals<double>(a.GetBounds(), b.GetBounds());
		}
		return false;
	}

	public static bool AreFormatsEqual(EntryFormatter a, EntryFormatter b)
	{
		// Ratio is compared exactly here. Only size, spacing, indent, tab width and line height
		// use the tolerance.
		if (a.GetMode() == b.GetMode() && a.GetRatio() == b.GetRatio() && Math.Abs(a.GetSize() - b.GetSize()) < 1E-05 && a.GetAlignment() == b.GetAlignment() && a.GetStyle() == b.GetStyle() && a.GetColor() == b.GetColor() && Math.Abs(a.GetSpacing() - b.GetSpacing()) < 1E-05 && a.GetOrder() == b.GetOrder() && a.GetKind() == b.GetKind() && a.GetLevel() == b.GetLevel() && a.GetStart() == b.GetStart() && a.GetEnd() == b.GetEnd() && a.GetFormat() == b.GetFormat() && a.GetPattern() == b.GetPattern() && a.GetCount() == b.GetCount() && a.GetPrecision() == b.GetPrecision() && a.GetMinimum() == b.GetMinimum() && a.GetMaximum() == b.GetMaximum() && a.GetStep() == b.GetStep() && a.GetOptions() == b.GetOptions() && a.GetNestingDepth() == b.GetNestingDepth() && Math.Abs(a.GetIndent() - b.GetIndent()) < 1E-05 && Math.Abs(a.GetTabWidth() - b.GetTabWidth()) < 1E-05)
		{
			return Math.Abs(a.GetLineHeight() - b.GetLineHeight()) < 1E-05;
		}
		return false;
	}

	/// <summary>
	/// Copies b into a, passing on whatever each getter returns. b's nesting depth goes to a's
	/// SetDepth.
	/// </summary>
	public static void CopyFormat(IPathLevels a, IPathLevels b)
	{
		a.SetMode(b.GetMode());
		a.SetRatio(b.GetRatio());
		a.SetSize(b.GetSize());
		a.SetAlignment(b.GetAlignment());
		a.SetStyle(b.GetStyle());
		a.SetColor(b.GetColor());
		a.SetSpacing(b.GetSpacing());
		a.SetOrder(b.GetOrder());
		a.SetKind(b.GetKind());
		a.SetStart(b.GetStart());
		a.SetEnd(b.GetEnd());
		a.SetFormat(b.GetFormat());
		a.SetPattern(b.GetPattern());
		a.SetCount(b.GetCount());
		a.SetLineHeight(b.GetLineHeight());
		a.SetPrecision(b.GetPrecision());
		a.SetMinimum(b.GetMinimum());
		a.SetMaximum(b.GetMaximum());
		a.SetStep(b.GetStep());
		a.SetOptions(b.GetOptions());
		a.SetIndent(b.GetIndent());
		a.SetTabWidth(b.GetTabWidth());
		a.SetLevel(b.GetLevel());
		a.SetDepth(b.GetNestingDepth());
		// A null or empty name in b leaves a's name unchanged.
		if (!string.IsNullOrEmpty(b.GetName()))
		{
			a.SetName(b.GetName());
		}
	}

	/// <summary>
	/// Copies every property that AreStylesEqual checks from b into a. The sample, value and bounds
	/// arrays are passed on as their getters return them.
	/// </summary>
	public static void CopyStyle(IRenderSettings2 a, IRenderSettings2 b)
	{
		a.SetPosition(b.GetPosition());
		a.SetEnabledFlag(b.IsEnabledFlag());
		a.SetRatio(b.GetRatio());
		a.SetLocked(b.IsLocked());
		a.SetDepth(b.GetDepth());
		a.SetDirty(b.IsDirty());
		a.SetScale(b.GetScale());
		a.SetSamples(b.GetSamples());
		a.SetVisible(b.IsVisible());
		a.SetThreshold(b.GetThreshold());
		a.SetOpacity(b.GetOpacity());
		a.SetGamma(b.GetGamma());
		a.SetOffset(b.GetOffset());
		a.SetTolerance(b.GetTolerance());
		a.SetIndex(b.GetIndex());
		a.SetQuality(b.GetQuality());
		a.SetColumns(b.GetColumns());
		a.SetRows(b.GetRows());
		a.SetValues(b.GetValues());
		a.SetWeight(b.GetWeight());
		a.SetBounds(b.GetBounds());
	}
}
