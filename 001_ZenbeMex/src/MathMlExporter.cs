/*
 * Exports a single OfficeMath node by placing it in a new empty document, writing that document
 * with a WordML writer into memory and returning the bytes, optionally re-encoded to UTF-8. The
 * same class is also the visitor run over that document. VisitDocumentStart creates the field
 * tracker and bookmark registry, the field and bookmark callbacks feed them, and VisitDocumentEnd
 * completes both. The start callback must therefore run before any other callback.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Math;
using ZenbeMex.Saving;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class MathMlExporter : DocumentVisitor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FieldStateTracker fieldTracker;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BookmarkRegistry bookmarkRegistry;

    public MathMlExporter()
    {
    }

    internal static byte[] ExportOfficeMath(OfficeMath officeMath, bool convertToUtf8)
    {
        Document document = new Document(DocumentOptions.Empty);
        // The node goes into the first paragraph of the new document's first section, so the saved
        // output holds only this node.
        document.FirstSection.Body.FirstParagraph.AppendNode(officeMath);
        MemoryStream stream = new MemoryStream();
        WordMlWriter writer = new WordMlWriter();
        writer.SetSecondaryPass(true);
        SaveContext context = new SaveContext(document, stream, string.Empty, SaveOptions.CreateSaveOptions(SaveFormat.WordML));
        MathMlExporter exporter = new MathMlExporter();
        // Traversal runs before SaveHtml. The exporter is a fresh instance, so its tracker and
        // registry exist only for this pass.
        document.Accept(exporter);
        ((ISaveOptionsResolver)writer).SaveHtml(context);
        if (convertToUtf8)
        {
            // When the node reports no source encoding, code page 1251 is assumed. The bytes are
            // converted to UTF-8 without a byte order mark.
            return Encoding.Convert(officeMath.GetSourceEncoding() ?? Encoding.GetEncoding(1251), new UTF8Encoding(false), stream.ToArray());
        }
        return stream.ToArray();
    }

    public override VisitorAction VisitDocumentStart(Document doc)
    {
        fieldTracker = new FieldStateTracker(null, SaveFormat.WordML);
        bookmarkRegistry = new BookmarkRegistry(null, true);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitDocumentEnd(Document doc)
    {
        fieldTracker.Complete();
        bookmarkRegistry.Complete();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldStart(FieldStart fieldStart)
    {
        fieldTracker.Process(fieldStart);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
    {
        fieldTracker.Process(fieldSeparator);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
    {
        fieldTracker.Process(fieldEnd);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
    {
        bookmarkRegistry.Register(bookmarkStart, StoryType.MainText);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
    {
        bookmarkRegistry.Register(bookmarkEnd, StoryType.MainText);
        return VisitorAction.Continue;
    }
}
