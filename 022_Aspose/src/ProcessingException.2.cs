/*
 * An exception type derived from CryptoException, with the usual empty, message and serialization
 * constructors.
 */
using System.Runtime.Serialization;
internal sealed class ProcessingException : CryptoException
{
	public ProcessingException()
	{
	}
	public ProcessingException(string message)
		: base(message)
	{
	}
	protected ProcessingException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
