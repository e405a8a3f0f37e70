/*
 * Static helpers that compare two style records or two settings records field by field, and copy
 * every field from one record to another. Double fields are compared within an absolute tolerance
 * of 1E-05, while arrays go through ArrayHelper.ArrayEquals and other fields use ==. The compare
 * and copy methods cover the same getters, so a record copied with CopyUrsValues should compare
 * equal to its source under AreEqualUrs.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;

[StringValue]
internal sealed class EntityComparer
{
	/// <summary>
	/// Returns early on the two cheapest mismatches, style and enabled state, before the long
	/// chained test.
	/// </summary>
	public static bool AreEqualUrs(ISettings first, ISettings second)
	{
		if (first.GetStyle() != second.GetStyle())
		{
			return false;
		}
		if (first.GetIsEnabled() != second.GetIsEnabled())
		{
			return false;
		}
		// A double counts as equal when the difference is under 1E-05. For example, a bias of
		// 1.000001 against 1.000005 differs by 4E-06 and matches, but 1.0 against 1.0001 does not.
		if (Math.Abs(first.GetBias() - second.GetBias()) < 1E-05 && first.GetIsLocked() == second.GetIsLocked() && first.GetRank() == second.GetRank() && first.GetIsHidden() == second.GetIsHidden() && Math.Abs(first.GetTolerance() - second.GetTolerance()) < 1E-05 && ArrayHelper.ArrayEquals<double>(first.GetValues(), second.GetValues()) && first.GetIsVisible() == second.GetIsVisible() && first.GetIndex() == second.GetIndex() && Math.Abs(first.GetSpacing() - second.GetSpacing()) < 1E-05 && Math.Abs(first.GetThreshold() - second.GetThreshold()) < 1E-05 && Math.Abs(first.GetOffset() - second.GetOffset()) < 1E-05 && Math.Abs(first.GetScale() - second.GetScale()) < 1E-05 && first.GetLayer() == second.GetLayer() && first.GetCount() == second.GetCount() && first.GetPriority() == second.GetPriority() && first.__nfcca13a9ebcce631dd37bb99() == second.__nfcca13a9ebcce631dd37bb99() && ArrayHelper.ArrayEquals<double>(first.GetSamples(), second.GetSamples()) && Math.Abs(first.GetWeight() - second.GetWeight()) < 1E-05)
		{
			return ArrayHelper.ArrayEquals<double>(first.__n138712ceb8c4abba4c785134(), second.__n138712ceb8c4abba4c785134());
		}
		return false;
	}

	/// <summary>
	/// Same pattern as AreEqualUrs: the colour and visibility checks exit first, then the remaining
	/// fields are joined with &amp;&amp;. Doubles use the 1E-05 tolerance, and the name is not
	/// compared.
	/// </summary>
	public static bool AreEqualBoxes(IDrawingStyle first, IDrawingStyle second)
	{
		if (!(first.GetForeColor() == second.GetForeColor()))
		{
			return false;
		}
		if (first.GetVisible() != second.GetVisible())
		{
			return false;
		}
		if (Math.Abs(first.GetWidth() - second.GetWidth()) < 1E-05 && first.GetIsFilled() == second.GetIsFilled() && first.GetLineType() == second.GetLineType() && first.GetFill() == second.GetFill() && Math.Abs(first.GetHeight() - second.GetHeight()) < 1E-05 && first.GetBackColor() == second.GetBackColor() && first.GetColorIndex() == second.GetColorIndex() && first.GetLayer() == second.GetLayer() && first.GetIsDashed() == second.GetIsDashed() && first.__n88871080dacb4a79d7cee2c2() == second.__n88871080dacb4a79d7cee2c2() && first.GetIsLocked() == second.GetIsLocked() && first.GetIsSelectable() == second.GetIsSelectable() && first.GetTransform() == second.GetTransform() && first.GetClipPath() == second.GetClipPath() && first.__naba6acdb3f4ee9034229ac40() == second.__naba6acdb3f4ee9034229ac40() && first.__nbecc5242a179ecbab01635e4() == second.__nbecc5242a179ecbab01635e4() && first.GetIsPrintable() == second.GetIsPrintable() && first.GetIsVisibleInView() == second.GetIsVisibleInView() && first.__necc0e20b5351dc9e6692faa7() == second.__necc0e20b5351dc9e6692faa7() && Math.Abs(first.GetLeft() - second.GetLeft()) < 1E-05 && Math.Abs(first.GetTop() - second.GetTop()) < 1E-05)
		{
			// Rotation is checked last, using the same tolerance as the other doubles.
			return Math.Abs(first.GetRotation() - second.GetRotation()) < 1E-05;
		}
		return false;
	}

	/// <summary>
	/// Copies each value that AreEqualBoxes inspects, plus rotation and name, from source to target
	/// through the target's setters.
	/// </summary>
	public static void CopyBoxValues(ISized target, ISized source)
	{
		target.SetForeColor(source.GetForeColor());
		target.SetVisible(source.GetVisible());
		target.SetWidth(source.GetWidth());
		target.SetIsFilled(source.GetIsFilled());
		target.SetLineType(source.GetLineType());
		target.SetFill(source.GetFill());
		target.SetHeight(source.GetHeight());
		target.SetBackColor(source.GetBackColor());
		target.SetColorIndex(source.GetColorIndex());
		target.SetIsDashed(source.GetIsDashed());
		target.SetIsHidden(source.__n88871080dacb4a79d7cee2c2());
		target.SetIsLocked(source.GetIsLocked());
		target.SetIsSelectable(source.GetIsSelectable());
		target.SetTransform(source.GetTransform());
		target.SetRotation(source.GetRotation());
		target.SetClipPath(source.GetClipPath());
		target.SetIsClipped(source.__naba6acdb3f4ee9034229ac40());
		target.__nf74933590ab5a9d840cccbea(source.__nbecc5242a179ecbab01635e4());
		target.SetIsPrintable(source.GetIsPrintable());
		target.__neca7691b1221ad59f5decc94(source.GetIsVisibleInView());
		target.__nfef3bc48e7e49a15ea16dfb5(source.GetLeft());
		target.SetTop(source.GetTop());
		target.__n45cebe50783ec462fd372b22(source.GetLayer());
		target.__n55f961cefff64a28986ef2c1(source.__necc0e20b5351dc9e6692faa7());
		// A null or empty source name leaves the target's current name unchanged instead of
		// clearing it.
		if (!string.IsNullOrEmpty(source.GetName()))
		{
			target.SetName(source.GetName());
		}
	}

	/// <summary>
	/// Mirrors the field list of AreEqualUrs, so the two must be kept in step when a field is
	/// added.
	/// </summary>
	public static void CopyUrsValues(ISettings target, ISettings source)
	{
		target.SetStyle(source.GetStyle());
		target.SetIsEnabled(source.GetIsEnabled());
		target.SetBias(source.GetBias());
		target.SetIsLocked(source.GetIsLocked());
		target.SetRank(source.GetRank());
		target.__n27c65c70eefe3048b0eda097(source.GetIsHidden());
		target.SetTolerance(source.GetTolerance());
		// The values, samples and final array are passed straight to the target setters.
		target.SetValues(source.GetValues());
		target.SetIsVisible(source.GetIsVisible());
		target.SetIndex(source.GetIndex());
		target.SetSpacing(source.GetSpacing());
		target.__n0e970e34091bbee5f1cbdbd3(source.GetThreshold());
		target.SetOffset(source.GetOffset());
		target.SetScale(source.GetScale());
		target.SetLayer(source.GetLayer());
		target.SetCount(source.GetCount());
		target.SetPriority(source.GetPriority());
		target.SetDepth(source.__nfcca13a9ebcce631dd37bb99());
		target.SetSamples(source.GetSamples());
		target.SetWeight(source.GetWeight());
		target.__n4eb629bfab12e6613e577948(source.__n138712ceb8c4abba4c785134());
	}
}
