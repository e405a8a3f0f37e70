/*
 * Saves a document as HTML. It assigns z-order offsets on the context, then runs a jeg writer over
 * the source document, output stream, file name and HTML options.
 */
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class HtmlOutputSaver : ISaveOptionsResolver
{
    public HtmlOutputSaver() : base() { }

    public SaveOutputParameters SaveHtml(SaveContext context)
    {
        context.AssignZOrderWithOffsets();
        jeg writer = new jeg(context.SourceDocument, context.outputStream, context.GetFileName(), (HtmlSaveOptions)context.saveOptions, context, null, null);
        writer.cfdo();
        return (new SaveOutputParameters(StringTable2.Lookup(-2076875072)));
    }
}
