using System;
using System.Runtime.Serialization;

/// <summary>
/// Sealed exception that keeps the four usual constructors, including the serialization one, so it
/// can be serialized and carry an inner exception.
/// </summary>
internal sealed class ExportException : ApplicationException {
	/// <summary>
	/// Initializes a new instance of the <see cref="ExportException"/> class.
	/// </summary>
	public ExportException(): base() {}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExportException"/> class.
	/// </summary>
	/// <param name="message">The error message that explains the reason for the exception.</param>
	public ExportException(string message) : base(message) {}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExportException"/> class.
	/// </summary>
	/// <param name="message">The error message that explains the reason for the exception.</param>
	/// <param name="exception">exception.</param>
	public ExportException(string message, Exception exception) : base(message, exception) {}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExportException"/> class with serialized data.
	/// </summary>
	/// <param name="info">The serialized object data.</param>
	/// <param name="context">The contextual information about the source or destination.</param>
	public ExportException(SerializationInfo info, StreamingContext context) : base(info, context) {}
}
