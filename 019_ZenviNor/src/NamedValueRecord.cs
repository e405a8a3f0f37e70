/*
 * Holds a numeric value and a text value under the element kind 'r'. Both are plain fields that
 * start at 0 and null.
 */
using System;

internal sealed class NamedValueRecord : StyledElement
{
	private int _numericValue;

	private string _textValue;

	internal int GetNumericValue()
	{
		return _numericValue;
	}

	internal void SetNumericValue(int value)
	{
		_numericValue = value;
	}

	internal string GetTextValue()
	{
		return _textValue;
	}

	internal void SetTextValue(string value)
	{
		_textValue = value;
	}

	/// <summary>
	/// The kind byte is the ASCII code of 'r', which is 114.
	/// </summary>
	internal override byte GetKind()
	{
		return Convert.ToByte('r');
	}
}
