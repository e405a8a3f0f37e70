/*
 * Helpers for TextShape; each throws ArgumentNullException when shape is null. GetText removes two
 * resource-defined substrings, and for one resource-named font it encodes each character as hex.
 * HasPrimaryEntry needs a primary mode and a location. HasSecondaryEntry needs a secondary mode
 * and bounds of positive width.
 */
using ZenviNor;
using ZenviNor.Primitives;
using System;

internal static class TextHelper
{
	public static string GetText(TextShape shape)
	{
		if (shape == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923683958));
		}
		string text = shape.GetText().Replace(ResourceStrings2.GetString(-923330462), string.Empty);
		text = text.Replace(ResourceStrings2.GetString(-923330412), string.Empty);
		// The font name is lowercased with the current culture and then compared exactly.
		if (!(shape.GetFont().GetName().ToLower() == ResourceStrings2.GetString(-923683937)))
		{
			return text;
		}
		return EncodeUnicode(text);
	}

	public static bool HasPrimaryEntry(TextShape shape)
	{
		if (shape == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923683998));
		}
		if (UnitConverter5.IsPrimaryMode(shape.GetMode()))
		{
			return shape.GetLocation() != null;
		}
		return false;
	}

	public static bool HasSecondaryEntry(TextShape shape)
	{
		if (shape == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923683977));
		}
		if (UnitConverter5.IsSecondaryMode(shape.GetMode()) && shape.GetBounds() != null)
		{
			return shape.GetBounds().GetWidth() > 0f;
		}
		return false;
	}

	private static string EncodeUnicode(string value)
	{
		global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();
		string text = value;
		for (int i = 0; i < text.Length; i++)
		{
			byte[] toBigEndianArray = ToBigEndianBytes(text[i]);
			// Each character becomes a resource prefix followed by the hex of its two bytes, with
			// one resource substring removed from BitConverter's output.
			stringBuilder.Append(ResourceStrings2.GetString(-923683972) + global::System.BitConverter.ToString(toBigEndianArray).Replace(ResourceStrings2.GetString(-923331280), string.Empty));
		}
		return stringBuilder.ToString();
	}

	private static byte[] ToBigEndianBytes(char character)
	{
		byte[] bytes = global::System.Text.Encoding.BigEndianUnicode.GetBytes(character.ToString());
		// A zero high byte, as in every character below U+0100, becomes 240. So 'A', bytes 00 41,
		// becomes F0 41.
		if (bytes[0] == 0)
		{
			bytes[0] = 240;
		}
		return bytes;
	}
}
