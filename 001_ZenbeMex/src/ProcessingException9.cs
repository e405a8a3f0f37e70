/*
 * Exception type that provides the four usual ApplicationException constructors. The protected one
 * lets the [Serializable] type be rebuilt from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class ProcessingException9 : ApplicationException {
	public ProcessingException9(string message) : base(message) { }
	public ProcessingException9() { }
	public ProcessingException9(string message, Exception innerException) : base(message, innerException) { }
	protected ProcessingException9(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
