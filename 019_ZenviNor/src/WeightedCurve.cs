/// <summary>
/// Payload holder base for curves that supply float weight and knot arrays.
/// </summary>
internal abstract class WeightedCurve : PayloadHolderBase {

	public abstract float[] GetWeights();

	public abstract float[] GetKnots();
}
