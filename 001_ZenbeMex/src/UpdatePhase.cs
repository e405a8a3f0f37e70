/// <summary>
/// Three phases numbered 0 to 2; MainLoop (0) is the default.
/// </summary>
internal enum UpdatePhase
{
	MainLoop,
	DeferredUpdateRef,
	DeferredUpdateLayout
}
