/*
 * Holds two types. TextMeasureLoader handles OpenDocument text-measure objects: it widens the page
 * by the measured text width and, for the Unit or Gap kinds, draws a fixed table string; it
 * ignores all other objects. RenderState carries a flag, a writer state and a Codec2 resource, and
 * on disposal it releases only the resource.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
internal sealed class TextMeasureLoader : StyledObjectHandler
{
    public TextMeasureLoader() { }

    protected override void ProcessObject(OdRasterizationContext context, OdObject odObject)
    {
        var textMeasure = odObject as OdTextMeasure;
        if (textMeasure == null)
        {
            return;
        }
        TextFont font = OpenDocumentRenderHelper.CreateFont(textMeasure.Style.Font);
        // Each handled object adds its text width to the page width and leaves the height
        // unchanged, so repeated objects accumulate width. The width is measured from the object's
        // own text, not from the string drawn below.
        context.SetPageSize(new SizeF(context.GetPageSize().Width + font.MeasureText(textMeasure.Text).Width, context.GetPageSize().Height));
        if (textMeasure.Kind == OdMeasureTextKind.Unit || textMeasure.Kind == OdMeasureTextKind.Gap)
        {
            // For these two kinds a fixed string is drawn with the object's font, colour, line
            // height and space-before settings.
            context.GetRasterizer().DrawText(StringTable.GetString(1522931482), font, textMeasure.Style.TextColor, textMeasure.Style.LineHeight, textMeasure.Style.SpaceBefore, false);
        }
    }
}
internal sealed class RenderState : System.IDisposable
{
    private bool flag;
    private WriterState context;
    private Codec2 resource;
    public RenderState() { }

    public bool GetFlag()
    {
        return flag;
    }

    public void SetFlag(bool value)
    {
        flag = value;
    }

    public WriterState GetContext()
    {
        return context;
    }

    public void SetContext(WriterState value)
    {
        context = value;
    }

    public Codec2 GetResource()
    {
        return resource;
    }

    public void SetResource(Codec2 value)
    {
        resource = value;
    }
    /// <summary>
    /// Only the Codec2 resource is disposed; the field keeps its reference, and the writer state is
    /// left as it is.
    /// </summary>
    public void Dispose()
    {
        var current = GetResource();
        if (current != null)
        {
            current.Dispose();
        }
    }
}
