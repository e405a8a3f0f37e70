/*
 * A name/value pair whose text is a string-table prefix followed by the second value. It matches
 * an input when the second value equals that input, ignoring case.
 */
using System;

internal sealed class FileTypeDescriptor : NamePairBase
{
	public override int GetStart()
	{
		// GetStart and GetLength return the fixed values 9 and 1000, whatever the pair holds.
		return 9;
	}

	public FileTypeDescriptor(string name, string value)
		: base(name, value)
	{
	}

	public override string GetText()
	{
		return StringTable.GetString(1522931419) + GetSecondValue();
	}

	public override int GetLength()
	{
		return 1000;
	}

	public override bool Matches(IScopedConfig config, string value)
	{
		// The config argument is ignored. The comparison is culture-invariant and ignores case, so
		// "PNG" matches "png".
		return GetSecondValue().Equals(value, StringComparison.InvariantCultureIgnoreCase);
	}

	public override bool IsComplete()
	{
		return true;
	}
}
