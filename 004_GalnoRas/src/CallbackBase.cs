/// <summary>
/// Takes CallbackAction delegates through Attach and offers Raise, which has no arguments and no
/// result.
/// </summary>
internal interface CallbackBase
{
	void Raise();

	void Attach(CallbackAction value);
}
