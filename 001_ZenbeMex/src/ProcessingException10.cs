/*
 * Exception type derived from CipherException that offers the standard constructors, passing each
 * argument straight to the base.
 */
using System;

[Serializable]
internal sealed class ProcessingException10 : CipherException
{
	public ProcessingException10()
	{
	}

	public ProcessingException10(string message)
		: base(message)
	{
	}

	public ProcessingException10(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	/// <summary>
	/// Lets the Serializable type be rebuilt from serialized data.
	/// </summary>
	protected ProcessingException10(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		: base(info, context)
	{
	}
}
