/// <summary>
/// A stub IModeSource that returns Cursor.Invalid, ignores both setters and always reports
/// inactive.
/// </summary>
internal sealed class ModeController : IModeSource
{
	public ModeController()
	{
	}

	Cursor IModeSource.CqiFd()
	{
		return Cursor.Invalid;
	}

	public void SetMode(Cursor mode)
	{
	}

	public void SetModeValue(int value)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsActive()
	{
		return false;
	}
}
