/*
 * Specializes BoolParser's note handling. No note name is ever allowed, a reset goes to
 * TableHelper, footnotes are built on the writer's document and inserted through the shared
 * NodeListener, and comments come from FieldWriter2.
 */
using ZenbeMex;
using ZenbeMex.Notes;

internal sealed class DocumentNoteBuilder : BoolParser
{
    internal DocumentNoteBuilder(TokenHandlerBase2 tokenHandler, WordMlConverter converter, ParagraphReader paragraphReader, FieldReader fieldReader, ContextHolder contextHolder, SectionReader sectionReader, IShapeFinder shapeFinder) : base(tokenHandler, converter, paragraphReader, fieldReader, contextHolder, sectionReader, shapeFinder)
    {
    }

    /// <summary>
    /// Returns false whatever the name, writer or font.
    /// </summary>
    protected override bool IsNoteAllowed(string name, DocumentWriter3 writer, FontProperties font) => false;

    protected override void ResetNoteState(DocumentWriter3 writer) => TableHelper.Reset(writer);

    protected override Footnote CreateFootnote(DocumentWriter3 writer, int index, FootnoteType type, FontProperties font)
    {
        var footnote = new Footnote(writer.GetDocument(), type, true, null, font);
        // The footnote is inserted before it is returned, so callers receive a node already placed
        // in the output.
        NodeListener.GetInstance().InsertNode(writer, footnote);
        return footnote;
    }

    protected override Comment CreateComment(DocumentWriter3 writer, FontProperties font) => FieldWriter2.CreateComment(font, writer);
}
