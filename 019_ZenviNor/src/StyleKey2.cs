/// <summary>
/// Extends a targeted record with a kind, version and label. The constructor copies the source's
/// YcbKind and IlqTarget and leaves the three new fields at their defaults. Keys are equal only
/// when runtime types match, IsEqualTo holds and all three fields match. The hash folds the same
/// fields into the base hash with multiplier 397, and a null counts as zero.
/// </summary>
internal sealed class StyleKey2 : RecordWithTarget
{
	private GridBox kind;

	private uint version;

	private string label;

	internal StyleKey2(RecordWithTarget other)
		: base(other)
	{
		SetYcbKind(other.GetYcbKind());
		SetIlqTarget(other.GetIlqTarget());
	}

	internal GridBox GetKind()
	{
		return kind;
	}

	internal void SetKind(GridBox value)
	{
		kind = value;
	}

	internal uint GetVersion()
	{
		return version;
	}

	internal void SetVersion(uint value)
	{
		version = value;
	}

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	protected bool IsSameAs(StyleKey2 other)
	{
		if (IsEqualTo(other) && object.Equals(kind, other.kind) && version == other.version)
		{
			return string.Equals(label, other.label);
		}
		return false;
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
		return IsSameAs((StyleKey2)obj);
	}

	public override int GetHashCode()
	{
		return ((base.GetHashCode() * 397 ^ ((kind != null) ? kind.GetHashCode() : 0)) * 397 ^ (int)version) * 397 ^ ((label != null) ? label.GetHashCode() : 0);
	}
}
