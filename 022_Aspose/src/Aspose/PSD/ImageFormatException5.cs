/*
 * Exception whose message can carry a preview of the input: the constructors that take a reader
 * append a newline and up to 100 characters obtained through ReadChars.
 */
using System;

namespace Aspose.PSD
{
	internal sealed class ImageFormatException5 : Exception
	{
		public ImageFormatException5(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Requests min(100, Remaining()) characters, so with 40 remaining, 40 are requested.
		/// </summary>
		public ImageFormatException5(string message, ByteStreamReader reader)
			: base(message + "\n" + new string(reader.ReadChars((int)Math.Min(100L, reader.Remaining()))))
		{
		}

		public ImageFormatException5(string message, ByteStreamReader reader, Exception innerException)
			: base(message + "\n" + new string(reader.ReadChars((int)Math.Min(100L, reader.Remaining()))), innerException)
		{
		}

		public ImageFormatException5(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
