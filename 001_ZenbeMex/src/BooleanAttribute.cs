/// <summary>
/// Certificate option of kind 25 whose content bytes encode a single boolean through BoolCodec,
/// read back by GetValue.
/// </summary>
internal sealed class BooleanAttribute : Certificate
{
	public BooleanAttribute(bool hasSignerInfo, bool isPhCheck, byte[] content)
		: base((OptionKind)25, hasSignerInfo, isPhCheck, content)
	{
	}

	/// <summary>
	/// Here the second flag becomes the encoded content, and the base flag is fixed at false.
	/// </summary>
	public BooleanAttribute(bool hasSignerInfo, bool isPhCheck)
		: base((OptionKind)25, hasSignerInfo, false, BoolCodec.efis(isPhCheck))
	{
	}

	public bool GetValue()
	{
		return BoolCodec.efis(afkk);
	}
}
