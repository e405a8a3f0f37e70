using System;
using System.Runtime.Serialization;

/// <summary>
/// Carries ObsoleteNotice with the note that java zip is used instead. Unlike the sealed failure
/// types it can be subclassed. The protected serialization constructor hands SerializationInfo and
/// StreamingContext straight to Exception, so the instance, and any subclass that chains to it, can
/// be rebuilt from serialized data.
/// </summary>
[ObsoleteNotice("Using java zip instead.")]
class ZipUnavailableException:Exception {
	/// <summary>
	/// Initializes a new instance of the <see cref="ZipUnavailableException"/> class.
	/// </summary>
	public ZipUnavailableException() { }
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ZipUnavailableException"/> class with a specified error message.
	/// </summary>
	/// <param name="message">The message to assign.</param>
	public ZipUnavailableException(string message) : base(message) { }
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ZipUnavailableException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
	/// </summary>
	/// <param name="message">The message to assign.</param>
	/// <param name="innerException">an inner exception</param>
	public ZipUnavailableException(string message,Exception innerException) : base(message,innerException) { }
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ZipUnavailableException"/> class.
	/// </summary>
	/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
	/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
	protected ZipUnavailableException(SerializationInfo info,StreamingContext context) : base(info,context) { }
}
