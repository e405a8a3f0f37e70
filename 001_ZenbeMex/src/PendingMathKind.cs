/// <summary>
/// Undefined is -1, so SubscriptSuperscript is 0 and UnderOver is 1; the default value is
/// SubscriptSuperscript, not Undefined.
/// </summary>
internal enum PendingMathKind
{
	Undefined = -1,
	SubscriptSuperscript,
	UnderOver
}
