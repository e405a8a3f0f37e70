/*
 * Series type over three parallel value lists. Its constructor only passes its arguments to
 * ColorSeriesBase, and Create is a factory returning it as ITabCollection. The forward and inverse
 * transforms hand the vector and index straight to ArrayTransformer, and ToString renders the
 * inherited count and three value arrays.
 */
using System;
using System.Linq;
using System.Text;

internal sealed class TriplePointArray : ColorSeriesBase {
	protected internal TriplePointArray(ITabCollection source, RangeOptions options) : base(source, options) {
	}
	public static ITabCollection Create(ITabCollection source, RangeOptions options) {
		return new TriplePointArray(source, options);
	}
	public override DataVector TransformForward(DataVector vector, int index) {
		return ArrayTransformer.ArrangeRegion(vector, index);
	}
	public override DataVector TransformInverse(DataVector vector, int index) {
		return ArrayTransformer.MeasureRegion(vector, index);
	}
	public override string ToString() {
		int i;
		System.Text.StringBuilder thirdText, firstText, secondText;
		System.Text.StringBuilder header = new System.Text.StringBuilder(StringTable.GetString(1247434891)).Append(System.Convert.ToString(count));
		thirdText = new System.Text.StringBuilder(StringTable.GetString(1247434884));
		firstText = new System.Text.StringBuilder(StringTable.GetString(1247434860));
		secondText = new System.Text.StringBuilder(StringTable.GetString(1247434832));
		// A separator goes before every value except the first, so count 2 yields value,
		// separator, value. With count 0 each list holds only its prefix and the closing ')'.
		for (i = 0; i < count; i++) {
			if (i != 0) {
				firstText.Append(StringTable.GetString(1247083913));
				secondText.Append(StringTable.GetString(1247083913));
				thirdText.Append(StringTable.GetString(1247083913));
			}
			firstText.Append(System.Convert.ToString(firstValues[i]));
			secondText.Append(System.Convert.ToString(secondValues[i]));
			thirdText.Append(System.Convert.ToString(thirdValues[i]));
		}
		firstText.Append(')');
		secondText.Append(')');
		thirdText.Append(')');
		System.Text.StringBuilder result = new System.Text.StringBuilder(StringTable.GetString(1247434822));
		result.Append(header);
		// The lists are written in first, second, third order, each on its own line behind the
		// same prefix, even though thirdText was created first; the whole text ends with ']'.
		result.Append(ColorSeriesBase.LineSeparator).Append(StringTable.GetString(1247106617)).Append(firstText);
		result.Append(ColorSeriesBase.LineSeparator).Append(StringTable.GetString(1247106617)).Append(secondText);
		result.Append(ColorSeriesBase.LineSeparator).Append(StringTable.GetString(1247106617)).Append(thirdText);
		return result.Append(']').ToString();
	}
}
