/// <summary>
/// Holds two independent boolean flags; each is read by a parameterless method and set by an
/// overload that takes the new value.
/// </summary>
internal sealed class FlagPair2
{
	private bool active;

	private bool locked;

	internal bool Active()
	{
		return this.active;
	}

	internal void Active(bool value)
	{
		this.active = value;
	}

	internal bool Locked()
	{
		return this.locked;
	}

	internal void Locked(bool value)
	{
		this.locked = value;
	}
}
