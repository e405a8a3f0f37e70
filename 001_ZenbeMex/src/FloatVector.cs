/*
 * Immutable tuple of up to seven floats tagged with a VectorKind that marks how many the caller
 * supplied. Each public constructor fills the leading slots and zeros the rest. All of them funnel
 * into one private constructor, whose first parameter is the kind and whose later parameters map
 * to slots one through seven in order. Equality and hashing both use the kind plus all seven
 * slots, so equal vectors feed identical inputs to the hash.
 */
using System;
using System.Diagnostics;

internal sealed class FloatVector : IEquatable<FloatVector>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly VectorKind _type;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly float _d1;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly float _d2;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly float _d3;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly float _d4;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly float _d5;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly float _d6;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly float _d7;

	public FloatVector(float d)
		: this(VectorKind.Scalar, d, 0f, 0f, 0f, 0f, 0f, 0f)
	{
	}

	public FloatVector(float d, float space, float dot)
		: this(VectorKind.Triple, d, space, dot, 0f, 0f, 0f, 0f)
	{
	}

	public FloatVector(float d, float space, float dot, float solid)
		: this(VectorKind.Quadruple, d, space, dot, solid, 0f, 0f, 0f)
	{
	}

	public FloatVector(float d, float space, float dot, float solid, float com)
		: this(VectorKind.Quintuple, d, space, dot, solid, com, 0f, 0f)
	{
	}

	public FloatVector(float d, float space, float dot, float solid, float com, float per, float emp)
		: this(VectorKind.Septuple, d, space, dot, solid, com, per, emp)
	{
	}

	/// <summary>
	/// Parameter names do not match the slots: d is the kind, space fills _d1, and so on through
	/// ins, which fills _d7.
	/// </summary>
	private FloatVector(VectorKind d, float space, float dot, float solid, float com, float per, float emp, float ins)
	{
		_type = d;
		_d1 = space;
		_d2 = dot;
		_d3 = solid;
		_d4 = com;
		_d5 = per;
		_d6 = emp;
		_d7 = ins;
	}

	public VectorKind GetKind()
	{
		return _type;
	}

	public float GetFirstValue()
	{
		return _d1;
	}

	public float GetSecondValue()
	{
		return _d2;
	}

	public float GetThirdValue()
	{
		return _d3;
	}

	public float GetFourthValue()
	{
		return _d4;
	}

	public float GetFifthValue()
	{
		return _d5;
	}

	public float GetSixthValue()
	{
		return _d6;
	}

	public float GetSeventhValue()
	{
		return _d7;
	}

	/// <summary>
	/// Kind is compared first, so new FloatVector(1f) and new FloatVector(1f, 0f, 0f) differ even
	/// though every slot holds the same value. The slots are compared with float.Equals, which
	/// treats NaN as equal to NaN, unlike the == operator.
	/// </summary>
	public bool Equals(FloatVector d)
	{
		if (d == null)
			return false;
		if ((object)this == (object)d)
			return true;
		if (GetKind() == d.GetKind())
		{
			if (GetFirstValue().Equals(d.GetFirstValue()))
			{
				if (GetSecondValue().Equals(d.GetSecondValue()))
				{
					if (GetThirdValue().Equals(d.GetThirdValue()))
					{
						if (GetFourthValue().Equals(d.GetFourthValue()))
						{
							if (GetFifthValue().Equals(d.GetFifthValue()))
							{
								if (GetSixthValue().Equals(d.GetSixthValue()))
									return GetSeventhValue().Equals(d.GetSeventhValue());
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Any argument that is not a FloatVector, including null, yields false.
	/// </summary>
	public override bool Equals(object d)
	{
		FloatVector e = d as FloatVector;
		return e != null && Equals(e);
	}

	/// <summary>
	/// Combines the kind with each slot's hash, the same eight inputs that Equals compares.
	/// </summary>
	public override int GetHashCode()
	{
		return HashHelper2.Combine(
			GetKind(),
			GetFirstValue().GetHashCode(), GetSecondValue().GetHashCode(), GetThirdValue().GetHashCode(),
			GetFourthValue().GetHashCode(), GetFifthValue().GetHashCode(), GetSixthValue().GetHashCode(),
			GetSeventhValue().GetHashCode()
			);
	}
}
