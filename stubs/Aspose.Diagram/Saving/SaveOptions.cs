// Stands in for the diagram library's save options.
namespace Aspose.Diagram.Saving
{
    public class SaveOptions
    {
        public SaveOptions(SaveFileFormat saveFormat)
        {
            this.SaveFormat = saveFormat;
        }

        public SaveFileFormat SaveFormat { get; set; }
    }
}
