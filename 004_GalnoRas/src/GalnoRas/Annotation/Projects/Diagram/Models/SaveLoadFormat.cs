/*
 * Pairs an Aspose.Diagram load file format with a save file format.
 */
using Aspose.Diagram;

namespace GalnoRas.Annotation.Projects.Diagram.Models
{
    public class SaveLoadFormat
    {
        public LoadFileFormat LoadFormat { get; set; }
        public SaveFileFormat SaveFormat { get; set; }
    }
}
