/*
 * Plain exception type with the four standard constructors; the protected one rebuilds the
 * exception from serialized data.
 */
using System.Runtime.Serialization;

internal class EngineException : System.Exception
{
	public EngineException()
	{
	}

	public EngineException(string message)
		: base(message)
	{
	}

	public EngineException(string message, System.Exception innerException)
		: base(message, innerException)
	{
	}

	protected EngineException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
