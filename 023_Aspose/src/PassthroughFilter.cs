/*
 * Implements tn by handing back the same rows array it receives, unchanged.
 */
using System;

internal sealed class PassthroughFilter : tn {

	public PassthroughFilter() {
	}

	public Int16[][] Apply(Int16[][] rows) {
	return rows;
	}
}
