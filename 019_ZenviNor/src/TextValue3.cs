/*
 * A TypedValue wrapping a fixed-length, mutable char array. Indexed reads, single-character writes
 * and string overwrites work in place, and equality, hashing, ordering and display all go through
 * ToText, which builds a string from the current contents. It equals any TextValueKey,
 * StringValue2 or TextValue3 holding the same text. OpenStream writes each character as a
 * formatted code into a MemoryStream rewound to the start.
 */
using System;
using System.IO;

internal sealed class TextValue3 : TypedValue, ITransformProvider, IStreamOpener, IVectorMath, IConverter3, IConnectable, IConnector, IItemVisitor
{
	/// <summary>
	/// Length is fixed at construction; every writer checks bounds and copies into this array
	/// instead of replacing it.
	/// </summary>
	private readonly char[] characters;

	public TextValue3()
	{
		characters = Array.Empty<char>();
	}

	internal TextValue3(string value)
	{
		characters = value.ToCharArray();
	}

	public TypedValue GetTransform()
	{
		if (characters == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923439794));
		}
		// Returns the character count, e.g. 3 for text built from "abc".
		return new NumericValue2(characters.Length);
	}

	public override bool Equals(TypedValue other)
	{
		// Checked in order TextValueKey, StringValue2, then TextValue3; any other type, or null,
		// is unequal. Comparison is ordinal string equality.
		if (other is TextValueKey key)
		{
			return Matches(key);
		}
		if (other is StringValue2 text)
		{
			return Matches(text);
		}
		TextValue3 us = other as TextValue3;
		if (us == null)
		{
			return false;
		}
		return ToText() == us.ToText();
	}

	public override int CompareTo(TypedValue other)
	{
		string strB;
		if (other is TextValueKey key)
		{
			strB = key.GetText();
		}
		else if (other is StringValue2 text)
		{
			strB = text.GetText();
		}
		else if (other is TextValue3 value)
		{
			strB = value.ToText();
		}
		else
		{
			// Non-text values cannot be ordered against text and throw instead.
			throw new Exception(ResourceStrings2.GetString(-923439865));
		}
		// Ordinal, so ordering follows UTF-16 code units: "B" sorts before "a" because 0x42 is
		// below 0x61.
		return string.Compare(ToText(), strB, StringComparison.Ordinal);
	}

	public TypedValue Convert(TypedValue index)
	{
		if (characters == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923439794));
		}
		NumericValue2 us = index as NumericValue2;
		if (us == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923439417), ResourceStrings2.GetString(-923439431));
		}
		// Valid indexes run 0 to Length minus 1; for length 5, index 5 fails the first test and -1
		// the second, and an empty array rejects every index.
		if (characters.Length - 1 < us.GetValue() || us.GetValue() < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923439474), ResourceStrings2.GetString(-923439417));
		}
		// Returns the character's code as a number, so 'A' yields 65.
		return new NumericValue2(characters[us.GetValue()]);
	}

	public void Connect(TypedValue index, TypedValue value)
	{
		if (characters == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923439794));
		}
		NumericValue2 us = index as NumericValue2;
		if (us == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923439417), ResourceStrings2.GetString(-923439559));
		}
		if (characters.Length - 1 < us.GetValue() || us.GetValue() < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923439602), ResourceStrings2.GetString(-923439417));
		}
		NumericValue2 us2 = value as NumericValue2;
		if (us2 == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923439597), ResourceStrings2.GetString(-923439147));
		}
		// The number is narrowed by a cast to char before being stored.
		characters[us.GetValue()] = (char)us2.GetValue();
	}

	public void Connect2(TypedValue index, TypedValue value)
	{
		if (characters == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923439794));
		}
		NumericValue2 us = index as NumericValue2;
		if (us == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923439417), ResourceStrings2.GetString(-923439142));
		}
		if (characters.Length - 1 < us.GetValue() || us.GetValue() < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923439185), ResourceStrings2.GetString(-923439417));
		}
		StringValue2 us2 = value as StringValue2;
		if (us2 == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923439597), ResourceStrings2.GetString(-923439180));
		}
		char[] array = us2.GetText().ToCharArray();
		// The whole string must fit from the index on: for length 5 and index 3, two characters
		// end exactly at the end and pass, three throw, and nothing is written.
		if (characters.Length < us.GetValue() + array.Length)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923439175), ResourceStrings2.GetString(-923439417));
		}
		Array.Copy(array, 0, characters, us.GetValue(), array.Length);
	}

	public Stream OpenStream(StringKey us)
	{
		char[] array = ToText().ToCharArray();
		MemoryStream memoryStream = new MemoryStream();
		StreamWriter streamWriter = new StreamWriter(memoryStream);
		char[] array2 = array;
		// The int loop variable turns each char into its code, which the format receives along
		// with the key's text.
		foreach (int num in array2)
		{
			streamWriter.Write(ResourceStrings2.GetString(-923440227), num, us.GetText());
		}
		streamWriter.Write(ResourceStrings2.GetString(-923334665));
		// Flush pushes the buffered writer output into the stream, and the seek rewinds it so a
		// reader starts at the first byte.
		streamWriter.Flush();
		memoryStream.Seek(0L, SeekOrigin.Begin);
		return memoryStream;
	}

	public void Visit(TypedValue value)
	{
		if (characters == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923439794));
		}
		StringValue2 us = value as StringValue2;
		if (us == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923439218), ResourceStrings2.GetString(-923439296));
		}
		string text = us.GetText();
		// Overwrites from index 0, so a shorter string leaves the tail intact: "xy" over "abcd"
		// gives "xycd". A longer string throws.
		if (text == null || text.Length > characters.Length)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923439218), ResourceStrings2.GetString(-923439275));
		}
		Array.Copy(text.ToCharArray(), characters, text.Length);
	}

	public override int GetHashCode()
	{
		// Hashes the current text, so two values with equal text hash the same, matching Equals.
		return ToText().GetHashCode();
	}

	internal string ToText()
	{
		// Builds a new string on each call, so a returned string does not change with later
		// writes.
		return new string(characters);
	}

	internal override string GetDisplayText()
	{
		return ToText();
	}

	internal override TypedValue Copy()
	{
		return this;
	}

	protected override string FormatText()
	{
		// When GetTypeInfo is 0 the text is wrapped between two resource strings; otherwise it is
		// returned bare.
		if (GetTypeInfo() == 0)
		{
			string text = ResourceStrings2.GetString(-923330428);
			string text2 = ToText();
			return text + text2 + ResourceStrings2.GetString(-923330420);
		}
		return ToText();
	}

	private bool Matches(TextValueKey other)
	{
		// A null key never matches.
		if (other == null)
		{
			return false;
		}
		return ToText() == other.GetText();
	}

	private bool Matches(StringValue2 other)
	{
		if (other == null)
		{
			return false;
		}
		return ToText() == other.GetText();
	}
}
