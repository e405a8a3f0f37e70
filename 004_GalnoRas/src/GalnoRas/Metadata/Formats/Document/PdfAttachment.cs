using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents the file attachment package.
    /// </summary>
    [ComVisible(false)]
    public class PdfAttachment : CustomPackage
    {
        /// <summary>
        /// Gets the attachment file name.
        /// </summary>
        public string Name => GetValue("AttachmentName").ToClass<string>();

        /// <summary>
        /// Each setter writes the key its getter reads. Changing a key on one side only leaves the
        /// getter returning the unset value.
        /// </summary>
        internal void SetName(string value)
        {
            SetValue("AttachmentName", value);
        }

        /// <summary>
        /// Gets the attachment file description.
        /// </summary>
        public string Description => GetValue("AttachmentDescription").ToClass<string>();

        internal void SetDescription(string value)
        {
            SetValue("AttachmentDescription", value);
        }

        /// <summary>
        /// Gets the attachment mime type.
        /// </summary>
        public string MimeType => GetValue("AttachmentMimeType").ToClass<string>();

        /// <summary>
        /// Only the string is stored here, with no check on the MIME type format.
        /// </summary>
        internal void SetMimeType(string value)
        {
            SetValue("AttachmentMimeType", value);
        }
    }
}
