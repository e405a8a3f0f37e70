/*
 * Carries a resource name, a line and a column alongside the message. All three round-trip through
 * binary serialization under the same three keys in the serialization constructor and
 * GetObjectData. The Create factories build the message with MessageFormatter. They take the line
 * and column from a range counter when one is present and in range, and use 0 otherwise.
 */
using System;

[Serializable]
internal sealed class LocatedException : ProcessingException4
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int line;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int column;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string resourceName;

	public LocatedException()
	{
	}

	public LocatedException(string message)
		: base(message)
	{
	}

	public LocatedException(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	/// <summary>
	/// Reads back the three keys that GetObjectData writes; SerializationInfo throws if any of them
	/// is missing.
	/// </summary>
	protected LocatedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		: base(info, context)
	{
		resourceName = info.GetString(StringTable2.Lookup(-2076707926));
		line = info.GetInt32(StringTable2.Lookup(-2076737512));
		column = info.GetInt32(StringTable2.Lookup(-2076737521));
	}

	public LocatedException(string message, string resourceName, int line, int column, Exception innerException)
		: base(message, innerException)
	{
		this.resourceName = resourceName;
		this.line = line;
		this.column = column;
	}

	public int GetLine()
	{
		return line;
	}

	public int GetColumn()
	{
		return column;
	}

	public string GetResourceName()
	{
		return resourceName;
	}

	public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue(StringTable2.Lookup(-2076707926), GetResourceName());
		info.AddValue(StringTable2.Lookup(-2076737512), GetLine());
		info.AddValue(StringTable2.Lookup(-2076737521), GetColumn());
	}

	internal static LocatedException Create(ConversionContext context, string message)
	{
		return Create(context, message, (Exception)null);
	}

	internal static LocatedException Create(ConversionContext context, string message, Exception innerException)
	{
		// The context is cast with as, so a context that is not an IRangeCounter passes null and
		// gets position 0, 0. Its atep() supplies the resource name.
		return Create(context as IRangeCounter, context.atep(), message, innerException);
	}

	internal static LocatedException Create(IRangeCounter counter, string resourceName, string message, Exception innerException)
	{
		message = MessageFormatter.eini(counter, resourceName, message);
		int lineNumber;
		int columnNumber;
		// Minimum supplies the line and Maximum the column.
		if (counter != null && counter.IsInRange())
		{
			lineNumber = counter.Minimum();
			columnNumber = counter.Maximum();
		}
		else
		{
			lineNumber = 0;
			columnNumber = 0;
		}
		return new LocatedException(message, resourceName, lineNumber, columnNumber, innerException);
	}
}
