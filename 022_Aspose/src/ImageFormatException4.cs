using System;
using System.Runtime.Serialization;

/// <summary>
/// The exception that is thrown while processing an image.
/// </summary>
internal sealed class ImageFormatException4 : ExceptionBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="ImageFormatException4"/> class with a specified message
	/// that describes the current exception.
	/// </summary>
	/// <param name="message">Message that describes the current exception.</param>
	public ImageFormatException4(string message)
		: base(message)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ImageFormatException4"/> class with a specified message
	/// and inner exception that describes the current exception.
	/// </summary>
	/// <param name="message">Message that describes the current exception.</param>
	/// <param name="innerException">The inner exception.</param>
	public ImageFormatException4(string message, System.Exception innerException)
		: base(message, innerException)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ImageFormatException4"/> class.
	/// </summary>
	public ImageFormatException4()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ImageFormatException4"/> class.
	/// </summary>
	/// <param name="info">The serialization information.</param>
	/// <param name="context">The stream context.</param>
	public ImageFormatException4(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
