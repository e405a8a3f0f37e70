/// <summary>
/// Decides, from three settable switches, whether a subclass's TransformCore is applied to a
/// string. ApplyIfEnabled is gated by the transform switch and ApplyPrefix by the prefix switch.
/// ApplyTransform is gated by the suffix switch, but only when its conditional argument is true.
/// Equals and GetHashCode both use the runtime type plus all three switches, so two instances of
/// the same subclass with equal switches compare equal and hash alike.
/// </summary>
internal abstract class FlagStringBase
{
	private bool transformEnabled;

	private bool prefixEnabled;

	private bool suffixEnabled;

	public bool GetTransformEnabled()
	{
		return transformEnabled;
	}

	public void SetTransformEnabled(bool value)
	{
		transformEnabled = value;
	}

	public bool GetPrefixEnabled()
	{
		return prefixEnabled;
	}

	public void SetPrefixEnabled(bool value)
	{
		prefixEnabled = value;
	}

	public bool GetSuffixEnabled()
	{
		return suffixEnabled;
	}

	public void SetSuffixEnabled(bool value)
	{
		suffixEnabled = value;
	}

	public virtual string ApplyTransform(string text, bool conditional)
	{
		// With conditional false, TransformCore runs whatever the switches hold.
		if (conditional && !GetSuffixEnabled())
		{
			return text;
		}
		return TransformCore(text);
	}

	public virtual string ApplyPrefix(string text)
	{
		if (!GetPrefixEnabled())
		{
			return text;
		}
		return TransformCore(text);
	}

	public virtual string ApplyIfEnabled(string text)
	{
		if (!GetTransformEnabled())
		{
			return text;
		}
		return TransformCore(text);
	}

	public override int GetHashCode()
	{
		bool flag = default(bool);
		// Chains multiply-by-397 and xor over the type, transform, prefix and suffix values; the
		// setters change this hash, so an instance used as a dictionary key must keep its switches
		// unchanged.
		int hash = GetType().GetHashCode() * 397;
		flag = GetTransformEnabled();
		int hash2 = (hash ^ flag.GetHashCode()) * 397;
		flag = GetPrefixEnabled();
		int hash3 = (hash2 ^ flag.GetHashCode()) * 397;
		flag = GetSuffixEnabled();
		return hash3 ^ flag.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return IsEqualTo(obj as FlagStringBase);
	}

	protected bool IsEqualTo(FlagStringBase other)
	{
		if (other == null)
		{
			return false;
		}
		if (GetType() == other.GetType() && GetTransformEnabled() == other.GetTransformEnabled() && GetPrefixEnabled() == other.GetPrefixEnabled())
		{
			return GetSuffixEnabled() == other.GetSuffixEnabled();
		}
		return false;
	}

	protected abstract string TransformCore(string text);
}
