/*
 * Loads a slideshow presentation from the document's download stream and saves it as a PDF file.
 * The presentation is rendered to PDF in memory, post-processed into the target path, and the
 * document is closed afterwards. Errors from opening or saving go to the shared exception handler
 * and turn into a false result.
 */
using System;
using System.IO;

using Aspose;
using Aspose.Slides;
using Aspose.Slides.Export;

using MFilesAPI;

namespace MFiles.DocUtils
{
    public class SlideshowDocument : MFDocument
    {
        private Presentation _presentation;

        public SlideshowDocument()
        {
        }

        public override bool Open()
        {
            try
            {
                // A second Open throws inside the try block, so it is handled like any other error
                // and returns false.
                if (_open == true)
                {
                    throw new Exception("The document is already open.");
                }

                _presentation = new Presentation(DownloadStream);
                _open = true;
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
                using (MemoryStream ms = new MemoryStream())
                {
                    _presentation.Save(ms, SaveFormat.Pdf);
                    postProcessPDF(ms, path);
                }
                // Close runs on both paths, and on failure it runs before the exception is
                // handled.
                Close();
                return true;
            }
            catch (Exception e)
            {
                Close();
                handleException(e);
                return false;
            }
        }
    }
}
