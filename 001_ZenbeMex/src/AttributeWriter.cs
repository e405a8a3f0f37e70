/// <summary>
/// Turns property name and value pairs into commands on the wrapped ElementWriter3. Booleans become
/// one of two looked-up strings, ColorValue2 is formatted by SpecifierCodec, and anything else goes
/// to cmuz unchanged.
/// </summary>
sealed class AttributeWriter
{
	readonly ElementWriter3 writer;

	internal AttributeWriter(ElementWriter3 writer)
	{
		this.writer = writer;
	}

	internal void WriteIfChanged(string text, object obj1, object obj2)
	{
		// A null first value is never written; otherwise it is written only when Equals says it
		// differs from the second.
		if (obj1 != null && !obj1.Equals(obj2))
			this.WriteValue(text, obj1);
	}

	/// <summary>
	/// Formats property setting command adding it to the buffer.
	/// </summary>
	internal void WriteValue(string propertyName, object propertyValue)
	{
		if (propertyValue is bool)
			this.writer.cmvb(propertyName, (bool) propertyValue ? StringTable2.Lookup(-2076887458) : StringTable2.Lookup(-2076887042));
		else if (propertyValue is ColorValue2)
			this.writer.cmvb(propertyName, SpecifierCodec.FormatCode((ColorValue2) propertyValue));
		else
			this.writer.cmuz(propertyName, propertyValue);
	}

	internal void WriteFlagIfChanged(string s, bool flag1, bool flag2)
	{
		if (flag1 != flag2)
			this.writer.efsh(s, flag1 ? StringTable2.Lookup(-2076887458) : StringTable2.Lookup(-2076887042));
	}
}
