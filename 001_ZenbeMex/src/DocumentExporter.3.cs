/*
 * Writes the RTF header through the writer's emitter in a fixed order. First come the opening
 * keywords, the default font indices and, when theme fonts exist, the proofing languages. Theme
 * font infos are then merged into the document, and the color, table and stylesheet writers run.
 * The list tables are generated before those writers but placed after them, followed by editable
 * ranges, list items, map entries, optional numbering and an optional generator group.
 */
using System.IO;
using ZenbeMex;

/// <summary>
/// Writes the header part of an RTF document: default fonts, proofing languages and the tables.
/// </summary>
internal sealed class DocumentExporter
{
	public DocumentExporter()
	{
	}

	internal static void WriteDocument(RtfDocumentWriter4 writer)
	{
		Emitter emitter = writer.GetRtfWriter();
		emitter.WriteKeyword(StringTable2.Lookup(-2076640765));
		emitter.WriteKeyword(StringTable2.Lookup(-2076611009));
		emitter.WriteKeyword(StringTable2.Lookup(-2076640705));
		emitter.WriteKeyword(StringTable2.Lookup(-2076640724));

		// Default fonts.
		StyleCollection styles = writer.GetDocument().Styles;
		FontProperties defaults = styles.GetDefaultFontProperties();
		// The ASCII font is resolved with a second string-table argument passed to
		// ResolveFontIndex; the other four defaults go through GetRunFontIndex.
		emitter.WriteKeyword(StringTable2.Lookup(-2076610861), writer.ResolveFontIndex(defaults.GetAsciiFont(), StringTable2.Lookup(-2076888949)));
		emitter.WriteKeyword(StringTable2.Lookup(-2076610900), writer.GetRunFontIndex(defaults.GetEastAsianFont()));
		emitter.WriteKeyword(StringTable2.Lookup(-2076610878), writer.GetRunFontIndex(defaults.GetHighAnsiFont()));
		emitter.WriteKeyword(StringTable2.Lookup(-2076610975), writer.GetRunFontIndex(defaults.GetBidiFont()));
		// The fifth default font is read as property 230 of the default font properties and cast
		// to FontInfo4, so that property must hold a FontInfo4.
		emitter.WriteKeyword(StringTable2.Lookup(-2076611029), writer.GetRunFontIndex((FontInfo4)styles.GetDefaultFontProperties().GetProperty(230)));
		emitter.WriteKeyword(StringTable2.Lookup(-2076640679));

		// Proofing languages are written only when the writer reports theme fonts.
		if (writer.HasThemeFonts())
			WriteProofingStates(writer);

		// The theme fonts are merged before any table writer runs, so the writers called after
		// this step see the merged font list.
		UpdateFontInfos(writer.GetDocument());

		// The list tables are written to a buffer first and output after the other tables.
		MemoryStream listTables = BufferListTables(writer);
		ColorTableWriter.Write(writer);
		TableExport.WriteTable(writer);
		StyleSheetWriter.Write(writer);
		// Flushing first puts the emitter's pending output ahead of the buffered list tables,
		// which are written straight to the underlying writer rather than through the emitter.
		emitter.Flush();
		emitter.GetWriter().WriteStream(listTables);

		EditableRangeWriter.Write(writer);
		ListWriter2.WriteItemList(writer);
		ListWriter2.WriteMapEntries(writer);

		if (writer.GetDocumentContext().HasNumbering)
			NumberingWriter2.WriteNumbering(writer);

		// The generator group goes on its own line and is written only when the save options ask
		// for it.
		if (writer.GetSaveOptions().ExportGeneratorName)
		{
			emitter.WriteNewLine();
			emitter.WriteGroup(StringTable2.Lookup(-2076640693), StringTable2.Lookup(-2076419888));
			emitter.WriteNewLine();
		}
	}

	private static void WriteProofingStates(RtfDocumentWriter4 writer)
	{
		ProofingState state = writer.GetDocument().GetSettings().ProofingState;
		WriteProofingLanguage(writer, state.SpellingProof, StringTable2.Lookup(-2076610831));
		WriteProofingLanguage(writer, state.GrammarProof, StringTable2.Lookup(-2076610848));
		WriteProofingLanguage(writer, state.StyleProof, StringTable2.Lookup(-2076614379));
	}

	private static void WriteProofingLanguage(RtfDocumentWriter4 writer, LanguageId language, string keyword)
	{
		// A language of NoProof produces no keyword, so each of the three proofing kinds is
		// optional.
		if (language != LanguageId.NoProof)
			writer.GetRtfWriter().WriteKeyword(keyword, (int)language);
	}

	private static void UpdateFontInfos(DocumentBase document)
	{
		document.FontInfos.MergeFrom(document.GetSettings().ThemeFonts.GetFontInfos());
	}

	/// <summary>
	/// Temporarily points the emitter at a memory stream, writes the list tables and list
	/// collection into it, then restores the previous writer and returns the stream.
	/// </summary>
	private static MemoryStream BufferListTables(RtfDocumentWriter4 writer)
	{
		Emitter emitter = writer.GetRtfWriter();
		// Without this flush, output still pending for the original writer would be captured in
		// the list-table buffer.
		emitter.Flush();
		IOutputWriter previousWriter = emitter.GetWriter();

		MemoryStream stream = new MemoryStream();
		emitter.SetWriter(new OutputStreamWriter(stream));

		ListTableWriter listTableWriter = new ListTableWriter();
		listTableWriter.Write(writer);
		ListCollectionWriter listWriter = new ListCollectionWriter();
		listWriter.Export(writer);

		// All list output has to reach the memory stream before the previous writer is put back.
		emitter.Flush();
		emitter.SetWriter(previousWriter);
		return stream;
	}
}
