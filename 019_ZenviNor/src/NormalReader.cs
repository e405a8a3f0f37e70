/*
 * Attribute writer for normals. Initialize succeeds only after the base setup passes, the
 * accessor's Index is 3 and the input reports at least one quantization bit; it then builds the
 * ViewportClipMode that WriteTransformData and CopyMappedValues delegate to. CreateHandler builds
 * a resampler only for the GeometricNormal and Difference primitive kinds and returns null
 * otherwise.
 */
using System;
using System.Numerics;

internal sealed class NormalReader : IndexBufferWriter
{
	private ViewportClipMode transform;
	public override AttributeKind2 GetDataType() => AttributeKind2.Normals;
	public override bool RequiresFinalize() => true;
	public override bool Initialize(EntryListBase entries, int index)
	{
		if (!base.Initialize(entries, index)) return false;
		if (GetAccessor().Index() != 3)
			return false;
		int bits = entries.GetInput().GetQuantizationBits(accessor);
		if (bits < 1)
			return false;
		transform = new ViewportClipMode(bits);
		return true;
	}
	public override bool WriteTransformData(BitWriter9 writer)
	{
		return transform.WriteTypeCode(writer);
	}
	protected override bool CopyMappedValues(int[] values, int count)
	{
		valuesMapped = transform.MapValues(GetAccessor(), values, count);
		return true;
	}
	/// <summary>
	/// Maps a direction onto the octahedron by dividing by the sum of absolute components; a
	/// near-zero vector is treated as +X. Non-negative X spreads Y and Z from -1..1 to 0..1, while
	/// negative X folds into the corners, so (-1, 0, 0) gives (1, 1).
	/// </summary>
	private static void ToOctahedralCoords(
	  ref Vector3 normal,
	  out float s,
	  out float t)
	{
		float sum = System.Math.Abs(normal.X) + System.Math.Abs(normal.Y) + System.Math.Abs(normal.Z);
		Vector3 scaled;
		if ((double)sum > 1E-06)
		{
			float inverse = 1f / sum;
			scaled.X = normal.X * inverse;
			scaled.Y = normal.Y * inverse;
			scaled.Z = normal.Z * inverse;
		}
		else
		{
			scaled.X = 1f;
			scaled.Y = 0.0f;
			scaled.Z = 0.0f;
		}
		if ((double)scaled.X >= 0.0)
		{
			s = (float)(((double)scaled.Y + 1.0) * 0.5);
			t = (float)(((double)scaled.Z + 1.0) * 0.5);
		}
		else
		{
			s = (double)scaled.Y >= 0.0 ? 0.5f * (2f - System.Math.Abs(scaled.Z)) : 0.5f * System.Math.Abs(scaled.Z);
			t = (double)scaled.Z >= 0.0 ? 0.5f * (2f - System.Math.Abs(scaled.Y)) : 0.5f * System.Math.Abs(scaled.Y);
		}
	}
	/// <summary>
	/// Rounds both coordinates onto a 0..levels-1 grid. The corners (0,0), (0,max) and (max,0) are
	/// moved to (max,max) so all corners share one code, and other border points are mirrored
	/// across the center. With levels 256, max is 255 and center 127, so (0, 200) becomes (0, 54).
	/// </summary>
	private static void QuantizeOctahedral(
	  ref Vector3 normal,
	  float levels,
	  out int s,
	  out int t)
	{
		float maxValue = levels - 1f;
		float sCoord;
		float tCoord;
		ToOctahedralCoords(ref normal, out sCoord, out tCoord);
		int sIndex = (int)System.Math.Floor(sCoord * maxValue + 0.5);
		int tIndex = (int)System.Math.Floor(tCoord * maxValue + 0.5);
		int center = (int)((double)maxValue / 2.0);
		if (sIndex == 0 && tIndex == 0 || sIndex == 0 && (double)tIndex == (double)maxValue ||
			((double)sIndex == (double)maxValue && tIndex == 0))
		{
			sIndex = (int)maxValue;
			tIndex = (int)maxValue;
		}
		else if (sIndex == 0 && tIndex > center)
			tIndex = center - (tIndex - center);
		else if ((double)sIndex == (double)maxValue && tIndex < center)
			tIndex = center + (center - tIndex);
		else if ((double)tIndex == (double)maxValue && sIndex < center)
			sIndex = center + (center - sIndex);
		else if (tIndex == 0 && sIndex > center)
			sIndex = center - (sIndex - center);
		s = sIndex;
		t = tIndex;
	}
	protected override ResamplerBase2 CreateHandler(TransformKind kind)
	{
		ResamplerBase2 handler = null;
		int bits = GetContext().GetInput().GetQuantizationBits(GetAccessor());
		// Largest quantized value for the attribute's bit count; 10 bits give 1023.
		ShapeTransformer transformer = new ShapeTransformer((1 << bits) - 1);
		TransformKind primitiveKind = AttributeProcessor2.GetPrimitiveKind(GetCurrentIndex(), GetContext());
		switch (primitiveKind)
		{
			case TransformKind.GeometricNormal:
			case TransformKind.Difference:
				handler = ResamplerBase2.Create(GetContext(), primitiveKind, GetCurrentIndex(), transformer);
				break;
		}
		return handler;
	}
}
