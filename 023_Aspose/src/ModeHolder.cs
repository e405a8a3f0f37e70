/// <summary>
/// Fixed mode object: Active is false, EqiFd returns nU.forValue, and the setters ignore their
/// input.
/// </summary>
internal sealed class ModeHolder : ModeBase
{
	public bool Active()
	{
		return false;
	}

	nU ModeBase.EqiFd()
	{
		return nU.forValue;
	}

	public void SetMode(nU mode)
	{
	}

	public void SetModeCode(int code)
	{
	}
}
