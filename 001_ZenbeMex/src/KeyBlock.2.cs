/*
 * Value type that holds a single double, set through its constructor.
 */
using System.Diagnostics;

internal struct KeyBlock {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double value;

	internal KeyBlock(double value) {
		this.value = value;
	}
}
