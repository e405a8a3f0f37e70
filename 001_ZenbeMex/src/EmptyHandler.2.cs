/// <summary>
/// Subclass of dUD that passes (MUL)7, the owner and 0 to its base constructor and whose dUDiFu
/// does nothing.
/// </summary>
internal sealed class EmptyHandler : dUD
{
	public EmptyHandler(TUL owner)
		: base((MUL)7, owner, 0)
	{
	}

	internal override void dUDiFu()
	{
	}
}
