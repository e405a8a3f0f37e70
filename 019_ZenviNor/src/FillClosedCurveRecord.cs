/// <summary>
/// Holds an EMF+ fill-closed-curve record, tagged in the constructor, with tension, segment count
/// and a point array. Three options are bits 14, 13 and 11 of the inherited flags. Equals matches
/// the exact runtime type, then compares key, tension, count and the points element by element.
/// GetHashCode mixes the same fields.
/// </summary>
internal sealed class FillClosedCurveRecord : KeyedEntity2
{
	private float _tension;

	private int _segmentCount;

	private RecordBase2[] _points;

	internal FillClosedCurveRecord()
	{
		SetTag(EmfPlusRecordType.EmfPlusFillClosedCurve);
	}

	/// <summary>
	/// Bit 14 holds the fill-closed option; the setter writes the same bit.
	/// </summary>
	internal bool IsFillClosed()
	{
		return HasFlag(14);
	}

	internal void SetFillClosed(bool value)
	{
		SetFlag(14, value);
	}

	public bool GetWorldTransformFlag()
	{
		return HasFlag(13);
	}

	public void SetWorldTransformFlag(bool value)
	{
		SetFlag(13, value);
	}

	public bool GetExtendedFlag()
	{
		return HasFlag(11);
	}

	public void SetExtendedFlag(bool value)
	{
		SetFlag(11, value);
	}

	public float GetTension()
	{
		return this._tension;
	}

	public void SetTension(float value)
	{
		this._tension = value;
	}

	public int GetSegmentCount()
	{
		return this._segmentCount;
	}

	public void SetSegmentCount(int value)
	{
		this._segmentCount = value;
	}

	public RecordBase2[] GetPoints()
	{
		return this._points;
	}

	public void SetPoints(RecordBase2[] value)
	{
		this._points = value;
	}

	public override string ToString()
	{
		var stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append('[');
		// Null points print as an empty "[]" group; otherwise each point is followed by a
		// separator string.
		if (this.GetPoints() != null)
		{
			foreach (RecordBase2 point in this.GetPoints())
			{
				stringBuilder.Append(point);
				stringBuilder.Append(ResourceStrings2.GetString(-923333588));
			}
		}

		stringBuilder.Append(']');
		return string.Format(ResourceStrings2.GetString(-923732042), base.ToString(), this._tension, this._segmentCount, stringBuilder);
	}

	protected bool IsEqualTo(FillClosedCurveRecord other)
	{
		if (this.IsSameKey(other) && this._tension.Equals(other._tension) && this._segmentCount == other._segmentCount)
		{
			return TextLayout2.ArraysEqual<RecordBase2>(this._points, other._points);
		}

		return false;
	}

	public override bool Equals(object obj)
	{
		if (object.ReferenceEquals(null, obj))
		{
			return false;
		}

		if (object.ReferenceEquals(this, obj))
		{
			return true;
		}

		if (obj.GetType() != this.GetType())
		{
			return false;
		}

		return this.IsEqualTo((FillClosedCurveRecord)obj);
	}

	public override int GetHashCode()
	{
		// Each field is folded in with a multiply by 397 and an XOR. Null points contribute 0,
		// which keeps the hash consistent with ArraysEqual on null arrays.
		int num = this.GetKey() * 397;
		int num3 = ((num ^ this._tension.GetHashCode()) * 397) ^ this._segmentCount;
		int num4 = num3 * 397;
		int num5;
		if (this._points != null)
		{
			num5 = ArrayHelper.GetArrayHashCode(this._points);
		}
		else
		{
			num5 = 0;
		}

		return num4 ^ num5;
	}

	internal override int ComputeHashCode()
	{
		// The result starts at 12 and adds each point's kind. Null points give 12, and two points
		// of kind 3 give 18.
		int num = 12;
		if (this.GetPoints() != null)
		{
			RecordBase2[] array = this.GetPoints();
			foreach (RecordBase2 obj in array)
			{
				num += obj.GetKind();
			}
		}

		return num;
	}
}
