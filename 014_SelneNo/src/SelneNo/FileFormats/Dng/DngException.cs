using System;

namespace SelneNo.FileFormats.Dng
{
	/// <summary>
	/// Represents errors that occur during libraw library execution.
	/// </summary>
	public class DngException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DngException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		internal DngException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DngException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		internal DngException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
