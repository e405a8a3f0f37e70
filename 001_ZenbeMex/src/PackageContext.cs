/*
 * Drives the loading of a document part through ExecuteLoad in a fixed sequence: custom XML, chart
 * titles, the body, FinishLoad, VBA extraction, styles, the glossary part and a page-size clamp.
 * The body loop sends each child element by local name to shape import, markup reading or block
 * reading. Each block read is followed by a token-dispatcher pass. The constructor keeps the
 * document and dispatcher it hands to the base context, and ShouldSkipValidation returns false in
 * every case.
 */
using System.ComponentModel;
using ZenbeMex;
using ZenbeMex.Loading;
internal class PackageContext : ReaderContext
{
    private readonly Document document;

    private readonly TokenDispatcher dispatcher;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Document SourceDocument => document;

    internal override bool ShouldSkipValidation()
    {
        return false;
    }

    internal PackageContext(ArchiveBase tableNormalizer, ArchiveEntry coreXml, Document doc, LoadOptions loadOptions, ParseState3 docProps, DocxStyleReader convertUtil, TokenDispatcher posHelper, NumberingReader progressCallback, FieldUpdateHandler mailMerge)
        : base(tableNormalizer, coreXml, doc, loadOptions, docProps, convertUtil, posHelper, progressCallback, mailMerge)
    {
        document = doc;
        dispatcher = posHelper;
    }

    protected override void ExecuteLoad()
    {
        CustomXmlLoader.LoadCustomXmlParts(this, GetLoadOptions().WarningCallback);
        ChartTitleReader.Read(this);
        ReadBody();
        FinishLoad();
        VbaProjectExtractor.ExtractVbaProject(this);
        StyleSheetParser.Load(this);
        ReadGlossary();
        // The page-size clamp runs last, so it acts on every section the document holds after the
        // body, styles and glossary have been read.
        ClampPageSize();
    }

    private void ReadBody()
    {
        // A missing attribute falls back to string.Empty before it is compared with the lookup
        // value that turns strict mode on.
        SetStrictMode(GetReader().GetAttribute(StringTable2.Lookup(-2076887777), string.Empty) == StringTable2.Lookup(-2076722185));
        // The loop runs once per child of the current element. Elements that match neither name
        // are read as blocks, and EndBody runs once after the last child.
        while (GetReader().ReadChild(StringTable2.Lookup(-2076404908)))
        {
            string name = GetReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076357280))
            {
                ShapeImporter.Import(this);
            }
            else if (name == StringTable2.Lookup(-2076873809))
            {
                this.ReadMarkup(document);
            }
            else
            {
                ReadBlockElement();
            }
        }
        EndBody();
    }

    private void ReadBlockElement()
    {
        this.ReadBlock(document);
        // Each block read is followed by a dispatcher pass over this context.
        dispatcher.ProcessToken(this);
    }

    private void ReadGlossary()
    {
        // When no glossary part is found, no GlossaryDocument is created and the document's
        // glossary is left as it was.
        ArchiveEntry entry = this.FindPart(GetArchive(), GetRelations().GetGlossaryTarget());
        if (entry == null)
        {
            return;
        }
        // The glossary document is attached before the reader is created, because the reader is
        // built on it.
        document.GlossaryDocument = new ZenbeMex.BuildingBlocks.GlossaryDocument();
        GlossaryReader reader = BlockWriterFactory.Create(GetPackage(), entry, document.GlossaryDocument, GetLoadOptions(), document.GetContext());
        reader.Read();
        reader.FinishLoad();
    }

    /// <summary>
    /// Width and height are capped independently at 3052.8, with one warning for each value that is
    /// capped. For example, a width of 4000 and a height of 2000 become a width of 3052.8 and a
    /// height of 2000, with a single warning.
    /// </summary>
    private void ClampPageSize()
    {
        foreach (Section section in SourceDocument.Sections)
        {
            if (section.PageSetup.PageWidth > 3052.8)
            {
                section.PageSetup.PageWidth = 3052.8;
                this.AddWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, StringTable2.Lookup(-2076404923));
            }
            if (section.PageSetup.PageHeight > 3052.8)
            {
                section.PageSetup.PageHeight = 3052.8;
                this.AddWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, StringTable2.Lookup(-2076404839));
            }
        }
    }
}
