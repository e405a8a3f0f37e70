using System;

/// <summary>
/// Not sealed, so other failures can derive from it and be caught as ProcessingException. The
/// constructors add no state; message and inner exception go straight to Exception.
/// </summary>
class ProcessingException:Exception {
	/// <summary>
	/// Initializes a new instance of the <see cref="ProcessingException"/> class.
	/// </summary>
	public ProcessingException() { }
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ProcessingException"/> class with a specified error message.
	/// </summary>
	/// <param name="message">The error message that explains the reason for the exception.</param>
	public ProcessingException(string message) : base(message) { }
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ProcessingException"/> class with a specified
	/// error message and a reference to the inner exception that is the cause of this exception.
	/// </summary>
	/// <param name="message">The error message that explains the reason for the exception.</param>
	/// <param name="innerException">The inner exception</param>
	public ProcessingException(string message,System.Exception innerException) : base(message,innerException) { }
}
