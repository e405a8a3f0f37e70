/// <summary>
/// Holds three integers and two flags, with public getters, a public setter for the first value and
/// protected setters for the rest. ReadValue builds a CompactShortCodec over bmul at GetOffset()
/// and stores the decoded short as the first value. It then copies the codec's bmuo() result into
/// bmum and returns the value.
/// </summary>
internal class ObjectState : CadObjectBase2
{
	private int firstValue;

	private int secondValue;

	private bool flagged;

	private int thirdValue;

	private bool enabled;

	public int GetFirstValue()
	{
		return firstValue;
	}

	public void SetFirstValue(int value)
	{
		firstValue = value;
	}

	public int GetSecondValue()
	{
		return secondValue;
	}

	protected void SetSecondValue(int value)
	{
		secondValue = value;
	}

	public bool IsFlagged()
	{
		return flagged;
	}

	protected void SetFlagged(bool value)
	{
		flagged = value;
	}

	public int GetThirdValue()
	{
		return thirdValue;
	}

	protected void SetThirdValue(int value)
	{
		thirdValue = value;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	protected void SetEnabled(bool value)
	{
		enabled = value;
	}

	public virtual int ReadValue()
	{
		CompactShortCodec codec = new CompactShortCodec(bmul, GetOffset());
		SetFirstValue(codec.ReadCompactShort());
		bmum = codec.bmuo();
		return GetFirstValue();
	}
}
