/*
 * Represents an image attachment found in a content object as a possible watermark. It reports
 * zero position, size and rotation in points. It builds its watermarkable image lazily from the
 * content and attachment, and Detach removes the attachment from the list it was found in.
 * Subclasses can override the geometry, as the floating variant does.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Image;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search
{
    [ComVisible(false)]
    public abstract class AttachedImagePossibleWatermark<T> : PossibleWatermark where T : Attachment
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T attachment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly RemoveOnlyListBase<T> attachments;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Content content;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttachmentWatermarkableImage watermarkableImage;
        /// <summary>
        /// attachments must be the list that holds attachment, because Detach later removes the
        /// attachment from exactly this list.
        /// </summary>
        internal AttachedImagePossibleWatermark(Content content, RemoveOnlyListBase<T> attachments, T attachment)
        {
            this.content = content;
            this.attachments = attachments;
            this.attachment = attachment;
        }
        public override ContentPart Parent
        {
            get
            {
                return content;
            }
        }
        public override double Width
        {
            get
            {
                return 0.0;
            }
        }
        public override double Height
        {
            get
            {
                return 0.0;
            }
        }
        public override double X
        {
            get
            {
                return 0.0;
            }
        }
        public override double Y
        {
            get
            {
                return 0.0;
            }
        }
        public override double RotateAngle
        {
            get
            {
                return 0.0;
            }
        }
        public override UnitOfMeasurement UnitOfMeasurement
        {
            get
            {
                return UnitOfMeasurement.Point;
            }
        }
        /// <summary>
        /// Creates the image wrapper on the first call and returns the same instance afterwards;
        /// content and attachment are readonly fields, so the cached wrapper is always built from
        /// the same pair.
        /// </summary>
        internal override WatermarkableImage GetWatermarkableImage()
        {
            if (watermarkableImage == null)
            {
                watermarkableImage = new AttachmentWatermarkableImage(content, attachment);
            }
            return watermarkableImage;
        }
        /// <summary>
        /// Removes the attachment from the list passed in at construction; the cached image wrapper
        /// is left as it is.
        /// </summary>
        internal override void Detach()
        {
            attachments.Remove(attachment);
        }
    }
}
