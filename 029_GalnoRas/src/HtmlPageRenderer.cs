/*
 * Produces HTML for each page number. Subclasses supply a template string, the page body and the
 * page orientation. BuildPageHtml fills the template's placeholders, and WritePageStream writes
 * the finished text to the output as UTF-8.
 */
using System;
using System.Linq;
using System.Text;
using GalnoRas.Viewer.Options;
using System.IO;

internal abstract class HtmlPageRenderer : HtmlViewerBase
{
    protected abstract string GetOutputFileName();
    protected abstract PageOrientation GetPageState(int pageNumber);
    protected abstract string GetPageContent(int pageNumber);
    protected HtmlPageRenderer(IViewerDocument document, HtmlViewOptions options) : base(document, options)
    {
    }
    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        StreamTextWriter.WriteUtf8(BuildPageHtml(pageNumber), output);
    }
    private string BuildPageHtml(int pageNumber)
    {
        // The string from GetOutputFileName serves as the template. Its four placeholders are
        // replaced in turn by the content, the formatted page id, the class attribute and the
        // ResourceLoader setting text. Because the content goes in first, any of the later
        // placeholder strings inside it would be replaced as well.
        string content = GetPageContent(pageNumber);
        String pageId = String.Format(StringTable.Lookup(678689610), pageNumber);
        // The class list starts from a fixed base class. When RenderResponsive is set, the
        // orientation class is appended directly after it.
        StringBuilder classNames = new StringBuilder(StringTable.Lookup(678689627));
        if (HtmlOptions.RenderResponsive)
        {
            classNames.Append(GetPageClass(pageNumber));
        }
        String classAttribute = String.Format(StringTable.Lookup(678689196), classNames.ToString());
        return GetOutputFileName().Replace(StringTable.Lookup(678689175), content).Replace(StringTable.Lookup(678689255), pageId).Replace(StringTable.Lookup(678689265), classAttribute).Replace(StringTable.Lookup(678689218), ResourceLoader.ReadTextSetting());
    }
    private String GetPageClass(int pageNumber)
    {
        PageOrientation orientation = GetPageState(pageNumber);
        // Portrait and Landscape each get their own class; any other orientation gets a third.
        string pageClass = (orientation == PageOrientation.Portrait) ? StringTable.Lookup(678688768) : ((orientation == PageOrientation.Landscape) ? StringTable.Lookup(678689236) : StringTable.Lookup(678690634));
        return pageClass;
    }
}
