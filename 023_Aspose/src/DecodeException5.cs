/*
 * Decoding error that adds nothing to ParseException6. Its four constructors, including the
 * serialization one, pass their arguments straight to the base.
 */
using System;

/// <summary>
/// Represents a decoding error.
/// </summary>
internal sealed class DecodeException5 : ParseException6 {
	public DecodeException5() { }

	public DecodeException5(string message) : base(message) { }

	public DecodeException5(string message, Exception innerException) : base(message, innerException) { }

	public DecodeException5(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		: base(info, context) { }
}
