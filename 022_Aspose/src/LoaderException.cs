/*
 * Derives from RenderException2 and offers the four usual exception constructors, each passing its
 * arguments unchanged to the base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class LoaderException : RenderException2
{
	public LoaderException() : base() { }

	public LoaderException(String message) : base(message) { }

	public LoaderException(String message, Exception throwable) : base(message, throwable) { }

	public LoaderException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
