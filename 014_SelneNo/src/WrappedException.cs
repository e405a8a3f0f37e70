/*
 * Exception with an empty message that just carries an inner exception.
 */
using System;

internal sealed class WrappedException : Exception
{
	#region Public Constructors

	public WrappedException(Exception innerException)
		: base(string.Empty, innerException)
	{
	}

	#endregion
}
