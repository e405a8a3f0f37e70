/*
 * Exception type that adds only a parameterless constructor and one taking a message.
 */
using System;

internal sealed class RecordParseException : Exception {
	public RecordParseException() { }

	public RecordParseException(string message) : base(message) { }
}
