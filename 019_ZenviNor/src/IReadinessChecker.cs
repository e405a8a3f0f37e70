/// <summary>
/// Reports readiness and attempts a read from a ParseState3, taking a HandlerChain by reference
/// that the call may reassign.
/// </summary>
internal interface IReadinessChecker
{
	bool IsReady();

	bool TryRead(ParseState3 p0, ref HandlerChain p1);
}
