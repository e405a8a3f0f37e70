/*
 * Holds a trimmed, non-blank ID value that prints as id = "value" with the chosen quote character
 * and compares by ordinal string equality. The constructor and SetValue both pass through
 * VerifyValue, so _value is never blank after construction.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class ElementId2 : IPrintable, IEquatable<IPrintable>, IEquatable<ElementId2>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	string _value;
	public ElementId2(string idValue)
	{
		this._value = VerifyValue(idValue);
	}

	public string ToText() { return "id"; }
	public string Value { get { return this._value; } }
	public void SetValue(string newValue)
	{
		this._value = VerifyValue(newValue);
	}
	public string ToText(QuoteType2 quote)
	{
		// The enum's numeric value is cast to the quote character that wraps the value on both
		// sides.
		return String.Format("{0} = {1}{2}{1}", this.ToText(), (char)quote, this.Value);
	}

	public void WriteTo(QuoteType2 quote, TextWriter writer)
	{
		writer.Write("{0} = {1}{2}{1}", this.ToText(), (char)quote, this.Value);
	}

	static string VerifyValue(string idValue)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(idValue))
			throw new ArgumentException(String.Format("{0} cannot be NULL, empty or whitespaces", "ID value"), "idValue");

		return idValue.Trim();
	}

	public bool Equals(ElementId2 other) {
		return other == null ? false : this._value.Equals(other._value, StringComparison.Ordinal);
	}

	bool IEquatable<IPrintable>.Equals(IPrintable obj)
	{
		return obj is ElementId2 && Equals((ElementId2)obj);
	}
	public override bool Equals(object obj)
	{
		if (obj == null) 
			return false;
		return obj is ElementId2 && Equals((ElementId2)obj);
	}

	public override int GetHashCode()
	{
		// Ordinal hashing matches the ordinal comparison in Equals, so equal IDs hash alike.
		return StringComparer.Ordinal.GetHashCode(this._value);
	}
}
