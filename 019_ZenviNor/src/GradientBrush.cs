/// <summary>
/// Holds a gradient's transform, a flags word and an array of integer stops. The getters return the
/// stored references, so the stops array a caller receives is the brush's own array. Equality
/// requires the same runtime type, a passing IsSameAs check, transforms equal by object.Equals,
/// which treats two nulls as equal, identical flags, and stop arrays equal under ArraysEqual. The
/// hash mixes the base hash, the transform hash (0 when null), the flags and only the length of the
/// stops array, multiplying by 397 between steps. Brushes whose stops differ only in value
/// therefore share a hash but still compare unequal.
/// </summary>
internal sealed class GradientBrush : StyleBase2
{
	private GridBox transform;

	private uint flags;

	private IntegerPoint[] stops;

	internal GridBox GetTransform()
	{
		GradientBrush self = this;
		GridBox result = self.transform;
		return result;
	}

	internal void SetTransform(GridBox penData)
	{
		transform = penData;
	}

	internal uint GetFlags()
	{
		GradientBrush _ = this;
		uint result = _.flags;
		return result;
	}

	internal void SetFlags(uint penOptionFlags)
	{
		flags = penOptionFlags;
	}

	internal IntegerPoint[] GetStops()
	{
		GradientBrush _ = this;
		IntegerPoint[] result = _.stops;
		return result;
	}

	internal void SetStops(IntegerPoint[] styles)
	{
		stops = styles;
	}

	protected bool ContentEquals(GradientBrush obj)
	{
		bool result;
		if (IsSameAs(obj))
		{
			GradientBrush self = this;
			if (object.Equals(self.transform, obj.transform))
			{
				bool flag = flags == obj.flags;
				if (flag)
				{
					bool flag2 = TextLayout2.ArraysEqual<IntegerPoint>(stops, obj.stops);
					result = flag2;
				}
				else
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	public override bool Equals(object obj)
	{
		object obj2 = obj;
		bool result;
		if (obj2 == null)
		{
			result = false;
		}
		else
		{
			GradientBrush self = this;
			object obj3 = obj;
			if ((object)self == obj3)
			{
				bool flag = true;
				result = flag;
			}
			else
			{
				bool flag;
				if (obj.GetType() != base.GetType())
				{
					bool flag2 = false;
					flag = flag2;
				}
				else
				{
					bool flag2 = ContentEquals((GradientBrush)obj);
					flag = flag2;
				}
				result = flag;
			}
		}
		return result;
	}

	public override int GetHashCode()
	{
		int num = base.GetHashCode() * 397;
		GradientBrush self = this;
		int result;
		if (self.transform != null)
		{
			GradientBrush self2 = this;
			result = self2.transform.GetHashCode();
		}
		else
		{
			result = 0;
		}
		return ((num ^ result) * 397 ^ (int)flags) * 397 ^ ((stops != null) ? stops.Length : 0);
	}
}
