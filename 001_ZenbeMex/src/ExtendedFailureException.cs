/*
 * Sealed exception type whose constructors forward the message and inner cause unchanged to
 * BaseFailureException.
 */
using System;

sealed class ExtendedFailureException:BaseFailureException {
	public ExtendedFailureException() { }
	public ExtendedFailureException(string message) : base(message) { }
	public ExtendedFailureException(string message,Exception innerException) : base(message,innerException) { }
}
