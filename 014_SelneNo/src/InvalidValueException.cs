using System;

/// <summary>
/// Occurs when a value is not valid.
/// </summary>
internal sealed class InvalidValueException : ExceptionBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="InvalidValueException"/> class.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="detail">The detail.</param>
	public InvalidValueException(ValueObjectBase value, string detail)
		: base(FormatMessage(value, detail))
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="InvalidValueException"/> class.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="detail">The detail.</param>
	/// <param name="exception">The exception.</param>
	public InvalidValueException(ValueObjectBase value, string detail, Exception exception)
		: base(FormatMessage(value, detail), exception)
	{
	}

	private static string FormatMessage(ValueObjectBase value, string detail)
	{
		// value must not be null, since ToString is called on it.
		return string.Format(StringTable.GetString(1522883076), value.ToString(), detail);
	}
}
