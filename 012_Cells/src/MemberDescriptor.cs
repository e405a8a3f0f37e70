/// <summary>
/// Holds a member's modifier byte, declaring type, label, input and output arrays and result. The
/// setters store the passed references as given, and the two flag queries test bits 0 and 1 of the
/// modifier byte. KindCode reports 0.
/// </summary>
internal sealed class MemberDescriptor : SettingsBase
{
	private byte modifierBits;

	private ParseState4 declaringType;

	private string label;

	private ParseState4[] inputs;

	private ParseState4[] outputs;

	private ParseState4 result;

	public byte GetModifierBits()
	{
		return this.modifierBits;
	}

	public void SetModifierBits(byte value)
	{
		this.modifierBits = value;
	}

	public bool IsFirstFlagSet()
	{
		return (this.GetModifierBits() & 1) != 0;
	}

	public bool IsSecondFlagSet()
	{
		return (this.GetModifierBits() & 2) != 0;
	}

	public ParseState4 GetDeclaringType()
	{
		return this.declaringType;
	}

	public void SetDeclaringType(ParseState4 value)
	{
		this.declaringType = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		this.label = value;
	}

	public ParseState4[] GetInputs()
	{
		return this.inputs;
	}

	public void SetInputs(ParseState4[] value)
	{
		this.inputs = value;
	}

	public ParseState4[] GetOutputs()
	{
		return this.outputs;
	}

	public void SetOutputs(ParseState4[] value)
	{
		this.outputs = value;
	}

	public ParseState4 GetResult()
	{
		return this.result;
	}

	public void SetResult(ParseState4 value)
	{
		this.result = value;
	}

	public override byte KindCode()
	{
		return 0;
	}
}
