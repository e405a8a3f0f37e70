/*
 * Checks that text forms an identifier: the first character must be a letter, and each later one a
 * letter, digit, '.', '_', '-' or ':'. Both checks return a message describing the first bad
 * character, or OptionalText2.Null when every character passes.
 */
using System;
using System.Text;

internal static class IdentifierValidator
{
	/// <summary>
	/// For example, "a1.b" passes, "1a" fails on its first character, and "ab c" fails on the space
	/// at index 2.
	/// </summary>
	internal static OptionalText2 ValidateIdentifier(string extension)
	{
		if (TextFlow.IsNullOrEmpty(extension))
		{
			return new OptionalText2(StringTable.Lookup(678610926));
		}
		char firstChar = extension[0];
		if (!IsIdentifierChar(firstChar, true))
		{
			return new OptionalText2(string.Format(StringTable.Lookup(678610726), firstChar, (int)firstChar));
		}
		for (int index = 1; index < extension.Length; index++)
		{
			char c = extension[index];
			if (!IsIdentifierChar(c, false))
			{
				return new OptionalText2(string.Format(StringTable.Lookup(678610753), c, (int)c, index));
			}
		}
		return OptionalText2.Null;
	}

	/// <summary>
	/// Checks up to length characters starting at index; if the builder ends first, checking stops
	/// there, so a length that runs past the end is not an error. Reported positions are indexes
	/// into the whole builder, not offsets from index.
	/// </summary>
	internal static OptionalText2 ValidateIdentifierAt(StringBuilder builder, int index, int length)
	{
		if (builder == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678610671));
		}
		if ((index < 0) || (index >= builder.Length))
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678610660), index, string.Format(StringTable.Lookup(678610673), index, builder.Length - 1));
		}
		if (length < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678610556), length, StringTable.Lookup(678610505));
		}
		char firstChar = builder[index];
		if (IsIdentifierChar(firstChar, true) == false)
		{
			return new OptionalText2(string.Format(StringTable.Lookup(678610726), firstChar, (int)firstChar));
		}
		for (int charIndex = index + 1, validatedCharsCount = 1; (charIndex < builder.Length) && (validatedCharsCount < length); charIndex++, validatedCharsCount++)
		{
			char c = builder[charIndex];
			if (IsIdentifierChar(c, false) == false)
			{
				return new OptionalText2(string.Format(StringTable.Lookup(678610753), c, (int)c, charIndex));
			}
		}
		return OptionalText2.Null;
	}

	internal static bool IsIdentifierChar(char c, bool firstChar)
	{
		if (firstChar)
		{
			return Char.IsLetter(c);
		}
		return Char.IsLetterOrDigit(c) || (c == '.') || (c == '_') || (c == '-') || (c == ':');
	}
}
