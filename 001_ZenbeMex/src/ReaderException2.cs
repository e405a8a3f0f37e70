using System;

/// <summary>
/// Exception raised while reading.
/// </summary>
internal class ReaderException2 : Exception
{
	public ReaderException2(string message)
		: base(message)
	{
	}

	/// <summary>
	/// Leaves the message at the base Exception default.
	/// </summary>
	public ReaderException2()
	{
	}
}
