/*
 * Wraps an XmlTextWriter over a stream, with namespace handling turned off and, when indent is
 * set, one tab per nesting level. For the UTF-7 code page 65000, if the encoding has an empty
 * preamble, a preamble from EncodingHelper is written to the stream before the writer is created.
 */
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// XML writer over a stream with optional tab indentation.
/// </summary>
internal sealed class IndentedXmlWriter
{
	private readonly XmlTextWriter writer;
	private readonly StringBuilder builder;

	public IndentedXmlWriter(Stream stream, Encoding encoding, bool indent)
	{
		if (encoding.CodePage == 65000)
		{
			byte[] preamble = encoding.GetPreamble();
			if (preamble.Length == 0)
			{
				preamble = EncodingHelper.GetUtf7Preamble();
				stream.Write(preamble, 0, preamble.Length);
			}
		}

		writer = XmlWriterFactory.CreateTextWriter(stream, encoding);
		builder = new StringBuilder(2048);
		writer.Namespaces = false;
		if (indent)
		{
			writer.Formatting = Formatting.Indented;
			writer.Indentation = 1;
			writer.IndentChar = '\t';
		}
	}

	/// <summary>
	/// UTF-8 does not use code page 65000, so the preamble branch is skipped.
	/// </summary>
	public IndentedXmlWriter(Stream stream, bool indent) : this(stream, Encoding.UTF8, indent)
	{
	}
}
