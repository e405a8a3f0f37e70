/*
 * Keeps a set of plain geometry values behind virtual accessors, plus two lookup stores: scaled
 * entries per key and distances per pair of keys. Some accessors alias others, so angle reads
 * start, radius reads x and length reads sweep. The math-named methods each scale one of these
 * values by the divisor returned from GetFlags. StoreEntry feeds Project and ProjectPoint, and
 * StoreDistance feeds Distance, with the abstract GetKey turning keys into the integers the
 * distance store uses.
 */
using System.Collections;
using System.Runtime.CompilerServices;

internal abstract class ScaledPageLayout : IGeometryMath
{
	private bool isValid;

	private Vector42 origin;

	private uint flags;

	private double x;

	private double start;

	private AffineMatrix bounds;

	private double y;

	private double end;

	private readonly double lineGap;

	private readonly double averageWidth;

	private readonly double maxAdvance;

	private readonly double minAdvance;

	/// <summary>
	/// storedValues maps a key to its ScaledEntry; storedEntries groups Measurement3 records under
	/// the integer key of the source.
	/// </summary>
	internal Hashtable storedValues;

	internal NestedHashtable storedEntries;

	internal abstract int GetKey(EquatableKey key);

	internal ScaledPageLayout()
	{
		storedValues = new Hashtable();
		storedEntries = new NestedHashtable();
	}

	[SpecialName]
	public virtual double GetX()
	{
		return x;
	}

	[SpecialName]
	public virtual void SetX(double value)
	{
		x = value;
	}

	[SpecialName]
	public virtual double GetY()
	{
		return y;
	}

	[SpecialName]
	public virtual void SetY(double value)
	{
		y = value;
	}

	[SpecialName]
	public virtual double GetStart()
	{
		return start;
	}

	[SpecialName]
	public virtual void SetStart(double value)
	{
		start = value;
	}

	[SpecialName]
	public virtual double GetEnd()
	{
		return end;
	}

	[SpecialName]
	public virtual void SetEnd(double value)
	{
		end = value;
	}

	/// <summary>
	/// Angle shares storage with Start, so setting one changes the other.
	/// </summary>
	[SpecialName]
	public virtual double GetAngle()
	{
		return GetStart();
	}

	[SpecialName]
	public virtual void SetAngle(double value)
	{
		SetStart(value);
	}

	/// <summary>
	/// Radius shares storage with X, so setting one changes the other.
	/// </summary>
	[SpecialName]
	public virtual double GetRadius()
	{
		return GetX();
	}

	[SpecialName]
	public virtual void SetRadius(double value)
	{
		SetX(value);
	}

	/// <summary>
	/// Sweep is fixed at 0.0 here and Length returns it, so both stay 0.0 unless a subclass
	/// overrides them.
	/// </summary>
	[SpecialName]
	public virtual double GetSweep()
	{
		return 0.0;
	}

	[SpecialName]
	public virtual double GetLength()
	{
		return GetSweep();
	}

	public virtual double GetLineGap()
	{
		return lineGap;
	}

	public virtual double GetAverageWidth()
	{
		return averageWidth;
	}

	public virtual double GetMaxAdvance()
	{
		return maxAdvance;
	}

	public virtual double GetMinAdvance()
	{
		return minAdvance;
	}

	[SpecialName]
	public virtual bool IsClosed()
	{
		return false;
	}

	[SpecialName]
	public bool IsValid()
	{
		return isValid;
	}

	/// <summary>
	/// Writes the same flag that IsValid reads.
	/// </summary>
	public void SetEnabled(bool value)
	{
		isValid = value;
	}

	[SpecialName]
	public virtual Vector42 GetOrigin()
	{
		return origin;
	}

	public virtual void SetOrigin(Vector42 value)
	{
		origin = value;
	}

	[SpecialName]
	public virtual AffineMatrix GetBounds()
	{
		return bounds;
	}

	public virtual void SetLayout(AffineMatrix value)
	{
		bounds = value;
	}

	[SpecialName]
	public virtual uint GetFlags()
	{
		return flags;
	}

	[SpecialName]
	public virtual void SetFlags(uint value)
	{
		flags = value;
	}

	/// <summary>
	/// Looks up the group stored for the source, then the target's integer key inside it; a missing
	/// group or a missing target gives 0.0 rather than an error.
	/// </summary>
	public virtual double Distance(EquatableKey source, EquatableKey target)
	{
		Hashtable hashtable = storedEntries[GetKey(source)];
		if (hashtable != null)
		{
			int key = GetKey(target);
			if (hashtable.ContainsKey(key))
			{
				return ((Measurement3)hashtable[key]).Value;
			}
		}
		return 0.0;
	}

	/// <summary>
	/// Each method of this form returns its stored value divided by the flags and multiplied by the
	/// input, e.g. X = 10, flags = 4 and input 2 give 10 / 4 * 2 = 5.0; because the divisor is a
	/// double, flags of 0 give infinity or NaN instead of an exception.
	/// </summary>
	public virtual double Sin(double value)
	{
		return GetX() / (double)GetFlags() * value;
	}

	public virtual double Cos(double value)
	{
		return GetY() / (double)GetFlags() * value;
	}

	public virtual double Tan(double value)
	{
		return GetStart() / (double)GetFlags() * value;
	}

	public virtual double Asin(double value)
	{
		return GetEnd() / (double)GetFlags() * value;
	}

	public virtual double Acos(double value)
	{
		return GetSweep() / (double)GetFlags() * value;
	}

	public virtual double Atan(double value)
	{
		return GetRadius() / (double)GetFlags() * value;
	}

	public virtual double ScaleAngle(double value)
	{
		return GetAngle() / (double)GetFlags() * value;
	}

	public virtual double Cosh(double value)
	{
		return GetLength() / (double)GetFlags() * value;
	}

	public virtual double Tanh(double value)
	{
		return GetLineGap() / (double)GetFlags() * value;
	}

	public virtual double Log(double value)
	{
		return GetAverageWidth() / (double)GetFlags() * value;
	}

	public virtual double Abs(double value)
	{
		return GetMaxAdvance() / (double)GetFlags() * value;
	}

	public virtual double ScaleMinAdvance(double value)
	{
		return GetMinAdvance() / (double)GetFlags() * value;
	}

	internal virtual void StoreEntry(EquatableKey key, double scale, Vector42 target)
	{
		ScaledEntry scaledEntry = new ScaledEntry();
		scaledEntry.Scale = scale;
		scaledEntry.Target = target;
		// The indexer assignment replaces any earlier entry stored under the same key.
		storedValues[key] = scaledEntry;
	}

	/// <summary>
	/// settings is not read; the result is the stored scale, or 0.0 when the key is absent.
	/// </summary>
	public virtual double Project(EquatableKey key, TransformSettings settings)
	{
		if (storedValues.ContainsKey(key))
		{
			return ((ScaledEntry)storedValues[key]).Scale;
		}
		return 0.0;
	}

	public virtual Vector42 ProjectPoint(EquatableKey key, TransformSettings settings)
	{
		Vector42 point = null;
		if (storedValues.ContainsKey(key))
		{
			point = ((ScaledEntry)storedValues[key]).Target;
		}
		// Also falls back to the origin when a stored entry has a null target.
		if (point == null)
		{
			point = GetOrigin();
		}
		return point;
	}

	internal virtual void OnReset()
	{
	}

	/// <summary>
	/// Both keys go through GetKey, so distinct keys that map to the same integer share distance
	/// entries.
	/// </summary>
	internal virtual void StoreDistance(EquatableKey source, EquatableKey target, double distance)
	{
		Measurement3 measurement = new Measurement3();
		measurement.Count = GetKey(target);
		measurement.Value = distance;
		storedEntries.AddNested(GetKey(source), measurement);
	}
}
