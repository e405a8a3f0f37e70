/*
 * Defines several small record, key and serializer types, together with a rational B-spline
 * surface evaluator. The value types compare first through their base class and then through their
 * own fields, and they mix hash codes by repeated multiply-by-397 and XOR steps. The surface class
 * answers point queries in three stages: FindSpan picks the knot interval, BasisFunctions computes
 * the nonzero blending weights, and CreatePoint sums the neighbouring control points. Normals are
 * built from central-difference partial derivatives of CreatePoint. The remaining classes pack
 * flag bits, map enum values to text, or read and write fixed binary layouts.
 */
using System;
using System.IO;

internal sealed class QuadKey : KeyBase2
{
	private uint first;

	private uint second;

	private uint third;

	private uint fourth;

	internal uint GetFirst()
	{
		return first;
	}

	internal void SetFirst(uint value)
	{
		first = value;
	}

	internal uint GetSecond()
	{
		return second;
	}

	internal void SetSecond(uint value)
	{
		second = value;
	}

	internal uint GetThird()
	{
		return third;
	}

	internal void SetThird(uint value)
	{
		third = value;
	}

	internal uint GetFourth()
	{
		return fourth;
	}

	internal void SetFourth(uint value)
	{
		fourth = value;
	}

	/// <summary>
	/// Runs the base comparison first and returns false as soon as any one of the four components
	/// differs.
	/// </summary>
	protected bool IsEqualTo(QuadKey other)
	{
		if (!IsSameAs(other))
		{
			return false;
		}
		if (first != other.first)
		{
			return false;
		}
		if (second == other.second && third == other.third)
		{
			return fourth == other.fourth;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		// Requires the exact same runtime type, so an object of another type never equals this
		// one, even when its base fields match.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((QuadKey)obj);
	}

	public override int GetHashCode()
	{
		// Each step multiplies the running value by 397 and XORs in the next component; arithmetic
		// wraps in an unchecked context. With base hash 1 and first 2, this gives 1*397 = 397,
		// then (397 ^ 2) * 397 = 399 * 397 = 158403.
		int hash = base.GetHashCode() * 397;
		hash = (hash ^ (int)first) * 397;
		hash = (hash ^ (int)second) * 397;
		hash = (hash ^ (int)third) * 397;
		return hash ^ (int)fourth;
	}
}
internal sealed class PassThroughFilter2 : EntityWriter4
{
	/// <summary>
	/// Writes nothing to the stream and still reports success.
	/// </summary>
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		return true;
	}
}
internal sealed class AntiAliasSetting : RecordBase5
{
	internal AntiAliasSetting()
	{
		SetRecordType(EmfPlusRecordType.EmfPlusSetAntiAliasMode);
	}

	internal SmoothingMode2 GetMode()
	{
		// The mode occupies flag bits 1 through 7, and bit 0 stays outside the mask. For example,
		// flags 0x0007 give (0x07 & 0xFE) >> 1 = 3.
		return (SmoothingMode2)(byte)((GetFlags() & 0xFE) >> 1);
	}

	internal void SetMode(SmoothingMode2 mode)
	{
		// First clears bits 1 to 7 while keeping bit 0 and the high byte, then ORs in the shifted
		// mode. The byte cast keeps only 8 bits, so mode 3 on flags 0x0001 yields 0x0001 | 0x06 =
		// 0x0007.
		SetFlags((short)(GetFlags() & 0xFF01));
		SetFlags((short)(GetFlags() | (byte)((uint)mode << 1)));
	}

	internal bool IsSmoothing()
	{
		return GetFlag(0);
	}

	internal void SetSmoothing(bool value)
	{
		SetFlag(0, value);
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-922808885);
		return string.Format(format, base.ToString(), GetMode(), IsSmoothing());
	}

	internal override int GetKind()
	{
		return 0;
	}
}
internal sealed class RecordWriter20 : BinaryWritableBase
{
	internal override void WriteTo(KindedBase record, BinaryWriter writer)
	{
		// The cast throws if the record is not a FloatVector. The count is written before the
		// array values, so a reader must consume them in that same order.
		FloatVector vector = (FloatVector)record;
		writer.Write(vector.GetCount());
		BinaryArrayHelper.WriteSingleArray(vector.GetValues(), writer);
	}
}
internal sealed class IndexedRecord6 : ShapeRecord5
{
	private short index;

	private ShortPoint[] items;

	internal short GetIndex()
	{
		return index;
	}

	internal void SetIndex(short value)
	{
		index = value;
	}

	internal ShortPoint[] GetItems()
	{
		return items;
	}

	internal void SetItems(ShortPoint[] value)
	{
		items = value;
	}
}
internal sealed class HandleHolder5 : ShapeRecord5
{
	private PositionedItems handle;

	internal PositionedItems GetHandle()
	{
		return handle;
	}

	internal void SetHandle(PositionedItems value)
	{
		handle = value;
	}
}
internal sealed class FlagTextConverter2 : EnumConverterBase<Flag>
{
	public override string Encode(Flag value)
	{
		if (value == Flag.First)
		{
			return ResourceStrings2.GetString(-923434261);
		}
		if (value == Flag.Second)
		{
			return ResourceStrings2.GetString(-923520965);
		}
		// Every enum value other than the two handled above is rejected.
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}

	public override bool TryParse(string text, out Flag value)
	{
		// Matching is case-insensitive only if the stored strings are lower case. Text that
		// matches neither value returns false.
		string lower = text.ToLower();
		// A null text throws from ToLower before any comparison is made.
		if (lower == ResourceStrings2.GetString(-923434261))
		{
			value = Flag.First;
			return true;
		}
		if (lower == ResourceStrings2.GetString(-923520965))
		{
			value = Flag.Second;
			return true;
		}
		value = default(Flag);
		return false;
	}
}
internal sealed class BSplineSurface2 : SizedBase
{
	private readonly int uDegree;

	private readonly int vDegree;

	private readonly double[] uKnots;

	private readonly double[] vKnots;

	private readonly int[] uMultiplicities;

	private readonly int[] vMultiplicities;

	private readonly Vector3D2[,] controlPoints;

	private readonly double[,] weights;

	private readonly bool hasWeights;

	private readonly bool isUPeriodic;

	private readonly bool isVPeriodic;

	private readonly bool forceUPeriodic;

	private readonly bool forceVPeriodic;

	internal BSplineSurface2(int type, int uDegree, int vDegree, double[] uKnots, double[] vKnots, Vector3D2[,] controlPoints, double[,] weights = null, int[] uMultiplicities = null, int[] vMultiplicities = null, bool forceUPeriodic = false, bool forceVPeriodic = false)
		: base(type)
	{
		this.uDegree = uDegree;
		this.vDegree = vDegree;
		this.uKnots = uKnots;
		this.vKnots = vKnots;
		// When no multiplicities are passed, each direction gets one zero entry per knot.
		this.uMultiplicities = uMultiplicities ?? new int[uKnots.Length];
		this.vMultiplicities = vMultiplicities ?? new int[vKnots.Length];
		this.controlPoints = controlPoints;
		// Missing weights become an all-ones grid. hasWeights records whether the caller supplied
		// weights, and CreatePoint uses it to decide whether to divide by the weight sum.
		this.weights = weights ?? CreateUnitWeights(controlPoints);
		hasWeights = weights != null;
		this.forceUPeriodic = forceUPeriodic;
		this.forceVPeriodic = forceVPeriodic;
		// IsClosed compares the end rows or columns with ReferenceEquals. Periodicity is therefore
		// detected only when the very same point objects appear at both ends, unless it is forced.
		isUPeriodic = forceUPeriodic || IsClosed(controlPoints, true);
		isVPeriodic = forceVPeriodic || IsClosed(controlPoints, false);
	}

	internal int GetUDegree()
	{
		return uDegree;
	}

	internal int GetVDegree()
	{
		return vDegree;
	}

	internal double[] GetUKnots()
	{
		return uKnots;
	}

	internal double[] GetVKnots()
	{
		return vKnots;
	}

	internal int[] GetUMultiplicities()
	{
		return uMultiplicities;
	}

	internal int[] GetVMultiplicities()
	{
		return vMultiplicities;
	}

	internal Vector3D2[,] GetControlPoints()
	{
		return controlPoints;
	}

	internal double[,] GetWeights()
	{
		return weights;
	}

	internal bool GetHasWeights()
	{
		return hasWeights;
	}

	internal bool GetIsUPeriodic()
	{
		return isUPeriodic;
	}

	internal bool GetIsVPeriodic()
	{
		return isVPeriodic;
	}

	internal bool GetForceUPeriodic()
	{
		return forceUPeriodic;
	}

	internal bool GetForceVPeriodic()
	{
		return forceVPeriodic;
	}

	internal override Vector3D2 CreatePoint(double u, double v)
	{
		// lastIndex is the control point count minus one in each direction. Because FindSpan reads
		// knots[lastIndex + 1] and BasisFunctions reads up to knots[span + degree], each knot
		// array must reach index lastIndex + degree.
		int uSpan = FindSpan(u, GetUDegree(), GetUKnots(), GetControlPoints().GetLength(0) - 1);
		int vSpan = FindSpan(v, GetVDegree(), GetVKnots(), GetControlPoints().GetLength(1) - 1);
		double[] uBasis = BasisFunctions(u, uSpan, GetUDegree(), GetUKnots());
		double[] vBasis = BasisFunctions(v, vSpan, GetVDegree(), GetVKnots());
		Vector3D2 result = Vector3D2.Zero;
		double weightSum = 0.0;
		// Visits the (degree + 1) by (degree + 1) block of control points that ends at the span.
		// Indices that fall outside the grid are skipped instead of wrapped, and each point
		// contributes its basis product times its weight.
		for (int i = 0; i <= GetUDegree(); i++)
		{
			int row = uSpan - GetUDegree() + i;
			if (row >= 0 && row < GetControlPoints().GetLength(0))
			{
				for (int j = 0; j <= GetVDegree(); j++)
				{
					int column = vSpan - GetVDegree() + j;
					if (column >= 0 && column < GetControlPoints().GetLength(1))
					{
						Vector3D2 point = GetControlPoints()[row, column];
						double weight = GetWeights()[row, column];
						double factor = uBasis[i] * vBasis[j] * weight;
						result += point * factor;
						weightSum += factor;
					}
				}
			}
		}
		// With unit weights, the basis functions inside the domain already sum to about 1, so the
		// division runs only for caller-supplied weights. A near-zero sum is left undivided to
		// avoid blowing up.
		if (GetHasWeights() && Math.Abs(weightSum) > 1E-10)
		{
			result /= weightSum;
		}
		return result;
	}

	internal override Vector3D2 CreateVector(double u, double v)
	{
		// The normal is the normalized cross product of the u and v tangents, so the sign of the
		// normal depends on that operand order.
		Vector3D2 du = PartialU(u, v);
		Vector3D2 dv = PartialV(u, v);
		return Vector3D2.NormalizedCross(du, dv);
	}

	internal Vector3D2 PartialU(double u, double v)
	{
		// This is a central difference with a fixed step. Near the domain ends, u - step or u +
		// step falls outside the knot range, and FindSpan clamps it to the first or last span.
		double step = 1E-06;
		Vector3D2 before = CreatePoint(u - step, v);
		return (CreatePoint(u + step, v) - before) / (2.0 * step);
	}

	internal Vector3D2 PartialV(double u, double v)
	{
		double step = 1E-06;
		Vector3D2 before = CreatePoint(u, v - step);
		return (CreatePoint(u, v + step) - before) / (2.0 * step);
	}

	internal override BoundingBox4 CreateBounds()
	{
		// The bounds come from the very first and last knots, not from knots[degree] and
		// knots[lastIndex + 1].
		return new BoundingBox4(GetUKnots()[0], GetUKnots()[GetUKnots().Length - 1], GetVKnots()[0], GetVKnots()[GetVKnots().Length - 1]);
	}

	private static double[,] CreateUnitWeights(Vector3D2[,] points)
	{
		int rows = points.GetLength(0);
		int columns = points.GetLength(1);
		double[,] array = new double[rows, columns];
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				array[i, j] = 1.0;
			}
		}
		return array;
	}

	private static bool IsClosed(Vector3D2[,] points, bool alongU)
	{
		if (alongU)
		{
			int columns = points.GetLength(1);
			int lastRow = points.GetLength(0) - 1;
			for (int i = 0; i < columns; i++)
			{
				if (!ReferenceEquals(points[0, i], points[lastRow, i]))
				{
					return false;
				}
			}
			return true;
		}
		int rows = points.GetLength(0);
		int lastColumn = points.GetLength(1) - 1;
		for (int j = 0; j < rows; j++)
		{
			if (!ReferenceEquals(points[j, 0], points[j, lastColumn]))
			{
				return false;
			}
		}
		return true;
	}

	private static int FindSpan(double parameter, int degree, double[] knots, int lastIndex)
	{
		// Parameters at or beyond the end clamp to the last span, and parameters at or below
		// knots[degree] clamp to the first. The binary search between them keeps knots[low] <=
		// parameter < knots[high].
		if (parameter >= knots[lastIndex + 1])
		{
			return lastIndex;
		}
		if (parameter <= knots[degree])
		{
			return degree;
		}
		int low = degree;
		int high = lastIndex + 1;
		int mid = (low + high) / 2;
		// For example, with degree 2, knots {0,0,0,1,2,3,3,3}, lastIndex 4 and parameter 1.5: low
		// = 2, high = 5, mid = 3, and knots[3] = 1 <= 1.5 < knots[4] = 2, so the loop never runs
		// and the result is 3.
		while (parameter < knots[mid] || parameter >= knots[mid + 1])
		{
			if (parameter < knots[mid])
			{
				high = mid;
			}
			else
			{
				low = mid;
			}
			mid = (low + high) / 2;
		}
		return mid;
	}

	private static double[] BasisFunctions(double parameter, int span, int degree, double[] knots)
	{
		// Builds the degree + 1 nonzero basis values in place, raising the degree by one on each
		// pass. array2 holds the distances from the parameter to earlier knots, array3 holds the
		// distances to later knots, and num carries each partial term into the next slot.
		double[] array = new double[degree + 1];
		double[] array2 = new double[degree + 1];
		double[] array3 = new double[degree + 1];
		array[0] = 1.0;
		for (int i = 1; i <= degree; i++)
		{
			array2[i] = parameter - knots[span + 1 - i];
			array3[i] = knots[span + i] - parameter;
			double num = 0.0;
			for (int j = 0; j < i; j++)
			{
				// For degree 1, span 3, knots[3] = 1, knots[4] = 2 and parameter 1.5: both
				// distances are 0.5, num2 = 1 / 1 = 1, array[0] = 0.5 and array[1] = 0.5.
				double num2 = array[j] / (array3[j + 1] + array2[i - j]);
				array[j] = num + array3[j + 1] * num2;
				num = array2[i - j] * num2;
			}
			array[i] = num;
		}
		return array;
	}
}
internal abstract class LabeledNode : IStyleInfo
{
	private XmlBindingContext context;

	private IStyleInfo source;

	private short code;

	public abstract string GetName();

	public abstract void SetName(string name);

	internal LabeledNode(XmlBindingContext context, IStyleInfo source, short code)
	{
		this.context = context;
		this.source = source;
		this.code = code;
	}

	public short GetCode()
	{
		return code;
	}

	internal XmlBindingContext GetOwner3()
	{
		return context;
	}

	IStreamLoader IStyleInfo.GetOwner()
	{
		return context;
	}

	/// <summary>
	/// Returns the source object handed to the constructor rather than building a new instance.
	/// </summary>
	public IStyleInfo Clone()
	{
		return source;
	}

	public override int GetHashCode()
	{
		string text = GetName();
		// A null name contributes 0, so nodes with no name hash by their code alone.
		return (((text != null) ? text.GetHashCode() : 0) * 397) ^ code.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		// Uses an as-cast instead of an exact type check, so instances of different subclasses can
		// compare equal when their code and name match.
		LabeledNode other = obj as LabeledNode;
		if (ReferenceEquals(other, null))
		{
			return false;
		}
		if (ReferenceEquals(this, other))
		{
			return true;
		}
		if (other.GetCode() != GetCode())
		{
			return false;
		}
		return IsSameAs(other);
	}

	protected bool IsSameAs(LabeledNode other)
	{
		if (!object.Equals(GetName(), other.GetName()))
		{
			return false;
		}
		return code == other.code;
	}

	/// <summary>
	/// object.Equals handles a null on either side before calling Equals, so two null operands
	/// compare equal.
	/// </summary>
	public static bool operator ==(LabeledNode left, LabeledNode right)
	{
		return object.Equals(left, right);
	}

	public static bool operator !=(LabeledNode left, LabeledNode right)
	{
		return !object.Equals(left, right);
	}
}
internal sealed class SettingsRecord : CompositeKey4
{
	private VersionKey settings = new VersionKey();

	internal SettingsRecord(CompositeKey4 source)
		: base(source)
	{
		// Copies the options from the source, while settings keeps its freshly created default
		// instance.
		SetOptions(source.GetOptions());
	}

	internal SettingsRecord(SettingsRecord source)
		: base(source)
	{
		SetSettings(source.GetSettings());
	}

	internal VersionKey GetSettings()
	{
		return settings;
	}

	internal void SetSettings(VersionKey value)
	{
		settings = value;
	}

	protected bool IsEqualTo(SettingsRecord other)
	{
		if (!base.IsEqualTo(other))
		{
			return false;
		}
		return object.Equals(settings, other.settings);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((SettingsRecord)obj);
	}

	public override int GetHashCode()
	{
		// A null settings value hashes as 0, which matches the null-tolerant object.Equals
		// comparison.
		int num = base.GetHashCode() * 397;
		int settingsHash = (settings != null) ? settings.GetHashCode() : 0;
		return num ^ settingsHash;
	}
}
internal sealed class Vector3Reader : RecordParserBase
{
	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		// Reads four singles in the order left, top, width, height. BinaryReader throws at end of
		// stream if the payload is shorter than 16 bytes.
		FloatRect3 rect = new FloatRect3();
		rect.SetLeft(reader.ReadSingle());
		rect.SetTop(reader.ReadSingle());
		rect.SetWidth(reader.ReadSingle());
		rect.SetHeight(reader.ReadSingle());
		return rect;
	}
}
internal sealed class PluginHost : RecordWriterBase3
{
	private readonly ShapeRenderer9 inner;

	public override ShapeRenderer9 GetInner()
	{
		return inner;
	}

	public PluginHost()
	{
		// The handler is created with a reference back to this host, and GetInner always returns
		// that same instance.
		inner = new DefaultComponentHandler(this);
	}
}
