/*
 * Sealed MidFailureException subtype that adds no members; each constructor hands its arguments
 * straight to the base.
 */
using System;

sealed class SecondaryFailureException:MidFailureException {
	public SecondaryFailureException() { }
	public SecondaryFailureException(string message) : base(message) { }
	public SecondaryFailureException(string message,Exception innerException) : base(message,innerException) { }
}
