/*
 * Turns an editable document into plain text: its content is written to memory as UTF-8, loaded as
 * HTML into a Document, then saved as text using settings taken from TextSaveOptions.
 */
using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Editor;
using GalnoRas.Editor.Options;
using System.IO;
using System.Text;

internal static class DocumentTextSaver
{
    internal static void SaveAsText(EditableDocument updated, Stream output, TextSaveOptions options)
    {
        Document document;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (StreamWriter streamWriter = new StreamWriter(memoryStream, Encoding.UTF8))
            {
                streamWriter.Write(updated.GetContent());
                streamWriter.Flush();
                // Rewinds the stream so the Document reads the content from the start.
                memoryStream.Position = 0L;
                // The Document is constructed while the memory stream is still open.
                document = new Document(memoryStream, HtmlLoadOptionsBuilder.CreateHtmlLoadOptions(updated, LicenseState3.DefaultResources.CheckStatus()));
            }
        }
        // A null encoding falls back to UTF-8, and list levels are indented with one no-break
        // space.
        document.Save(output, new TxtSaveOptions
        {
            SaveFormat = SaveFormat.Text,
            AddBidiMarks = options.AddBidiMarks,
            Encoding = (options.Encoding ?? Encoding.UTF8),
            PreserveTableLayout = options.PreserveTableLayout,
            ListIndentation = { Count = 1, Character = '\u00A0' }
        });
    }
}
