/// <summary>
/// Holds an EMF+ multiply-world-transform record with flag bit 13 and an affine transform. Equals
/// needs an exact runtime type match and then compares only the transform, ignoring the flag.
/// GetHashCode also uses only the transform, and a null transform hashes to 0.
/// </summary>
internal sealed class MultiplyWorldTransformRecord : AttributeBase2
{
	private AffineTransform3 _transform;

	internal MultiplyWorldTransformRecord()
	{
		SetTag(EmfPlusRecordType.EmfPlusMultiplyWorldTransform);
	}

	internal bool GetTransformFlag()
	{
		return HasFlag(13);
	}

	internal void SetTransformFlag(bool value)
	{
		SetFlag(13, value);
	}

	internal AffineTransform3 GetTransform()
	{
		return this._transform;
	}

	internal void SetTransform(AffineTransform3 value)
	{
		this._transform = value;
	}

	protected bool IsTransformEqual(MultiplyWorldTransformRecord other)
	{
		return object.Equals(this.GetTransform(), other.GetTransform());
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

		return this.IsTransformEqual((MultiplyWorldTransformRecord)obj);
	}

	public override int GetHashCode()
	{
		return this.GetTransform()?.GetHashCode() ?? 0;
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-922809492);
		string arg = base.ToString();
		object arg2 = this.GetTransformFlag();
		return string.Format(format, arg, arg2, this.GetTransform());
	}

	internal override int ComputeHashCode()
	{
		// This dereferences the transform, so it needs a transform to be set first.
		return this.GetTransform().GetKind();
	}
}
