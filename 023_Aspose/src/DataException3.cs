/*
 * Exception that carries a message and an optional inner exception.
 */
using System;

[Marker]
internal class DataException3 : Exception
{
	public DataException3(string s)
		: base(s)
	{
	}

	public DataException3(string s, Exception ex)
		: base(s, ex)
	{
	}
}
