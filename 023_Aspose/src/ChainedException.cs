using System;

/// <summary>
/// Exception type derived from DataException3 whose constructors only forward a message, and
/// optionally an inner exception, to the base.
/// </summary>
internal sealed class ChainedException : DataException3
{
	public ChainedException(string message)
		: base(message)
	{
	}

	public ChainedException(string message, Exception innerException)
		: base(message, innerException)
	{
	}
}
