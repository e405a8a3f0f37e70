/// <summary>
/// Holds one settable boolean, Enabled, which is false until assigned.
/// </summary>
internal sealed class FlagHolder
{
	#region Constructors

	public FlagHolder()
	{
	}

	#endregion

	#region Properties

	public bool Enabled
	{
		get;
		set;
	}

	#endregion
}
