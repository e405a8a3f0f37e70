/*
 * Specializes the attached-image watermark for attachments that also carry a two-dimensional
 * position and size, and reads Width, Height, X and Y straight from the attachment. The parent
 * reported is the part passed in, while the base receives that part's content. RotateAngle and
 * UnitOfMeasurement stay at the base values of zero and points.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search
{
    [ComVisible(false)]
    public class FloatingAttachedImagePossibleWatermark<T> : AttachedImagePossibleWatermark<T> where T : Attachment, ITwoDObject
    {
        /// <summary>
        /// Kept here as well because the base class field is private; it is the same object that is
        /// passed to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T attachment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ContentPart parent;
        internal FloatingAttachedImagePossibleWatermark(ContentPart parent, RemoveOnlyListBase<T> attachments, T attachment) : base(parent.GetContent(), attachments, attachment)
        {
            this.parent = parent;
            this.attachment = attachment;
        }
        public override ContentPart Parent
        {
            get
            {
                return parent;
            }
        }
        public override double Width
        {
            get
            {
                return attachment.Width;
            }
        }
        public override double Height
        {
            get
            {
                return attachment.Height;
            }
        }
        public override double X
        {
            get
            {
                return attachment.X;
            }
        }
        public override double Y
        {
            get
            {
                return attachment.Y;
            }
        }
    }
}
