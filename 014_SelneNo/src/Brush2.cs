/*
 * Abstract brush base that keeps gradient blend factors, blend positions and interpolation colour
 * stops as JSON-serialized fields behind plain getters and setters, which store and return the
 * arrays as given.
 */
using Newtonsoft.Json;

/// <summary>
/// Opt-in mode means only the members marked JsonProperty are serialized.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract class Brush2 : TransformableBrush
{
	[JsonProperty]
	private float[] blendFactors;

	[JsonProperty]
	private float[] blendPositions;

	[JsonProperty]
	private GradientStop2[] interpolationColors;

	public GradientStop2[] GetInterpolationColors()
	{
		return interpolationColors;
	}

	public void SetInterpolationColors(GradientStop2[] value)
	{
		interpolationColors = value;
	}

	public float[] GetBlendPositions()
	{
		return blendPositions;
	}

	public void SetBlendPositions(float[] value)
	{
		blendPositions = value;
	}

	public float[] GetBlendFactors()
	{
		return blendFactors;
	}

	public void SetBlendFactors(float[] value)
	{
		blendFactors = value;
	}
}
