/*
 * Returns a node's plain text by running a new TxtExporter with the stored save options, which the
 * parameterless constructor creates fresh. For a Document, the PlainText flag is set on its
 * settings first, and nothing here clears it.
 */
using ZenbeMex.Saving;

internal sealed class TextExporter : INodeText
{
    private readonly TxtSaveOptions saveOptions;

    internal TextExporter()
    {
        saveOptions = new TxtSaveOptions();
    }

    internal TextExporter(TxtSaveOptions txtSaveOptions)
    {
        saveOptions = txtSaveOptions;
    }

    public string GetNodeText(ZenbeMex.Node node)
    {
        TxtExporter exporter = new TxtExporter();
        ZenbeMex.Document doc = node as ZenbeMex.Document;
        if (doc != null)
            doc.GetSettings().SetFlag(HandlerInfo.PlainText);

        return exporter.Export(node, saveOptions);
    }
}
