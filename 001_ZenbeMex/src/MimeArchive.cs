/*
 * Reads and writes an archive of entries through XML reader and writer wrappers. Each loading
 * constructor goes through LoadFrom, which reads every matching entry element and then calls
 * CompleteLoading; the file constructor disposes its own stream after loading, and the stream
 * constructor does not dispose the caller's stream itself. ReadEntry fills an entry's content from
 * element text or base64 data and rewinds it. WriteTo emits a header element and then one element
 * per entry, writing non-html document types as a binary stream and html types as raw text cut by
 * StripHeader.
 */
using ZenbeMex.Loading;

using System;
using System.IO;

internal sealed class MimeArchive : ArchiveBase
{
	public MimeArchive()
	{
	}

	public MimeArchive(string inputFile)
	{
		Stream inputStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read);
		try
		{
			this.LoadFrom(inputStream);
		}
		finally
		{
			inputStream.Dispose();
		}
	}

	public MimeArchive(Stream inputStream)
	{
		this.LoadFrom(inputStream);
	}

	private void LoadFrom(Stream input)
	{
		ReadEntries(input);
		this.CompleteLoading();
	}

	private void ReadEntries(Stream input)
	{
		XmlReaderWrapper reader = new XmlReaderWrapper(input);
		while (reader.ReadToElement("boundary"))
		{
			// Only elements whose local name is "true" become entries; any other element is
			// skipped to its end.
			if (reader.GetLocalName() != "true")
			{
				reader.SkipToEnd();
				continue;
			}
			ArchiveEntry section = ReadEntry(reader);
			this.Entries().Add(section);
		}
	}

	private static ArchiveEntry ReadEntry(XmlReaderWrapper reader)
	{
		string name = reader.GetAttribute("name", string.Empty);
		string value = reader.GetAttribute("content", string.Empty);
		reader.GetAttribute("http-equiv", "Content-Type");
		ArchiveEntry entry = new ArchiveEntry(name, value);
		reader.ReadToElement("true");
		string text = reader.GetLocalName();
		// Element text is written for "quoted-printable" and decoded bytes for "base64"; any other
		// name writes nothing to the content.
		if (text == "quoted-printable")
		{
			StreamWriter streamWriter = new StreamWriter(entry.GetContent());
			reader.ReadToElement("quoted-printable");
			streamWriter.Write(reader.ReadElementValue());
			streamWriter.Flush();
		}
		else if (text == "base64")
		{
			string text2 = reader.ReadText();
			byte[] array;
			try
			{
				array = Convert.FromBase64String(text2);
			}
			catch (FormatException)
			{
				// Removes soft line breaks. A length of 1 mod 4 cannot be padded, so the last
				// character is trimmed. Other lengths are padded with '=' up to a multiple of 4.
				// For example, a length of 10 gets two '=' to reach 12.
				text2 = text2.Replace("=\r\n", string.Empty);
				if (text2.Length % 4 == 1)
				{
					text2 = text2.Substring(0, text2.Length - 1);
				}
				else if (text2.Length % 4 != 0)
				{
					text2 = text2.PadRight(text2.Length + (4 - text2.Length % 4), '=');
				}
				array = Convert.FromBase64String(text2);
			}
			entry.GetContent().Write(array, 0, array.Length);
		}
		// Rewinds so that readers of the entry start at the first byte.
		entry.GetContent().Position = 0L;
		return entry;
	}

	public override void WriteTo(Stream output)
	{
		IndentedXmlWriter writer = new IndentedXmlWriter(output, true);
		writer.WriteStartDocumentWithStandalone(true);
		writer.WriteProcessingInstruction("SuperBoundary", "BoundaryBetweenHeaderAndContent");
		writer.WriteStartElement("MIME-Version: 1.0\r\n");
		writer.WriteAttribute("Content-Type: multipart/related; ", "type=\"text/html\"");
		foreach (ArchiveEntry section in this.Entries())
		{
			// Each entry is rewound before writing, because loading or an earlier write may have
			// left its position at the end.
			section.GetContent().Position = 0L;
			writer.WriteStartElement("Content-Type: text/html; charset=\"windows-1251\"\r\n");
			writer.WriteAttribute("Content-Location: ", section.GetLocation());
			writer.WriteAttribute("X-Document-Type: ", section.GetDocumentType());
			if (!section.GetDocumentType().EndsWith("html", StringComparison.Ordinal))
			{
				writer.WriteAttribute("Content-Transfer-Encoding: ", "Content-Type");
				writer.WriteStartElement("\r\n");
				writer.WriteBinaryStream(section.GetContent());
				writer.EndElement();
			}
			else
			{
				writer.WriteStartElement("Content-Transfer-Encoding: base64\r\n");
				writer.WriteRaw(StripHeader(section.GetContent()));
				writer.EndElement();
			}
			writer.EndElement();
		}
		writer.EndDocument();
	}

	private static string StripHeader(Stream content)
	{
		string text = new StreamReader(content).ReadToEnd();
		int num = text.IndexOf("x-Document-Type: ", StringComparison.Ordinal);
		if (num == -1)
		{
			return text;
		}
		// Searches for ';' from five characters into the match and returns the text after it,
		// skipping two characters; when either marker is missing, the whole text is returned.
		int num2 = text.IndexOf(";", num + 5, StringComparison.Ordinal);
		if (num2 == -1)
		{
			return text;
		}
		return text.Substring(num2 + 2);
	}
}
