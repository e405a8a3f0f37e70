/*
 * Names five int values: Step0 to Step2 are 0, 1 and 2, while Step3 and Step4 are the single bits
 * 2048 and 524288.
 */
using System.Diagnostics;

internal enum Step: int
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Step0 = 0,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Step1,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Step2,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Step3 = 2048,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Step4 = 524288
}
