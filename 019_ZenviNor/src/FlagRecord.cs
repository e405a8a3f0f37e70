/// <summary>
/// Exposes the base enabled flag as IsFlagged and reports a fixed size constant.
/// </summary>
[StringValue]
internal sealed class FlagRecord : BooleanRecord2
{
	public bool GetIsFlagged()
	{
		return GetEnabled();
	}

	public void SetIsFlagged(bool value)
	{
		SetEnabled(value);
	}

	public override int GetSize()
	{
		return 1802398575;
	}
}
