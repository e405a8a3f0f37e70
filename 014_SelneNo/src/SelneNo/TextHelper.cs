/*
 * Static helpers over TextShape2 that throw ArgumentNullException for a null shape.
 * ExtractPlainText strips two decoded substrings from the text. When the lower-cased font family
 * equals one decoded name, it returns hex codes instead of the text. HasFill and HasOutline test
 * the rendering mode against GdiEnumMapper's two kinds. They also need a brush, or an outline
 * wider than 0.
 */
using System;
using SelneNo.FileFormats.Dxf.Codecs;
using SelneNo.FileFormats.Dxf.Code;
using SelneNo.FileFormats.Dxf.Entities;
using SelneNo.FileFormats.Dxf.Objects;
using SelneNo.FileFormats.Dxf.Sections;
using SelneNo.FileFormats.Dxf.Sections.Blocks;
using SelneNo.FileFormats.Dxf.Sections.Classes;
using SelneNo.FileFormats.Dxf.Sections.Tables;
using SelneNo.FileFormats.Dxf.Sections.Utility;
using SelneNo.FileFormats.Dxf.Tags;
using SelneNo.FileFormats.Dxf.Twf;
#pragma warning disable 673

#pragma warning disable 673

namespace SelneNo;

internal static class TextHelper
{
	public static string ExtractPlainText(TextShape2 textElement)
	{
		if (textElement == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312987892));
		}
		string text = textElement.Text.Replace(StringDecoder.DecodeString(312691213), string.Empty);
		text = text.Replace(StringDecoder.DecodeString(312691327), string.Empty);
		if (textElement.Font.FamilyName.ToLower() != StringDecoder.DecodeString(312987787))
		{
			return text;
		}
		return ToHexCodes(text);
	}

	public static bool HasFill(TextShape2 textElement)
	{
		if (textElement == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312987804));
		}
		if (GdiEnumMapper.IsPrimaryKind(textElement.TextRenderingMode) && textElement.Brush != null)
		{
			return true;
		}
		return false;
	}

	public static bool HasOutline(TextShape2 textElement)
	{
		if (textElement == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312987795));
		}
		if (GdiEnumMapper.IsSecondaryKind(textElement.TextRenderingMode) && textElement.Outline != null)
		{
			return textElement.Outline.GetWidth() > 0f;
		}
		return false;
	}

	private static string ToHexCodes(string text)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		string text2 = text;
		// Each UTF-16 code unit is handled alone, so a surrogate pair yields two codes. Each code
		// is prefixed with a decoded string, and a decoded substring is removed from
		// BitConverter's dash-separated output.
		for (int i = 0; i < text2.Length; i = checked(i + 1))
		{
			byte[] curByte = GetCharBytes(text2[i]);
			stringBuilder.Append(StringDecoder.DecodeString(312987814) + BitConverter.ToString(curByte).Replace(StringDecoder.DecodeString(312717449), string.Empty));
		}
		return stringBuilder.ToString();
	}

	private static byte[] GetCharBytes(char character)
	{
		byte[] bytes = System.Text.Encoding.BigEndianUnicode.GetBytes(character.ToString());
		// A zero high byte becomes 240 (0xF0). 'A' gives 00 41 and is emitted as F0 41, while '€'
		// (U+20AC) keeps 20 AC.
		if (bytes[0] == 0)
		{
			bytes[0] = 240;
		}
		return bytes;
	}
}
