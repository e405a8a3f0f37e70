// Stand-in for Aspose.Slides' LoadOptions: the password of a protected presentation.
namespace Aspose.Slides
{
    public class LoadOptions
    {
        public string Password { get; set; }
    }
}
