/// <summary>
/// Wraps a Record2 through WrapperBase and adds a mutable RecordBody detail that takes part in
/// equality, hashing and the formatted string.
/// </summary>
internal sealed class DetailedRecord : WrapperBase
{
	private RecordBody detail;

	internal DetailedRecord(Record2 record)
		: base(record)
	{
	}

	internal RecordBody GetDetail()
	{
		return detail;
	}

	internal void SetDetail(RecordBody value)
	{
		detail = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceCache.Lookup(596779126), base.ToString(), GetDetail());
	}

	protected bool IsEqualTo(DetailedRecord other)
	{
		// The base check through d must pass first; the static object.Equals then treats two null
		// details as equal.
		if (base.d(other))
		{
			return object.Equals(detail, other.detail);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((DetailedRecord)obj);
	}

	public override int GetHashCode()
	{
		// A null detail contributes 0, which is consistent with Equals.
		return base.GetHashCode() * 397 ^ ((detail != null) ? detail.GetHashCode() : 0);
	}
}
