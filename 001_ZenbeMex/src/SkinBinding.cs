/*
 * Holds key groups, an optional rotation and position, and an optional SampleTable, and derives
 * two counts from which parts are present. The constructor first checks array shapes and groups,
 * then converts rotation and position into a Matrix4x4 and a Vector3. It then tests part
 * combinations from most to least complete, and each case enforces its own group lengths and sets
 * primaryCount and secondaryCount. Equality and hashing cover the base key and every stored field,
 * with groups compared item by item.
 */
using System;
using System.Linq;
using System.Numerics;

internal sealed class SkinBinding : KeyBase, IEquatable<SkinBinding>
{
	/// <summary>
	/// Set by the constructor's chosen case: 3 with a full transform, otherwise the first group's
	/// length.
	/// </summary>
	private readonly int primaryCount;

	/// <summary>
	/// 3 for a transform without a SampleTable part, the third group's length when a SampleTable is
	/// used, otherwise the first group's length.
	/// </summary>
	private readonly int secondaryCount;

	/// <summary>
	/// Null when no rotation array is given; otherwise the 3x3 rotation sits in the upper-left
	/// corner of a 4x4 matrix.
	/// </summary>
	private readonly Matrix4x4? transform;

	private readonly Vector3? offset;

	private readonly SampleTable mode;

	private readonly KeyBase[] firstGroup;

	private readonly KeyBase[] secondGroup;

	private readonly KeyBase[] thirdGroup;

	/// <summary>
	/// Uses the default ResourceKind.
	/// </summary>
	public SkinBinding(KeyBase[] firstGroup, float[,] rotationMatrix, float[] position, KeyBase[] secondGroup, SampleTable mode,
		KeyBase[] thirdGroup)
		: this(firstGroup, rotationMatrix, position, secondGroup, mode, thirdGroup, default(ResourceKind))
	{
	}

	public SkinBinding(KeyBase[] firstGroup, float[,] rotationMatrix, float[] position, KeyBase[] secondGroup, SampleTable mode,
		KeyBase[] thirdGroup, ResourceKind resourceKind)
		: base(KeyKind.SkinBinding, resourceKind)
	{
		// Array shapes are checked before conversion, so the conversions below can index three
		// entries per dimension.
		VerifyArrays(rotationMatrix, position);
		VerifyGroup(thirdGroup, StringTable.cgza(1246197340));
		VerifyGroup(firstGroup, StringTable.cgza(1246197327));
		VerifyGroup(secondGroup, StringTable.cgza(1246197306));
		this.transform = TransformMatrix(rotationMatrix);
		this.offset = TransformVector(position);
		this.thirdGroup = thirdGroup;
		this.firstGroup = firstGroup;
		this.secondGroup = secondGroup;
		this.mode = mode;

		// All parts must be tested before HasTransformParts, which they imply. For example, first
		// and second groups of 3 with a third group of 4 give counts 3 and 4, and the SampleTable
		// must report data length 3 and sample count 4.
		if (HasAllParts())
		{
			Guard.dhlr(GetFirstGroup().Length == 3, StringTable.cgza(1246197301), StringTable.cgza(1246197280));
			Guard.dhlr(GetSecondGroup().Length == 3, StringTable.cgza(1246197247), StringTable.cgza(1246197226));
			Guard.dhlx(GetThirdGroup().Length, 1, 15, StringTable.cgza(1246197185));

			primaryCount = 3;
			secondaryCount = thirdGroup.Length;

			Guard.dhlr(GetPrimaryCount() == mode.GetDataLength(), StringTable.cgza(1246197645), StringTable.cgza(1246197628));
			Guard.dhlr(GetSecondaryCount() == mode.GetSampleCount(), StringTable.cgza(1246197645), StringTable.cgza(1246197573));
		}
		else if (HasTransformParts())
		{
			Guard.dhlr(GetFirstGroup().Length == 3, StringTable.cgza(1246197301), StringTable.cgza(1246197280));
			Guard.dhlr(GetSecondGroup().Length == 3, StringTable.cgza(1246197247), StringTable.cgza(1246197226));
			secondaryCount = primaryCount = 3;
		}
		else if (HasModeParts())
		{
			Guard.dhlx(GetThirdGroup().Length, 1, 15, StringTable.cgza(1246197185));
			Guard.dhlx(GetFirstGroup().Length, 1, 15, StringTable.cgza(1246197301));

			primaryCount = firstGroup.Length;
			secondaryCount = thirdGroup.Length;

			Guard.dhlr(GetPrimaryCount() == mode.GetDataLength(), StringTable.cgza(1246197645), StringTable.cgza(1246197628));
			Guard.dhlr(GetSecondaryCount() == mode.GetSampleCount(), StringTable.cgza(1246197645), StringTable.cgza(1246197573));
		}
		else if (HasFirstGroup())
		{
			primaryCount = secondaryCount = GetFirstGroup().Length;
		}
		else
		{
			// Without a first group, no combination is accepted.
			throw new ArgumentException(StringTable.cgza(1246197180));
		}
	}

	public int GetPrimaryCount()
	{
		return primaryCount;
	}

	public int GetSecondaryCount()
	{
		return secondaryCount;
	}

	public Matrix4x4? GetTransform()
	{
		return transform;
	}

	public Vector3? GetOffset()
	{
		return offset;
	}

	public SampleTable GetMode()
	{
		return mode;
	}

	public KeyBase[] GetFirstGroup()
	{
		return firstGroup;
	}

	public KeyBase[] GetSecondGroup()
	{
		return secondGroup;
	}

	public KeyBase[] GetThirdGroup()
	{
		return thirdGroup;
	}

	public override bool Equals(KeyBase obj)
	{
		SkinBinding other = obj as SkinBinding;
		return other != null && Equals(other);
	}

	public bool Equals(SkinBinding other)
	{
		// Transform and offset compare as nullables, so two missing values are equal; the mode
		// uses object.Equals and the groups use CompareArrays.
		if (other == null) return false;
		if (ReferenceEquals(this, other)) return true;

		return base.Equals(other) &&
				GetPrimaryCount() == other.GetPrimaryCount() &&
				GetSecondaryCount() == other.GetSecondaryCount() &&
				GetTransform().Equals(other.GetTransform()) &&
				GetOffset().Equals(other.GetOffset()) &&
				object.Equals(GetMode(), other.GetMode()) &&
				CompareArrays(GetFirstGroup(), other.GetFirstGroup()) &&
				CompareArrays(GetSecondGroup(), other.GetSecondGroup()) &&
				CompareArrays(GetThirdGroup(), other.GetThirdGroup());
	}

	public override bool Equals(object obj)
	{
		SkinBinding other = obj as SkinBinding;
		return other != null && Equals(other);
	}

	public override int GetHashCode()
	{
		HashHelper2 hasher = default(HashHelper2);

		// Mixes in bofu, then each field in the order Equals checks them.
		hasher.ztp(bofu());
		hasher.ztp(GetPrimaryCount());
		hasher.ztp(GetSecondaryCount());
		hasher.ztp(GetTransform());
		hasher.ztp(GetOffset());
		hasher.ztp(GetMode());
		hasher.ztp(GetFirstGroup());
		hasher.ztp(GetSecondGroup());
		hasher.ztp(GetThirdGroup());

		return hasher.ztj();
	}

	/// <summary>
	/// Compares the two arrays.
	/// </summary>
	/// <param name="left">The left array.</param>
	/// <param name="right">The right array.</param>
	/// <returns><b>true</b> if arrays contain same items.</returns>
	private bool CompareArrays(KeyBase[] left, KeyBase[] right)
	{
		// Two null groups count as equal. Otherwise items are compared in order with the default
		// equality comparer, so both length and order matter.
		bool leftIsNull = left == null;
		bool rightIsNull = right == null;

		if (leftIsNull && rightIsNull) return true;
		if (leftIsNull || rightIsNull) return false;

		return Enumerable.SequenceEqual(left, right);
	}

	private bool HasAllParts()
	{
		return this.GetFirstGroup() != null && this.GetTransform().HasValue && this.GetOffset().HasValue && this.GetSecondGroup() != null && this.GetMode() != null && this.GetThirdGroup() != null;
	}

	private bool HasTransformParts()
	{
		return this.GetFirstGroup() != null && this.GetTransform().HasValue && this.GetOffset().HasValue && this.GetSecondGroup() != null;
	}

	private bool HasModeParts()
	{
		return this.GetFirstGroup() != null && this.GetMode() != null && this.GetThirdGroup() != null;
	}

	private bool HasFirstGroup()
	{
		return this.GetFirstGroup() != null;
	}

	private void VerifyGroup(KeyBase[] value, string name)
	{
		// Null groups skip the check; a non-null group is passed to Guard.dhls with whether any of
		// its items is non-null.
		if (value != null)
			Guard.dhls(value.Any(x => x != null), StringTable.cgza(1247144043), StringTable.cgza(1246197130));
	}

	/// <summary>
	/// Verifies the rotationMatrix and the position.
	/// </summary>
	/// <param name="rotationMatrix">The rotation matrix.</param>
	/// <param name="position">The position.</param>
	private void VerifyArrays(float[,] rotationMatrix, float[] position)
	{
		if (position != null)
			Guard.dhlr(position.Length == 3, StringTable.cgza(1246197048), StringTable.cgza(1246197032));

		if (rotationMatrix != null)
			Guard.dhlr(rotationMatrix.GetLength(0) == 3 && rotationMatrix.GetLength(1) == 3, StringTable.cgza(1246196993), StringTable.cgza(1246197726));
	}

	/// <summary>
	/// Converts the position array to a vector.
	/// </summary>
	/// <param name="position">The position array.</param>
	/// <returns>The vector, or null if no position is given.</returns>
	private Vector3? TransformVector(float[] position)
	{
		// Indexes 0 to 2 directly; VerifyArrays has already required length 3.
		return position == null ? (Vector3?)null : new Vector3(position[0], position[1], position[2]);
	}

	/// <summary>
	/// Converts the 3x3 rotation array to a 4x4 matrix.
	/// </summary>
	/// <param name="rotationMatrix">The rotation array.</param>
	/// <returns>The matrix, or null if no rotation is given.</returns>
	private Matrix4x4? TransformMatrix(float[,] rotationMatrix)
	{
		// rotationMatrix[r, c] becomes M(r+1)(c+1), and the fourth row and column are zero except
		// M44, which is 1. An identity array therefore yields Matrix4x4.Identity.
		return null == rotationMatrix
							? (Matrix4x4?)null
							: new Matrix4x4(rotationMatrix[0, 0], rotationMatrix[0, 1], rotationMatrix[0, 2], 0.0f, rotationMatrix[1, 0],
									 rotationMatrix[1, 1], rotationMatrix[1, 2], 0.0f, rotationMatrix[2, 0], rotationMatrix[2, 1], rotationMatrix[2, 2], 0.0f,
									 0.0f, 0.0f, 0.0f, 1.0f);
	}
}
