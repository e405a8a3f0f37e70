/// <summary>
/// Base for a string transform gated by three flags. Each Apply method returns its input unchanged
/// when its flag is off, and otherwise calls the subclass Transform. Equality and hashing use the
/// runtime type plus all three flags, so two instances of one class with equal flags compare equal.
/// </summary>
internal abstract class StringFilterBase
{
	private bool caseFlag;
	private bool prefixFlag;
	private bool suffixFlag;
	protected abstract string Transform(string value);
	public bool GetCaseFlag()
	{
		return this.caseFlag;
	}
	public void SetCaseFlag(bool value)
	{
		this.caseFlag = value;
	}
	public bool GetPrefixFlag()
	{
		return this.prefixFlag;
	}
	public void SetPrefixFlag(bool value)
	{
		this.prefixFlag = value;
	}
	public bool GetSuffixFlag()
	{
		return this.suffixFlag;
	}
	public void SetSuffixFlag(bool value)
	{
		this.suffixFlag = value;
	}
	/// <summary>
	/// With checkSuffix false the transform always runs; only when it is true does the suffix flag
	/// decide.
	/// </summary>
	public virtual string ApplyWithFlag(string value, bool checkSuffix)
	{
		if (checkSuffix && !this.GetSuffixFlag())
		{
			return value;
		}
		return this.Transform(value);
	}
	public virtual string ApplyPrefix(string value)
	{
		if (!this.GetPrefixFlag())
		{
			return value;
		}
		return this.Transform(value);
	}
	public virtual string ApplyCase(string value)
	{
		if (!this.GetCaseFlag())
		{
			return value;
		}
		return this.Transform(value);
	}
	public override int GetHashCode()
	{
		// Folds the type and the three flags with a 397 multiplier, matching the fields
		// IsEquivalentTo compares.
		return ((this.GetType().GetHashCode() * 397 ^ this.GetCaseFlag().GetHashCode()) * 397 ^ this.GetPrefixFlag().GetHashCode()) * 397 ^ this.GetSuffixFlag().GetHashCode();
	}
	public override bool Equals(object obj)
	{
		return this.IsEquivalentTo(obj as StringFilterBase);
	}
	protected bool IsEquivalentTo(StringFilterBase other)
	{
		if (other == null)
		{
			return false;
		}
		return this.GetType() == other.GetType() && this.GetCaseFlag() == other.GetCaseFlag() && this.GetPrefixFlag() == other.GetPrefixFlag() && this.GetSuffixFlag() == other.GetSuffixFlag();
	}
}
