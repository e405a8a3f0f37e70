/*
 * Converts BackfaceVisibility values to and from text. Both keyword strings come from StringTable,
 * so ToString and TryParse use the same entries.
 */
using Aspose.Css.Model.Type;
using System;

internal sealed class BackfaceVisibilityConverter : EnumConverterBase<BackfaceVisibility>
{
	public override string ToString(BackfaceVisibility A_1)
	{
		// Only Visible and Hidden have text. Any other enum value, such as an out-of-range cast
		// integer, reaches the default branch and throws ArgumentException.
		switch (A_1)
		{
		case BackfaceVisibility.Visible:
			return StringTable.GetString(1522926728);
		case BackfaceVisibility.Hidden:
			return StringTable.GetString(1522927486);
		default:
			throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	public override bool TryParse(string A_1, out BackfaceVisibility A_2)
	{
		// The input is lower-cased before comparison, so matching ignores letter case. A null
		// input throws NullReferenceException here.
		string text = A_1.ToLower();
		if (text == StringTable.GetString(1522926728))
		{
			A_2 = BackfaceVisibility.Visible;
			return true;
		}
		if (text == StringTable.GetString(1522927486))
		{
			A_2 = BackfaceVisibility.Hidden;
			return true;
		}
		// Text that matches neither keyword throws ArgumentException, so this method never returns
		// false.
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}
