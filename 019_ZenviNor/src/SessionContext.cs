internal sealed partial class SessionContext : ArrayHolderBase
{
	/// <summary>
	/// The three fields change only through their setters and are returned exactly as stored, with
	/// no null checks and nothing stopping one ChildPair from being both primary and secondary.
	/// </summary>
	private ChildPair primary;

	private ChildPair secondary;

	private SessionContext.CallbackHandler callback;

	public SessionContext.CallbackHandler Callback()
    {
        SessionContext.CallbackHandler result = this.callback;
        return result;
    }

	public void SetCallback(SessionContext.CallbackHandler value)
    {
        this.callback = value;
    }

	public ChildPair Primary()
    {
        ChildPair result = this.primary;
        return result;
    }

	public void SetPrimary(ChildPair value)
    {
        this.primary = value;
    }

	public ChildPair Secondary()
    {
        ChildPair result = this.secondary;
        return result;
    }

	public void SetSecondary(ChildPair value)
    {
        this.secondary = value;
    }
}
