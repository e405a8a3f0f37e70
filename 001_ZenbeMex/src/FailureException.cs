using System;

/// <summary>
/// Sealed and derived straight from Exception, so only a general Exception handler catches it
/// besides its own. Each constructor passes its arguments unchanged to Exception.
/// </summary>
sealed class FailureException:Exception {
	/// <summary>
	/// Initializes a new instance of the <see cref="FailureException"/> class.
	/// </summary>
	public FailureException() { }
	
	/// <summary>
	/// Initializes a new instance of the <see cref="FailureException"/> class with a specified error message.
	/// </summary>
	/// <param name="message">A message describing the exception.</param>
	public FailureException(string message) : base(message) { }
	
	/// <summary>
	/// Initializes a new instance of the <see cref="FailureException"/> class with a specified 
	/// error message and a reference to the inner exception that is the cause of this exception.
	/// </summary>
	/// <param name="message">A message describing the exception.</param>
	/// <param name="innerException">The inner exception</param>
	public FailureException(string message,Exception innerException) : base(message,innerException) { }
}
