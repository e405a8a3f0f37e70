/// <summary>
/// Adds a RegionCombineMode value to an Identifiable and folds it into ToString, equality and
/// hashing. Equals requires the same runtime type, then IsEqualTo combines the inherited ctad check
/// with a target comparison. GetHashCode multiplies the base hash by 397 and XORs in the target.
/// </summary>
internal sealed class TargetHolder5 : Identifiable
{
	private RegionCombineMode target;
	internal RegionCombineMode GetTarget()
	{
		return target;
	}
	internal void SetTarget(RegionCombineMode value)
	{
		target = value;
	}
	public override string ToString()
	{
		return string.Format("{0};{1}", base.ToString(), GetTarget());
	}
	protected bool IsEqualTo(TargetHolder5 other)
	{
		if (!ctad(other))
		{
			return false;
		}
		return target == other.target;
	}
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((TargetHolder5)obj);
	}
	public override int GetHashCode()
	{
		return base.GetHashCode() * 397 ^ (int)(uint)target;
	}
}
