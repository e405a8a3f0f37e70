/*
 * Renders pages of a PostScript image as CAD pages: bounds come from each page's Recalculate, and
 * each new page is filled with the children of a copy of the source page made by saving it to and
 * loading it from a memory stream. Pen options are passed to DashPatternHelper.
 */
using System.IO;
using ZenviNor.FileFormats.PostScript;
using ZenviNor.ImageOptions;

internal sealed class PostScriptLoader : CadPageRenderer
{
    private PostScriptImage GetPostScriptImage()
    {
        return (PostScriptImage)this.GetSourceImage();
    }

    internal override void ApplyPenOptions(PenOptions options)
    {
        DashPatternHelper.SetPenOptions(options);
    }

    protected override bool GetPageBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
    {
        // min starts at the largest and max at the smallest doubles so any real coordinate folded
        // in narrows them; the method always reports success.
        min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
        max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
        this.GetPostScriptImage().Pages[pageIndex].Recalculate(ref min, ref max, null, false);
        return true;
    }

    protected override VisitableNode2 CreatePage(int pageIndex)
    {
        VisitableNode2 page = new VisitableNode2();
        ToleranceValue source = this.GetPostScriptImage().Pages[pageIndex];
        MemoryStream memoryStream = new MemoryStream();
        try
        {
            StreamImageIO imageIO = new StreamImageIO();
            imageIO.Save(memoryStream, (NodeBase5)source);
            memoryStream.Seek(0L, SeekOrigin.Begin);
            source = (ToleranceValue)imageIO.Load(memoryStream);
        }
        finally
        {
            memoryStream.Dispose();
        }
        // Children are added starting from the last, and cancellation is checked before each one.
        for (int i = source.ChildCount() - 1; i >= 0; i--)
        {
            this.GetCancellationToken().ThrowIfCancellationRequested();
            page.AddChild(source[i]);
        }
        return page;
    }

    protected override ImageFormatKind2 GetPageOrientation()
    {
        return ImageFormatKind2.Postscript;
    }
}
