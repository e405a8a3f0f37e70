/*
 * Exception carrying a message and, optionally, an inner exception, both passed straight to the
 * base class.
 */
using System;

[Marker]
internal sealed class DecodingException : BaseDetailException
{
	public DecodingException(string message) : base(message)
	{
	}

   public DecodingException(string message, Exception innerException) : base(message, innerException)
   {
   }
}
