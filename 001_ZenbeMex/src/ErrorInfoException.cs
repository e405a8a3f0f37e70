/*
 * An exception carrying a location string and two integer positions, all kept through binary
 * serialization. The static factories format the message with osw.dfpx. They take the positions
 * from an mpv source only when it is non-null and its cagz() returns true; otherwise both
 * positions are zero. GetLine returns the start position, GetColumn the end position and
 * GetFileName the location string.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

[Serializable]
internal sealed class ErrorInfoException : xqk
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int startPosition;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int endPosition;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string report;

	public ErrorInfoException()
	{
	}

	public ErrorInfoException(string message)
		: base(message)
	{
	}

	public ErrorInfoException(string message, Exception exception)
		: base(message, exception)
	{
	}

	protected ErrorInfoException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
		report = info.GetString("_exceptionReport");
		startPosition = info.GetInt32("_startPosition");
		endPosition = info.GetInt32("_endPosition");
	}

	public ErrorInfoException(string message, string report, int startPosition, int endPosition, Exception exception)
		: base(message, exception)
	{
		this.report = report;
		this.startPosition = startPosition;
		this.endPosition = endPosition;
	}

	public int GetLine()
	{
		return startPosition;
	}

	public int GetColumn()
	{
		return endPosition;
	}

	public string GetFileName()
	{
		return report;
	}

	/// <summary>
	/// The three keys must match those read by the protected serialization constructor, or
	/// deserialization cannot find them.
	/// </summary>
	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue("_exceptionReport", GetFileName());
		info.AddValue("_startPosition", this.GetLine());
		info.AddValue("_endPosition", GetColumn());
	}

	internal static ErrorInfoException CreateAt(StateStore obj, string location)
	{
		return CreateAtWithCause(obj, location, null);
	}

	internal static ErrorInfoException CreateAtWithCause(StateStore obj, string location, Exception inner)
	{
		// obj as mpv yields null when obj is another kind of StateStore, and CreateWithLocation
		// then sets both positions to zero.
		return CreateWithLocation(obj as mpv, obj.aquy(), location, inner);
	}

	internal static ErrorInfoException CreateWithLocation(mpv obj, string location, string message, Exception inner)
	{
		message = osw.dfpx(obj, location, message);
		int num;
		int num2;
		if (obj != null && obj.cagz())
		{
			num = obj.caha();
			num2 = obj.cahb();
		}
		else
		{
			num = 0;
			num2 = 0;
		}
		return new ErrorInfoException(message, location, num, num2, inner);
	}
}
