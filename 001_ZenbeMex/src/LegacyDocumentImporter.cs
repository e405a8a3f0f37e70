using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Settings;
using ZenbeMex.XAttr;

/// <summary>
/// Imports legacy binary word processor files into a Document object.
/// </summary>
internal static class LegacyDocumentImporter
{
	/// <summary>
	/// Signature of the format with a main text and an optional header text.
	/// </summary>
	internal static readonly byte[] PrimarySignature = new byte[4] { 219, 165, 45, 0 };

	/// <summary>
	/// Signature of the format with a single text block.
	/// </summary>
	internal static readonly byte[] SecondarySignature = new byte[4] { 254, 55, 0, 35 };

	/// <summary>
	/// Returns true if the stream starts with one of the supported signatures.
	/// </summary>
	internal static bool IsSupportedFormat(Stream stream)
	{
		// Only the first four bytes are compared, and the stream position is restored after each
		// check, so the caller can probe and then import from the same position.
		if (!AssertSignature(stream, PrimarySignature))
		{
			return AssertSignature(stream, SecondarySignature);
		}
		return true;
	}

	/// <summary>
	/// Loads a supported file from a stream into a Document object.
	/// </summary>
	/// <param name="stream">A stream that starts with one of the supported signatures.</param>
	/// <param name="doc">An inflated empty Document object that must be populated.</param>
	internal static void Import(Stream stream, Document doc)
	{
		if (AssertSignature(stream, PrimarySignature))
		{
			ImportWri(stream, doc);
		}
		else if (AssertSignature(stream, SecondarySignature))
		{
			ImportBlockWri(stream, doc);
		}
	}

	/// <summary>
	/// Loads a file of the primary format from a stream into a Document object.
	/// </summary>
	/// <param name="stream">A stream that starts with the primary signature.</param>
	/// <param name="doc">An inflated empty Document object that must be populated.</param>
	private static void ImportWri(Stream stream, Document doc)
	{
		// The reader is not disposed, because disposing a BinaryReader would close the caller's
		// stream.
		BinaryReader reader = new BinaryReader(stream);
		// The header fields are read in order only to advance the reader; only the text position
		// and the two text lengths are kept.
		reader.ReadUInt32();
		reader.ReadUInt16();
		reader.ReadUInt16();
		reader.ReadBytes(16);
		uint textBufPos = reader.ReadUInt32();
		reader.ReadUInt32();
		reader.ReadUInt32();
		reader.ReadBytes(16);
		uint mainTextLength = reader.ReadUInt32();
		reader.ReadUInt32();
		uint headerTextLength = reader.ReadUInt32();
		DocumentBuilder builder = new DocumentBuilder(doc);
		// The main text and the header text are read one after the other from this position, so
		// the header text must directly follow the main text.
		reader.BaseStream.Position = textBufPos;
		ReadText(reader, builder, mainTextLength);
		if (headerTextLength > 0)
		{
			// After this move the builder writes into the primary header, so the main text must be
			// written first.
			builder.MoveToHeaderFooter(HeaderFooterType.HeaderPrimary);
			ReadText(reader, builder, headerTextLength);
		}
		CompatibilityOptions options = doc.CompatibilityOptions;
		// The version defaults are applied first, so the explicit flags below override whatever
		// that call sets.
		options.OptimizeFor(MsWordVersion.Word2000);
		options.AlignTablesRowByRow = true;
		options.ConvMailMergeEsc = true;
		options.DoNotUseHTMLParagraphAutoSpacing = true;
		options.FootnoteLayoutLikeWW8 = true;
		options.ForgetLastTabAlignment = true;
		options.LayoutRawTableWidth = true;
		options.LayoutTableRowsApart = true;
		options.NoSpaceRaiseLower = true;
		options.PrintColBlack = true;
		options.ShapeLayoutLikeWW8 = true;
		options.ShowBreaksInFrames = true;
		options.SuppressSpBfAfterPgBrk = true;
		options.SwapBordersFacingPgs = true;
		options.UICompat97To2003 = true;
		options.UsePrinterMetrics = true;
		options.UseWord97LineBreakRules = true;
	}

	/// <summary>
	/// Loads a file of the secondary format from a stream into a Document object.
	/// </summary>
	/// <param name="stream">A stream that starts with the secondary signature.</param>
	/// <param name="doc">An inflated empty Document object that must be populated.</param>
	private static void ImportBlockWri(Stream stream, Document doc)
	{
		EndianBinaryReader reader = new EndianBinaryReader(stream);
		reader.ReadUInt32();
		reader.ReadUInt16();
		reader.ReadUInt16();
		reader.ReadBytes(12);
		uint textBufPos = reader.ReadUInt32();
		// The second field is an end offset, so the length is end minus start; for example, 256
		// and 1280 give 1024 bytes. An end below the start wraps the unsigned value to a very
		// large length.
		uint textLength = reader.ReadUInt32() - textBufPos;
		DocumentBuilder builder = new DocumentBuilder(doc);
		reader.BaseStream.Position = textBufPos;
		ReadText(reader, builder, textLength);
	}

	/// <summary>
	/// The reader is either a BinaryReader or an EndianBinaryReader; any other type causes an
	/// invalid cast on the first byte.
	/// </summary>
	private static void ReadText(object reader, DocumentBuilder builder, uint textLength)
	{
		StringBuilder seq = new StringBuilder();
		for (int i = 0; i < textLength; i++)
		{
			// Each byte becomes one char with no code page conversion, so bytes 128 to 255 map
			// straight to the same Unicode code points.
			char c = (char)((!(reader is BinaryReader)) ? ((EndianBinaryReader)reader).ReadUInt8() : ((BinaryReader)reader).ReadByte());
			// Text gathered so far is flushed before each control char, so a paragraph or page
			// break is written after the text before it.
			if (IsControlChar(c))
			{
				builder.Write(seq.ToString());
				seq.Length = 0;
			}
			switch (c)
			{
			// These two control chars flush the buffer and are then dropped; form feed and
			// carriage return are kept and written with the next piece of text.
			case '\u0001':
			case '\n':
				continue;
			}
			seq.Append(c);
		}
		// Text after the last control char is still written, and nothing is written when it is
		// empty.
		if (seq.Length > 0)
		{
			builder.Write(seq.ToString());
		}
	}

	private static bool IsControlChar(char c)
	{
		return c switch
		{
			'\u0001' => true, 
			'\n' => true, 
			'\f' => true, 
			'\r' => true, 
			_ => false, 
		};
	}

	/// <summary>
	/// Asserts the signature bytes in an Stream.
	/// </summary>
	/// <param name="stream">The stream containing the signature bytes.</param>
	/// <param name="signatureBytes">The known signature in byte format to assert.</param>
	/// <returns>True if the signature bytes in the stream are verified.</returns>
	private static bool AssertSignature(Stream stream, byte[] signatureBytes)
	{
		int bytesToRead = signatureBytes.Length;
		// A stream shorter than the signature is rejected without reading.
		if (stream.Length < bytesToRead)
		{
			return false;
		}
		byte[] fileBytes = new byte[bytesToRead];
		// A single Read may return fewer bytes than asked for; the position is moved back by the
		// count actually read.
		int bytesRead = stream.Read(fileBytes, 0, bytesToRead);
		stream.Position -= bytesRead;
		return ArrayUtil2.BytesEqual(fileBytes, signatureBytes);
	}
}
