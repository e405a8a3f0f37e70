/*
 * Exception that carries the path, line and position where a failure occurred. The factory methods
 * fold the location into the message through PathSegment2.AppendLocation and take the numbers from
 * an IXmlPosition when one is given. The serialization constructor and GetObjectData round-trip
 * the three fields under the keys Path, LineNumber and LinePosition, so those names must match on
 * both sides.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

[Serializable]
internal sealed class SourceLocationException : InvalidStateException
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int lineNumber;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int linePosition;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string path;

	[LabelAttribute2("Not used in java")]
	protected SourceLocationException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
		this.path = info.GetString("Path");
		this.lineNumber = info.GetInt32("LineNumber");
		this.linePosition = info.GetInt32("LinePosition");
	}

	public SourceLocationException(string message, string path, int lineNumber, int linePosition, System.Exception innerException)
		: base(message, innerException)
	{
		this.linePosition = linePosition;
		this.lineNumber = lineNumber;
		this.path = path;
	}

	public int GetLineNumber()
	{
		return this.lineNumber;
	}

	public int GetLinePosition()
	{
		return this.linePosition;
	}

	public string GetPath()
	{
		return this.path;
	}

	[LabelAttribute2("No exception serialization on Java.")]
	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue("Path", this.GetPath());
		info.AddValue("LineNumber", this.GetLineNumber());
		info.AddValue("LinePosition", this.GetLinePosition());
	}

	internal static SourceLocationException FromSource(JsonWriterBase source, string message)
	{
		return FromSourceWithInner(source, message, null);
	}

	internal static SourceLocationException FromSourceWithInner(JsonWriterBase source, string message, System.Exception innerException)
	{
		// The source counts as a position only if it implements IXmlPosition; otherwise the
		// position is null and the line data falls back to zero.
		return FromLocation(source as IXmlPosition, source.GetPath(), message, innerException);
	}

	internal static SourceLocationException FromLocation(IXmlPosition position, string path, string message, System.Exception innerException)
	{
		message = PathSegment2.AppendLocation(position, path, message);
		int lineNumber;
		int linePosition;
		// Line data is copied only when a position exists and IsEmpty returns true. In that case
		// LineIndex becomes the line number and the position's LineNumber becomes the column; in
		// every other case both are zero.
		if (position != null && position.IsEmpty())
		{
			lineNumber = position.LineIndex();
			linePosition = position.LineNumber();
		}
		else
		{
			lineNumber = 0;
			linePosition = 0;
		}
		return new SourceLocationException(message, path, lineNumber, linePosition, innerException);
	}
}
