using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Document
{
	/// <summary>
	/// Represents a file type package in Diagram document formats.
	/// </summary>
	public class DiagramTypePackage : FileTypePackage
	{
		internal DiagramTypePackage(string mimeType, DiagramFormat diagramFormat, string documentFormat)
            : base(FileFormat.Diagram, mimeType, documentFormat)
		{
			// Stores the format at construction so the DiagramFormat getter has a value from then
			// on.
			Initialize(diagramFormat);
		}

        /// <summary>
        /// Gets the type of the diagram file format.
        /// </summary>
        public DiagramFormat DiagramFormat
        {
            get
            {
                // Stored as an int. If the key is missing, the getter returns the enum value 0.
                return (DiagramFormat)this.GetValue("DiagramFileFormat").ToStruct<int>(0);
            }
        }

        private void Initialize(DiagramFormat diagramFormat)
        {
            this.SetValue("DiagramFileFormat", (object)(int)diagramFormat);
        }
    }
}
