/// <summary>
/// Wraps one CmykColor3 target with value semantics. Two instances are equal when their targets are
/// equal under the static object.Equals, so two null targets also match. A null argument or another
/// type is never equal. The hash is the target's hash, or 0 for a null target. ToString formats the
/// target into a resource format string. GetTargetDepth returns the target's GetKind result and
/// needs a non-null target.
/// </summary>
internal sealed class ValueWrapper7 : BrushBase
{
	private CmykColor3 target;

	public CmykColor3 Target()
	{
		ValueWrapper7 self = this;
		CmykColor3 value = self.target;
		return value;
	}

	public void SetTarget(CmykColor3 value)
	{
		target = value;
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-923733221);
		ValueWrapper7 self = this;
		string text = string.Format(format, self.target);
		return text;
	}

	private bool EqualsCore(ValueWrapper7 other)
	{
		ValueWrapper7 self = this;
		CmykColor3 value = self.target;
		ValueWrapper7 that = other;
		bool equal = Equals(value, that.target);
		return equal;
	}

	public override bool Equals(object obj)
	{
		object candidate = obj;
		if (candidate == null)
		{
			return false;
		}
		ValueWrapper7 self = this;
		object other = obj;
		if ((object)self == other)
		{
			return true;
		}
		return obj is ValueWrapper7 && EqualsCore((ValueWrapper7)obj);
	}

	public override int GetHashCode()
	{
		ValueWrapper7 self = this;
		int hash;
		if (self.target != null)
		{
			ValueWrapper7 owner = this;
			hash = owner.target.GetHashCode();
		}
		else
		{
			hash = 0;
		}
		return hash;
	}

	internal override int GetTargetDepth()
	{
		ValueWrapper7 self = this;
		int depth = self.target.GetKind();
		return depth;
	}
}
