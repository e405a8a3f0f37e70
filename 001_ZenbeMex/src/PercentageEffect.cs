/*
 * Sets the source format's scale from a percentage, ignoring sign, so both 50 and -50 give 0.5.
 */
using System;

internal sealed class PercentageEffect : ParameterizedAction {
	public PercentageEffect(BlockSource source) : base(LayoutKind.Percentage, source) {
	}
	internal override void ApplyValue(float value) {
		GetSource().GetFormat().SetScale(Math.Abs(value / 100f));
	}
}
