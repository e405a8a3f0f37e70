/*
 * Blends a base vector with morph targets using a sparse weight set in which the base value is
 * itself one weighted component, marked by a reserved index. SetWeights prepares the set, and each
 * ApplyWeights overload sums weight times value over the non-zero components. The inverse flag
 * decides whether the targets are used as absolute values or as offsets from the base.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Numerics;
using ZenviNor.FileFormats.GLB.Transforms;

internal abstract class SparseWeightBase : IVectorInterpolator
{
	/// <summary>
	/// Reserved component index that selects the base value instead of an entry in targets.
	/// </summary>
	private const int BaseIndex = 65536;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SparseWeight8 weights;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool inverse;

	protected SparseWeightBase()
		: this(default(SparseWeight8), false)
	{
	}

	protected SparseWeightBase(SparseWeight8 weights, bool isInverse)
	{
		SetWeights(in weights, isInverse);
	}

	public SparseWeight8 GetWeights()
	{
		return weights;
	}

	public bool IsInverse()
	{
		return inverse;
	}

	public void SetWeights(in SparseWeight8 value, bool isInverse)
	{
		inverse = isInverse;
		// A weightless set becomes the base alone at weight 1, which ApplyWeights treats as no
		// morph; any other set goes through WithBaseWeight with the reserved index.
		if (value.IsWeightless)
		{
			weights = SparseWeight8.Create(new VertexComponent[1]
			{
				new VertexComponent(BaseIndex, 1f)
			});
			return;
		}
		weights = value.WithBaseWeight(BaseIndex);
	}

	protected Vector2 ApplyWeights(Vector2 baseValue, IReadOnlyList<Vector2> targets)
	{
		// With no targets, or when the first component is the base at full weight, the base is
		// returned unchanged.
		if (targets == null || targets.Count == 0)
		{
			return baseValue;
		}
		if (weights.Index0 == BaseIndex && weights.Weight0 == 1f)
		{
			return baseValue;
		}
		Vector2 vector = Vector2.Zero;
		// Inverse uses the targets as absolute values, otherwise as offsets added to the base:
		// with base (1,0), target 0 = (0,2) and weight 0.5 on each of target 0 and the base, the
		// result is (0.5,1) when inverse and (1,1) otherwise.
		if (inverse)
		{
			foreach (VertexComponent component in weights.GetNonZero())
			{
				Vector2 target = (component.Index == BaseIndex) ? baseValue : targets[component.Index];
				vector += target * component.Weight;
			}
		}
		else
		{
			foreach (VertexComponent component in weights.GetNonZero())
			{
				Vector2 target = (component.Index == BaseIndex) ? baseValue : (baseValue + targets[component.Index]);
				vector += target * component.Weight;
			}
		}
		return vector;
	}

	/// <summary>
	/// Same rules as the Vector2 overload, applied to three components.
	/// </summary>
	protected Vector3 ApplyWeights(Vector3 baseValue, IReadOnlyList<Vector3> targets)
	{
		if (targets == null || targets.Count == 0)
		{
			return baseValue;
		}
		if (weights.Index0 == BaseIndex && weights.Weight0 == 1f)
		{
			return baseValue;
		}
		Vector3 vector = Vector3.Zero;
		if (inverse)
		{
			foreach (VertexComponent component in weights.GetNonZero())
			{
				Vector3 target = (component.Index == BaseIndex) ? baseValue : targets[component.Index];
				vector += target * component.Weight;
			}
		}
		else
		{
			foreach (VertexComponent component in weights.GetNonZero())
			{
				Vector3 target = (component.Index == BaseIndex) ? baseValue : (baseValue + targets[component.Index]);
				vector += target * component.Weight;
			}
		}
		return vector;
	}

	protected Vector4 ApplyWeights(Vector4 baseValue, IReadOnlyList<Vector4> targets)
	{
		if (targets == null || targets.Count == 0)
		{
			return baseValue;
		}
		if (weights.Index0 == BaseIndex && weights.Weight0 == 1f)
		{
			return baseValue;
		}
		Vector4 vector = Vector4.Zero;
		if (inverse)
		{
			foreach (VertexComponent component in weights.GetNonZero())
			{
				Vector4 target = (component.Index == BaseIndex) ? baseValue : targets[component.Index];
				vector += target * component.Weight;
			}
		}
		else
		{
			foreach (VertexComponent component in weights.GetNonZero())
			{
				Vector4 target = (component.Index == BaseIndex) ? baseValue : (baseValue + targets[component.Index]);
				vector += target * component.Weight;
			}
		}
		return vector;
	}

	/// <summary>
	/// Public entry points that pass straight through to the matching ApplyWeights overload.
	/// </summary>
	public Vector4 Interpolate(Vector4 baseValue, IReadOnlyList<Vector4> targets)
	{
		return ApplyWeights(baseValue, targets);
	}

	public Vector2 Interpolate(Vector2 baseValue, IReadOnlyList<Vector2> targets)
	{
		return ApplyWeights(baseValue, targets);
	}
}
