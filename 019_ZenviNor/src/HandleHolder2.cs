/// <summary>
/// Wraps a TextLayoutFlags value. Equality requires an exact runtime type match, the inherited ctad
/// check and an equal handle; the hash combines the base hash ×397 with the handle's integer value.
/// </summary>
internal sealed class HandleHolder2 : ValueBase3
{
	private TextLayoutFlags _handle;

	internal TextLayoutFlags GetHandle()
	{
		return this._handle;
	}

	internal void SetHandle(TextLayoutFlags value)
	{
		this._handle = value;
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-923736592);
		string arg = base.ToString();
		object arg2 = this.GetHandle();
		return string.Format(format, arg, arg2);
	}

	protected bool IsHandleEqual(HandleHolder2 other)
	{
		if (!ctad(other))
		{
			return false;
		}

		return this._handle == other._handle;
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

		return this.IsHandleEqual((HandleHolder2)obj);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() * 397 ^ (int)this._handle;
	}
}
