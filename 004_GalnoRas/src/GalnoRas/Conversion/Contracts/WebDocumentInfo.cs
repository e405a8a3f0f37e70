using System.IO;
using ZenbeMex;
using System.Text;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains a description of a web document.
    /// </summary>
    [ComVisible(false)]
    public class WebDocumentInfo : DocumentInfo
    {
        /// <summary>
        /// web document info constructor
        /// </summary>
        internal WebDocumentInfo(Stream stream, FileType fileType, long size) : base(fileType, size)
        {
            // Detection reads the given stream; of the detected format information only the
            // encoding is kept.
            var formatInfo = FileFormatUtil.DetectFileFormat(stream);
            Encoding = formatInfo.Encoding;
        }

        /// <summary>
        /// Gets the web document encoding.
        /// </summary>
        public Encoding Encoding { get; }
    }
}
