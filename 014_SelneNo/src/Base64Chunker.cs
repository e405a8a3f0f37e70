/*
 * Encodes a byte range to Base64 once, then hands the text out in slices of at most 76 characters.
 * ToChunkedBase64 joins those slices with a separator between them and never adds one after the
 * last slice.
 */
using System;
using System.Text;

internal sealed class Base64Chunker
{
	private readonly string text;

	private int position;

	public Base64Chunker(byte[] bytes, int offset, int length)
	{
		text = Convert.ToBase64String(bytes, offset, length);
	}

	public string NextLine()
	{
		int length = Math.Min(76, text.Length - position);
		string result = text.Substring(position, length);
		position += length;
		return result;
	}

	public bool IsAtEnd()
	{
		return position >= text.Length;
	}

	public static string ToChunkedBase64(byte[] bytes, string lineSeparator)
	{
		Base64Chunker base64InsertedStringBuilder = new Base64Chunker(bytes, 0, bytes.Length);
		StringBuilder stringBuilder = new StringBuilder();
		// Empty input still appends one empty slice, and IsAtEnd is then true at once, so the
		// result is an empty string.
		while (true)
		{
			stringBuilder.Append(base64InsertedStringBuilder.NextLine());
			if (base64InsertedStringBuilder.IsAtEnd())
			{
				break;
			}
			stringBuilder.Append(lineSeparator);
		}
		return stringBuilder.ToString();
	}
}
