/// <summary>
/// Marks itself as a fill-region record on construction and stores its value in the flags byte,
/// read through Value and written through SetValue. Two keys are equal only when their runtime
/// types match exactly and GetKey returns the same number. GetHashCode is that same key, which
/// keeps equal keys hashing alike. KeySize reports 4.
/// </summary>
internal sealed class FillRegionKey : KeyedEntity2
{
	internal FillRegionKey()
	{
		SetRecordType(EmfPlusRecordType.EmfPlusFillRegion);
	}

	internal byte Value()
	{
		byte result = GetFlagsByte();
		return result;
	}

	internal void SetValue(byte value)
	{
		SetFlagsByte(value);
	}

	protected bool EqualsKey(FillRegionKey obj)
	{
		return GetKey() == obj.GetKey();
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
			FillRegionKey self = this;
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
					bool flag2 = EqualsKey((FillRegionKey)obj);
					flag = flag2;
				}
				result = flag;
			}
		}
		return result;
	}

	public override int GetHashCode()
	{
		int result = GetKey();
		return result;
	}

	internal override int KeySize()
	{
		return 4;
	}
}
