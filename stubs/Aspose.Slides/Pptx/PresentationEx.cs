// Stand-in for the older Aspose.Slides.Pptx.PresentationEx: the same .pptx-backed presentation under its old name.
namespace Aspose.Slides.Pptx
{
    public class PresentationEx : Presentation
    {
        public PresentationEx(string path)
            : base(path)
        {
        }
    }
}
