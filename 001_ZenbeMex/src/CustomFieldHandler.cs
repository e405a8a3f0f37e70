/*
 * Fills in the abstract hooks of ElementVisitor4. Three tag names are handled directly, fields are
 * finished by writing a table, and footnotes and comments are created on the builder.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Notes;

internal sealed class CustomFieldHandler : ElementVisitor4
{
    private readonly ShapeCommandWriter commandWriter;

    internal CustomFieldHandler(swa document, ServiceContext context, ParagraphFieldProcessor paragraphProcessor, ppc settings, luw reader, HyperlinkFieldWriter hyperlinkWriter, ShapeCommandWriter commandWriter, IShapeFinder shapeFinder)
        : base(document, context, paragraphProcessor, settings, reader, hyperlinkWriter, shapeFinder)
    {
        this.commandWriter = commandWriter;
    }
    #region Abstract methods
    /// <summary>
    /// Returns true when the tag is handled here and false for any other tag. The second and third
    /// names both call InsertBoundaryMarker, passing true and false respectively.
    /// </summary>
    protected override bool HandleSpecialField(string tagName, DocumentBuilder3 builder, PropertyBag4 desc)
    {
        if (tagName == StringTable.cgza(1247571007))
        {
            tvs.eifq(builder);
            return true;
        }
        if (tagName == StringTable.cgza(1247568854))
        {
            commandWriter.InsertBoundaryMarker(builder, desc, true);
            return true;
        }
        if (tagName == StringTable.cgza(1247568856))
        {
            commandWriter.InsertBoundaryMarker(builder, desc, false);
            return true;
        }
        return false;
    }

    protected override void FinishField(DocumentBuilder3 builder)
    {
        TableWriter4.WriteTable(builder);
    }

    protected override Footnote CreateFootnote(DocumentBuilder3 builder, int noteId, FootnoteType footnoteType, PropertyBag4 desc)
    {
        // desc is unused; the footnote is built from its type and id alone.
        return builder.cjix(footnoteType, noteId);
    }

    protected override Comment CreateComment(DocumentBuilder3 builder, PropertyBag4 desc)
    {
        // The comment id comes from the builder's aaux lookup, called with a fixed key and 0, and
        // not from desc.
        int commentID = builder.abfq().aaux(StringTable.cgza(1247139446), 0);
        return builder.cjiy(commentID);
    }
    #endregion
}
