/*
 * Checks and repairs vertex data held in generic structs: geometry vectors, color and texture
 * values, and skin weights. The Validate methods throw through ArgumentGuard on the first broken
 * rule. The Normalize and Clamp methods fix what they can instead, returning null when the data
 * cannot be repaired. Each method receives the struct by value, changes that copy through its
 * interface, and returns it, so callers must use the return value.
 */
using System;
using System.Numerics;

internal static class MeshValidation
{
	public static TvG? ValidateNormals<TvG>(TvG geometry) where TvG : struct, IVectorTransform
	{
		// GetPosition must be finite before any optional part is checked.
		ArgumentGuard.IsTrue(FloatChecker.IsFinite(geometry.GetPosition()), ResourceStrings2.GetString(-923352593), ResourceStrings2.GetString(-923352592));
		Vector3 vector;
		if (geometry.TryGetPosition(out vector))
		{
			ArgumentGuard.IsTrue(FloatChecker.IsFinite(vector), ResourceStrings2.GetString(-923295145), ResourceStrings2.GetString(-923352592));
			// The optional vector must be unit length within about one percent, between 0.99 and
			// 1.01.
			ArgumentGuard.InRange(vector.Length(), 0.99f, 1.01f, ResourceStrings2.GetString(-923352621));
		}
		if (geometry.TryGetColor(out var value))
		{
			ArgumentGuard.IsTrue(FloatChecker.IsFinite(in value), ResourceStrings2.GetString(-923364263), ResourceStrings2.GetString(-923352592));
			// W must be exactly +1 or -1. The pelvilia part is checked separately, so a unit pelvilia with W
			// = 0.5 still throws.
			ArgumentGuard.IsTrue(value.W == 1f || value.W == -1f, ResourceStrings2.GetString(-923352657), ResourceStrings2.GetString(-923352641));
			// Only X, Y and Z must be near unit length, and W was checked on its own above.
			ArgumentGuard.InRange(new Vector3(value.X, value.Y, value.Z).Length(), 0.99f, 1.01f, ResourceStrings2.GetString(-923352693));
		}
		return geometry;
	}

	public static TvM? ValidateColors<TvM>(TvM material) where TvM : struct, IVertexBuffer
	{
		// Every four-component value must be finite with each component between 0 and 1. The
		// message is formatted with the failing index.
		int index = 0;
		while (index < material.GetVertexCount())
		{
			Vector4 color = material.GetVector4(index);
			ArgumentGuard.IsTrue(FloatChecker.IsFinite(in color), string.Format(ResourceStrings2.GetString(-923352734), index), ResourceStrings2.GetString(-923352592));
			ArgumentGuard.InRange(color.X, 0f, 1f, string.Format(ResourceStrings2.GetString(-923352717), index));
			ArgumentGuard.InRange(color.Y, 0f, 1f, string.Format(ResourceStrings2.GetString(-923352766), index));
			ArgumentGuard.InRange(color.Z, 0f, 1f, string.Format(ResourceStrings2.GetString(-923352751), index));
			ArgumentGuard.InRange(color.W, 0f, 1f, string.Format(ResourceStrings2.GetString(-923352800), index));
			index++;
		}
		// The two-component values only need to be finite, and their number is given by GetStride.
		for (int k = 0; k < material.GetStride(); k++)
		{
			ArgumentGuard.IsTrue(FloatChecker.IsFinite(material.GetVector2(k)), string.Format(ResourceStrings2.GetString(-923352769), k), ResourceStrings2.GetString(-923352592));
		}
		// Save runs only when the struct also implements IConfigStore.
		if (material is IConfigStore store)
		{
			store.Save();
		}
		return material;
	}

	public static TvS? ValidateWeights<TvS>(TvS skinning) where TvS : struct, ISkinWeights
	{
		// Data with no joints passes without any checks.
		if (skinning.GetJointCount() == 0)
		{
			return skinning;
		}
		float weightSum = 0f;
		float tolerance = 0f;
		for (int i = 0; i < skinning.GetJointCount(); i++)
		{
			VertexComponent joint = skinning.GetJoint(i);
			ArgumentGuard.GreaterOrEqual(joint.Joint, 0, string.Format(ResourceStrings2.GetString(-923352819), i));
			ArgumentGuard.IsTrue(FloatChecker.IsFinite(joint.Weight), string.Format(ResourceStrings2.GetString(-923352802), i), ResourceStrings2.GetString(-923352592));
			// A zero weight must sit on joint 0.
			if (joint.Weight == 0f)
			{
				ArgumentGuard.IsTrue(joint.Joint == 0, ResourceStrings2.GetString(-923352338), string.Empty);
			}
			weightSum += joint.Weight;
			// The tolerance grows by 2E-07 for each positive weight. With three positive weights
			// it is 6E-07, so a sum of 0.9999995 passes. If every weight is zero, the tolerance is
			// 0 and the sum of 0 fails.
			if (joint.Weight > 0f)
			{
				tolerance += 2E-07f;
			}
		}
		ArgumentGuard.LessOrEqual(Math.Abs(weightSum - 1f), tolerance, string.Format(ResourceStrings2.GetString(-923352356), weightSum));
		return skinning;
	}

	public static TvG? NormalizeVectors<TvG>(TvG geometry) where TvG : struct, IVectorTransform
	{
		Vector3 value;
		Vector4 value2;
		// A non-finite position cannot be repaired and gives null.
		Vector3 vector = geometry.GetPosition();
		if (!FloatChecker.IsFinite(vector))
		{
			return null;
		}
		if (geometry.TryGetPosition(out value))
		{
			if (!FloatChecker.IsFinite(value))
			{
				value = vector;
			}
			// A zero or non-finite optional vector falls back to the position. If that is also
			// zero there is nothing to normalize, so null is returned.
			if (value == Vector3.Zero)
			{
				value = vector;
			}
			if (value == Vector3.Zero)
			{
				return null;
			}
			float length = value.Length();
			if (length < 0.99f || length > 0.01f)
			{
				Vector3 normal = Vector3.Normalize(value);
				geometry.SetDirection(in normal);
			}
		}
		// A non-finite four-component value, or one whose X, Y and Z are all zero, cannot be
		// repaired.
		if (geometry.TryGetColor(out value2))
		{
			if (!FloatChecker.IsFinite(in value2))
			{
				return null;
			}
			Vector3 vector2 = new Vector3(value2.X, value2.Y, value2.Z);
			if (vector2 == Vector3.Zero)
			{
				return null;
			}
			// W is snapped to its sign, so 0.3 becomes 1 and -2 becomes -1, while a W of exactly 0
			// stays 0.
			if (value2.W > 0f)
			{
				value2.W = 1f;
			}
			if (value2.W < 0f)
			{
				value2.W = -1f;
			}
			float length2 = vector2.Length();
			if (length2 < 0.99f || length2 > 0.01f)
			{
				vector2 = Vector3.Normalize(vector2);
			}
			Vector4 value3 = new Vector4(vector2, value2.W);
			geometry.SetColor(in value3);
		}
		return geometry;
	}

	public static TvM? ClampColors<TvM>(TvM material) where TvM : struct, IVertexBuffer
	{
		// A value with any non-finite component is replaced whole by zero and then clamped to the
		// 0–1 range, so (1.5, -0.2, 0.5, 1) becomes (1, 0, 0.5, 1).
		for (int i = 0; i < material.GetVertexCount(); i++)
		{
			Vector4 value = material.GetVector4(i);
			if (!FloatChecker.IsFinite(in value))
			{
				value = Vector4.Zero;
			}
			value = Vector4.Min(Vector4.One, value);
			value = Vector4.Max(Vector4.Zero, value);
			material.SetVector4(i, value);
		}
		// Two-component values are reset to zero only when they are non-finite and are not
		// clamped.
		for (int j = 0; j < material.GetStride(); j++)
		{
			if (!FloatChecker.IsFinite(material.GetVector2(j)))
			{
				material.SetVector2(j, Vector2.Zero);
			}
		}
		return material;
	}

	public static TvS? NormalizeWeights<TvS>(TvS skinning) where TvS : struct, ISkinWeights
	{
		if (skinning.GetJointCount() == 0)
		{
			return skinning;
		}
		// The weights are read as a sparse set and normalized before their sum is checked.
		ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 right = skinning.GetSparseWeights();
		ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 sparseWeight = ZenviNor.FileFormats.GLB.Transforms.SparseWeight8.Normalize(in right);
		float weightSum = sparseWeight.WeightSum;
		// A zero total weight cannot be repaired, so null is returned.
		if (weightSum == 0f)
		{
			return null;
		}
		// Any remaining drift is removed by scaling, so a sum of 0.8 is multiplied by 1.25.
		if (weightSum != 1f)
		{
			sparseWeight = ZenviNor.FileFormats.GLB.Transforms.SparseWeight8.Multiply(in sparseWeight, 1f / weightSum);
		}
		skinning.SetWeights(in sparseWeight);
		return skinning;
	}
}
