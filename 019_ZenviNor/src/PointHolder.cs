/// <summary>
/// Extends ValueBase3 with an integer point and folds that point into the text form, equality and
/// hash.
/// </summary>
internal sealed class PointHolder : ValueBase3
{
	private IntegerPoint owner;

	internal IntegerPoint GetOwner()
	{
		return owner;
	}

	internal void SetOwner(IntegerPoint value)
	{
		owner = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923737073), base.ToString(), GetOwner());
	}

	protected bool EqualsCore(PointHolder other)
	{
		// IsSameAs compares the inherited state, and object.Equals compares the points, so two
		// null points count as equal.
		return IsSameAs(other) && object.Equals(owner, other.owner);
	}

	public override bool Equals(object comparedObj)
	{
		if (comparedObj == null)
			return false;

		if (ReferenceEquals(this, comparedObj))
			return true;

		if (comparedObj.GetType() != (GetType()))
			return false;

		return EqualsCore((PointHolder)comparedObj);
	}

	public override int GetHashCode()
	{
		// A null point contributes 0, which keeps the hash defined in the same case where Equals
		// treats two null points as equal.
		return base.GetHashCode() * 397 ^ (owner != null ? owner.GetHashCode() : 0);
	}
}
