/*
 * Converts a diagram into a PDF file in two steps: Open loads the diagram from DownloadStream into
 * _diagram, and SaveToFile renders it to PDF in memory, hands that stream with the target path to
 * postProcessPDF, and then closes the document. Open has to run first, because SaveToFile uses
 * _diagram.
 */
using System;
using System.IO;
using MFilesAPI;

namespace MFiles.DocUtils
{
    /// <summary>
    /// Diagram document converter implementation.
    /// Converts Visio documents into PDF format files.
    /// </summary>
    public class DiagramDocument : MFDocument
    {
        private Aspose.Diagram.Diagram _diagram;

        public DiagramDocument()
        {
        }

        public override bool Open()
        {
            // open the document.
            try
            {
                // A second Open without a Close in between is refused, so an already loaded
                // diagram is not silently replaced.
                if (this._open)
                {
                    throw new Exception("The document is already open.");
                }

                this._diagram = new Aspose.Diagram.Diagram(this.DownloadStream);
                this._open = true;
            }
            catch (Exception e)
            {
                handleException(e);
                return false;
            }
            return true;
        }

        public override void UpdateProperties(PropertyValues properties)
        {
        }

        public override bool SaveToFile(string path)
        {
            try
            {
                using (var stream = new MemoryStream())
                {
                    this._diagram.Save(stream, Aspose.Diagram.SaveFileFormat.PDF);

                    this.postProcessPDF(stream, path);
                }
                this.Close();

                return true;
            }
            catch (Exception e)
            {
                // Close runs before handleException, so the document is closed even if
                // handleException throws.
                this.Close();
                this.handleException(e);
                return false;
            }
        }
    }
}
