/*
 * Writes an OOXML package. CreateMainPart supplies the main part, and WritePackage then writes, in
 * fixed order, custom XML parts, the document body, the VBA project, auxiliary parts, the glossary
 * and the theme. The main part's content type follows the save format. If the TempFileStore given
 * at construction holds data, that data becomes the main part's content. WriteThemeContent is
 * static so any WriteContext can use it.
 */
using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Themes;

internal sealed class PackageSaver : WriteContext
{
    internal PackageSaver(OoxmlSaveContext d, TempFileStore e) : base(d, d.GetDocument(), d.GetOutput())
    {
        this.templateStore = e;
    }

    protected override DocumentSource3 CreateMainPart()
    {
        DocumentSource3 psc = this.GetPackage().AddPart(null, StringTable.GetString(1247641177), this.GetMainContentType(), this.GetContentTypes().GetMainPartType());
        if (this.templateStore.HasData())
        {
            psc.SetData(this.templateStore.GetData());
        }
        return psc;
    }

    private string GetMainContentType()
    {
        // Each package format shares one content type with its flat single-file counterpart; any
        // other format throws.
        switch (this.GetSource().GetSaveFormat())
        {
            case ZenbeMex.SaveFormat.Docx:
            case ZenbeMex.SaveFormat.FlatOpc:
                return StringTable.GetString(1247276627);
            case ZenbeMex.SaveFormat.Docm:
            case ZenbeMex.SaveFormat.FlatOpcMacroEnabled:
                return StringTable.GetString(1247035224);
            case ZenbeMex.SaveFormat.Dotx:
            case ZenbeMex.SaveFormat.FlatOpcTemplate:
                return StringTable.GetString(1247035149);
            case ZenbeMex.SaveFormat.Dotm:
            case ZenbeMex.SaveFormat.FlatOpcTemplateMacroEnabled:
                return StringTable.GetString(1247035028);
        }
        throw new System.InvalidOperationException(StringTable.GetString(1247641152));
    }

    protected override void WritePackage()
    {
        CustomXmlPartExporter.ExportCustomXmlParts(this);
        this.WriteDocumentPart();
        VbaMacroWriter.WriteVbaProject(this);
        AuxiliaryPartWriter.Write(this);
        this.WriteGlossary();
        this.WriteDocumentTheme();
    }

    private void WriteDocumentPart()
    {
        ZenbeMex.Document document = this.GetSource().Document;
        // The notifier exists only while this part is written and is finished and cleared after
        // the document end.
        this.savingNotifier = new SavingNotifier(document, this.GetSaveOptions(), ZenbeMex.Saving.SavingStageType.Saving);
        DocumentWriter boq = this.GetWriter();
        boq.WriteSection(StringTable.GetString(1247641122));
        // Strict compliance adds one root attribute, and the generator comment is written only
        // when the save options ask for it.
        if (this.GetComplianceMode() == ExportMode3.Strict)
        {
            boq.WriteAttribute(StringTable.GetString(1247641105), StringTable.GetString(1247652976));
        }
        if (this.GetSaveOptions().ExportGeneratorName)
        {
            boq.WriteComment(string.Format(StringTable.GetString(1247641093), StringTable.GetString(1247641068)));
        }
        BackgroundShapeWriter.WriteBackground(this);
        // The same name opens and closes the body element. The background comes before it, and the
        // final section's properties, when present, come inside it after all nodes.
        boq.WriteStartElement(StringTable.GetString(1247641024));
        this.WriteNodes(document);
        if (this.GetFinalSection().HasSectionProperties())
        {
            SectionPropertiesWriter.Write(this.GetFinalSection(), this);
        }
        boq.WriteEndElement(StringTable.GetString(1247641024));
        boq.WriteEndDocument();
        this.savingNotifier.Finish();
        this.savingNotifier = null;
    }

    private void WriteGlossary()
    {
        ZenbeMex.CompositeNode glossaryDocument = this.GetSource().Document.GlossaryDocument;
        // A missing or childless glossary writes nothing.
        if (glossaryDocument == null || !glossaryDocument.HasChildNodes)
        {
            return;
        }
        new GlossaryWriter(this.GetGlossaryContext()).Save();
    }

    private void WriteDocumentTheme()
    {
        PackageSaver.WriteThemeContent(this.GetSource().Document.GetTheme(), this, false);
    }

    internal static void WriteThemeContent(ZenbeMex.Themes.Theme d, WriteContext e, bool x)
    {
        if (d == null)
        {
            return;
        }
        string contentType;
        DocumentSource3 psc;
        // x chooses the alternate theme, which changes the part name, the content type, the
        // relationship format, and the parent part (the current writer's part instead of the main
        // part).
        string partName = x ? StringTable.GetString(1247640957) : StringTable.GetString(1247641011);
        contentType = (x ? e.GetContentTypes().GetAltThemeContentType() : e.GetContentTypes().GetThemeContentType());
        // The index GetNextPartIndex returns for this content type is formatted into the
        // relationship string.
        int num = e.GetNextPartIndex(contentType);
        string relationshipType = x ? string.Format(StringTable.GetString(1247640862), num) : string.Format(StringTable.GetString(1247640887), num);
        DocumentSource3 psc2 = x ? e.GetWriter().GetSourceDocument() : e.GetMainPart();
        // A modified theme, or one whose namespace differs from the DrawingML main namespace for
        // the current compliance mode, is re-serialized; otherwise its source part's bytes are
        // copied unchanged.
        if (d.IsModified() || d.GetNamespaceUri() != NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, e.GetComplianceMode() == ExportMode3.Strict))
        {
            DocumentWriter boq;
            string item;
            boq = e.CreatePartWriter(psc2, relationshipType, partName, contentType, out item);
            psc = boq.GetSourceDocument();
            // Pushing the part writer makes ThemeWriter write into the new part, and popping
            // restores the previous writer.
            e.PushWriter(boq);
            ThemeWriter.WriteTheme(e, d, x);
            e.PopWriter();
        }
        else
        {
            psc = e.GetPackage().AddPart(psc2, relationshipType, partName, contentType);
            psc.SetData(d.GetSourcePart().GetData());
        }
        // Both paths copy the source part's related parts onto the new part.
        WriteContext.CopyRelatedParts(d.GetSourcePart(), d.GetSourceRelationships(), psc, e);
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public ZenbeMex.Document SourceDocument
    {
        get
        {
            return (ZenbeMex.Document)this.GetSourceNode();
        }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly TempFileStore templateStore;
}
