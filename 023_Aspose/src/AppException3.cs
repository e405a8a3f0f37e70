/*
 * Exception type derived from ParseException that only forwards the usual four constructor forms
 * to its base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class AppException3 : ParseException {

	public AppException3() : base() {
	}

	public AppException3(string message) : base(message) {
	}

	public AppException3(string message, Exception e) : base(message, e) {
	}

	public AppException3(SerializationInfo info, StreamingContext context) : base(info, context) {
	}
}
