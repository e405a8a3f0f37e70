// Stand-in for Aspose.Slides.Export.SaveFormat: the formats the callers save to.
namespace Aspose.Slides.Export
{
    public enum SaveFormat
    {
        Pptx,
        Pdf
    }
}
