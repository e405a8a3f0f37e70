/*
 * Defines an internal exception type derived from CodecException2 whose four constructors,
 * including the serialization one, pass their arguments to the base unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace Aspose.Drawing
{
	internal class ExceptionBase : CodecException2
	{
		public ExceptionBase()
		{
		}

		public ExceptionBase(string message) : base(message)
		{
		}

		public ExceptionBase(string message, Exception innerException) : base(message, innerException)
		{
		}

		public ExceptionBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
