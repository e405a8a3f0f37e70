/*
 * Exception that carries an integer number beside its message and keeps it through serialization
 * by writing and reading it under one key.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

[Serializable]
internal sealed class NumberedException : wFt
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly int number;

	/// <summary>
	/// An exception built from a message alone gets -1 as its number.
	/// </summary>
	public NumberedException(string message)
		: this(message, -1)
	{
	}

	public NumberedException(string message, int number)
		: base(message)
	{
		this.number = number;
	}

	protected NumberedException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
		// This key must match the one in GetObjectData, or the stored number cannot be found on
		// deserialization.
		this.number = info.GetInt32(YFP.O(-744888315));
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue(YFP.O(-744888315), this.number);
	}

	public int GetNumber()
	{
		return this.number;
	}
}
