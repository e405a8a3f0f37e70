/*
 * Writes a ToleranceValue document as text into a caller's stream in the options' encoding. When
 * encoding detection is on, a header naming the encoding and a footer wrap the body. The body
 * comes from PathRecorder. If no content string is given, one is generated from a hash and the
 * length of the recorded text and spliced into that text after a marker.
 */
using System;
using System.IO;
using System.Text;

internal static class DocumentWriter2
{
	public static void WriteDocument(Stream stream, ToleranceValue document, TextOptions options)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923683183));
		}
		if (document == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923683226));
		}
		if (options == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923683221));
		}
		// The writer is flushed but not disposed, so the caller's stream stays open.
		StreamWriter writer = new StreamWriter(stream, options.GetEncoding());
		WriteDocument(writer, document, options);
		writer.Flush();
	}

	private static void WriteDocument(StreamWriter writer, ToleranceValue document, TextOptions options)
	{
		if (options.GetDetectEncoding())
		{
			writer.Write(BuildHeader(options.GetEncoding()));
		}
		writer.Write(BuildBody(document, options.GetContent()));
		if (options.GetDetectEncoding())
		{
			writer.Write(BuildFooter());
		}
	}

	private static string BuildHeader(Encoding encoding)
	{
		StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-923683216));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(ResourceStrings2.GetString(-923683254));
		stringBuilder.AppendLine(ResourceStrings2.GetString(-923683314));
		stringBuilder.AppendLine(string.Format(ResourceStrings2.GetString(-923683311), encoding.WebName));
		stringBuilder.AppendLine(ResourceStrings2.GetString(-923682831));
		stringBuilder.AppendLine(ResourceStrings2.GetString(-923682857));
		stringBuilder.AppendLine(ResourceStrings2.GetString(-923682855));
		return stringBuilder.ToString();
	}

	private static string BuildFooter()
	{
		StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-923682900));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(ResourceStrings2.GetString(-923682882));
		return stringBuilder.ToString();
	}

	private static string BuildBody(ToleranceValue document, string content)
	{
		// Null content counts as empty and takes the generated branch.
		if (string.IsNullOrEmpty(content))
		{
			content = string.Empty;
		}
		StringBuilder stringBuilder = new StringBuilder();
		StringBuilder stringBuilder2 = new StringBuilder();
		string text = new PathRecorder(document, content).GetResult();
		if (content == string.Empty)
		{
			// Generated content is the hash, a separator and the length. The split falls two
			// characters past the first marker, or after the first character if the marker is
			// absent, since IndexOf then returns -1.
			content = StringHasher.HashString(text).ToString() + ResourceStrings2.GetString(-923315047) + text.Length.ToString();
			stringBuilder2.Append(text, 0, text.IndexOf(ResourceStrings2.GetString(-923682944)) + 2);
			stringBuilder2.Append(content);
			TextHelpers.AppendSuffix(stringBuilder2, text, text.IndexOf(ResourceStrings2.GetString(-923682944)) + 2);
		}
		else
		{
			stringBuilder2.Append(text);
		}
		stringBuilder.AppendLine(string.Format(ResourceStrings2.GetString(-923682921), content));
		stringBuilder.AppendLine(ResourceStrings2.GetString(-923682954));
		stringBuilder.AppendLine(stringBuilder2.ToString());
		stringBuilder.AppendLine(ResourceStrings2.GetString(-923683001));
		return stringBuilder.ToString();
	}

	internal static class StringHasher
	{
		public static int HashString(string str)
		{
			// Two hashes start at 5381 and each step does h = h*33 xor char. num runs over even
			// positions and num2 over odd ones, stopping at the end or at a null character; "ab"
			// gives num 177604 and num2 177607.
			int num = 5381;
			int num2 = num;
			for (int i = 0; i < str.Length && str[i] != '\0'; i += 2)
			{
				num = ((num << 5) + num) ^ str[i];
				if (i == str.Length - 1 || str[i + 1] == '\0')
				{
					break;
				}
				num2 = ((num2 << 5) + num2) ^ str[i + 1];
			}
			// num2 is scaled by 1566083941 before the sum, wrapping on overflow when unchecked.
			return num + num2 * 1566083941;
		}
	}
}
