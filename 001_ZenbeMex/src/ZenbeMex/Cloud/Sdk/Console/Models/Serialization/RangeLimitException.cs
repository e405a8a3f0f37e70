/*
 * Exception holding a message plus a start and end value; the public constructor passes them to
 * the base with a null string.
 */
using System.Runtime.Serialization;

namespace ZenbeMex.Cloud.Sdk.Console.Models.Serialization
{
	[System.SerializableAttribute()]
	internal sealed class RangeLimitException : xFN
	{
		public RangeLimitException(string message, long start, long end)
			: base(message, (string)null, new long?(start), new long?(end))
		{
		}

		private RangeLimitException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
