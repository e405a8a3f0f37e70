/*
 * Exposes an image attachment as a WatermarkableImage whose image bytes are read from and written
 * straight to the attachment's Content, so watermarking the image changes the attachment's stored
 * bytes.
 */
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Image;

namespace GalnoRas.Watermark.Common
{
    /// <summary>
    /// Represents a watermarkable image attachment.
    /// </summary>
    [ComVisible(false)]
    public class AttachmentWatermarkableImage : WatermarkableImage
    {
        private readonly Attachment attachment;

        internal AttachmentWatermarkableImage(Content content, Attachment attachment)
            : base(content)
        {
            this.attachment = attachment;
        }

        internal override void WriteBytes(byte[] imageBytes)
        {
            attachment.Content = imageBytes;
        }

        internal override byte[] ReadBytes()
        {
            // Returns the attachment's current array as is, which can be null when the attachment
            // has no content.
            return attachment.Content;
        }
    }
}
