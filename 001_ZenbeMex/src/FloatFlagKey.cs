/// <summary>
/// Immutable key that pairs a float ratio with an enabled flag and compares by value; the defaults
/// are ratio 0 and disabled. Equality is true at once for the same reference, false when either
/// side is null, and otherwise compares both members; the hash XORs the hashes of both members.
/// </summary>
internal sealed class FloatFlagKey
{
	private readonly float ratio;
	private readonly bool isEnabled;

	public FloatFlagKey()
		: this(0f)
	{
	}

	public FloatFlagKey(float ratio)
		: this(ratio, false)
	{
	}

	public FloatFlagKey(float ratio, bool isEnabled)
	{
		this.ratio = ratio;
		this.isEnabled = isEnabled;
	}

	public override bool Equals(object obj)
	{
		return AreEqual(this, obj as FloatFlagKey);
	}

	public static bool AreEqual(FloatFlagKey left, FloatFlagKey right)
	{
		if ((object)left == (object)right)
		{
			return true;
		}
		if (left == null)
		{
			return false;
		}
		if (right == null)
		{
			return false;
		}
		return left.GetRatio() == right.GetRatio() && left.GetIsEnabled() == right.GetIsEnabled();
	}

	public override int GetHashCode()
	{
		return this.GetRatio().GetHashCode() ^ GetIsEnabled().GetHashCode();
	}

	public float GetRatio()
	{
		return ratio;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}
}
