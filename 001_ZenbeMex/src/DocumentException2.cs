/*
 * Serializable exception derived from ComputeException; each constructor forwards its arguments
 * unchanged to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal class DocumentException2 : ComputeException
{
	public DocumentException2()
	{
	}

	public DocumentException2(string message) : base(message)
	{
	}

	public DocumentException2(string message, Exception innerException) : base(message, innerException)
	{
	}

	/// <summary>
	/// Deserialization constructor, needed for a [Serializable] exception type.
	/// </summary>
	protected DocumentException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
