/// <summary>
/// The move-to record that sets the current position.
/// </summary>
internal sealed class EmfMoveToRecord : FileCacheKey
{
	private IntegerPoint target;

	/// <summary>
	/// Tags the record with its type and revision before storing the point, which is kept as given,
	/// including null.
	/// </summary>
	internal EmfMoveToRecord(EmfDocument document, IntegerPoint point) : base(document)
	{
		SetBounds(EmfRecordType.EmfMoveToEx);
		SetRevision(16);
		target = point;
	}

	internal IntegerPoint GetTarget()
	{
		return target;
	}

	internal void SetTarget(IntegerPoint value)
	{
		target = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923737225), base.ToString(), GetTarget());
	}

	/// <summary>
	/// Matches only when the base state agrees and the targets are equal by static object.Equals,
	/// so two null targets count as equal.
	/// </summary>
	protected bool IsEqualTo(EmfMoveToRecord other)
	{
		return IsSameAs(other) && Equals(target, other.target);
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

		return IsEqualTo((EmfMoveToRecord)obj);
	}

	/// <summary>
	/// A null target adds zero to the hash.
	/// </summary>
	public override int GetHashCode()
	{
		return base.GetHashCode() * 397 ^ (target != null ? target.GetHashCode() : 0);
	}
}
