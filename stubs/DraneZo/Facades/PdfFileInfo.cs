// Stand-in for the DraneZo PDF library's PdfFileInfo facade (page count through PDFsharp).
using PdfSharp.Pdf.IO;

namespace DraneZo.Facades
{
    public class PdfFileInfo
    {
        private readonly string _file;

        public PdfFileInfo(string inputFile)
        {
            _file = inputFile;
        }

        public int NumberOfPages
        {
            get { return PdfReader.Open(_file, PdfDocumentOpenMode.Import).PageCount; }
        }
    }
}
