/*
 * Sealed IntermediateFailureException subtype that cannot be subclassed further; its constructors
 * only forward the message and cause.
 */
using System;

sealed class TertiaryFailureException:IntermediateFailureException {
	public TertiaryFailureException() { }
	public TertiaryFailureException(string message) : base(message) { }
	public TertiaryFailureException(string message,Exception innerException) : base(message,innerException) { }
}
