/*
 * Pairs a StepCurve with a boolean Orientation flag, as one entry of a curve list.
 */
using ZenviNor.FileFormats.Stp.Items;

internal sealed class CurveEntry {

	internal StepCurve Curve;

	internal bool Orientation;
}
