using System;

/// <summary>
/// Adds no data of its own; every constructor, including the one used when rebuilding from
/// SerializationInfo, passes its arguments straight to LoaderException.
/// </summary>
internal sealed class ImageCodecException : LoaderException
{
	#region --- Constructors ---

	/// <summary>
	/// The default .ctor
	/// </summary>
	public ImageCodecException()
	{
	}

	/// <summary>
	/// Basic ctor that assigns the error message.
	/// </summary>
	/// <param name="message">Error message.</param>
	public ImageCodecException(string message) : base(message)
	{
	}

	/// <summary>
	/// Basic ctor that assigns the error message and the inner exception.
	/// </summary>
	/// <param name="message">Error message.</param>
	/// <param name="inner">The inner exception.</param>
	public ImageCodecException(string message, Exception inner) : base(message, inner)
	{
	}

	/// <summary>
	/// A private ctor for the object handled by serializer.
	/// </summary>
	/// <param name="info">The info.</param>
	/// <param name="context">The context.</param>
	protected ImageCodecException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
	#endregion
}
