/*
 * Base for a shape on a presentation slide, exposing its name, alternative text, id, z-order,
 * hyperlinks and geometry through the wrapped slide shape. Setting the position first clears the
 * position lock on auto shapes and picture frames. Setting the size turns off text autofit and
 * clears aspect-ratio locks. Page numbers are reported only for shapes on regular slides.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Slides;
using GalnoRas.Watermark.Search;

namespace GalnoRas.Watermark.Contents.Presentation
{
    [ComVisible(false)]
    public abstract class PresentationBaseShape : ShapeSearchAdapter, ITwoDObject, IPresentationHyperlinkContainer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PresentationBaseSlide slide;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PresentationImageFillFormat imageFillFormat;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IShape shape;

        public PresentationBaseSlide Presentation => slide;

        public PresentationImageFillFormat ImageFillFormat => imageFillFormat;

        private void SetPresentation(PresentationBaseSlide presentation)
        {
            slide = presentation;
        }

        private void SetImageFillFormat(PresentationImageFillFormat format)
        {
            imageFillFormat = format;
        }

        public string Name => GetShape().Name;

        public string AlternativeText
        {
            get
            {
                IShape obj = GetShape();
                string alternativeText = obj.AlternativeText;
                return alternativeText;
            }
            set
            {
                IShape shape = GetShape();
                // A null value is stored as an empty string.
                string empty = value ?? string.Empty;
                shape.AlternativeText = empty;
            }
        }

        public uint Id => GetShape().UniqueId;

        public int ZOrderPosition => GetShape().ZOrderPosition;

        internal IShape GetShape()
        {
            return shape;
        }

        private void SetShape(IShape shape)
        {
            this.shape = shape;
        }

        public string GetHyperlink(PresentationHyperlinkActionType actionType)
        {
            // Both hyperlink accessors pass the action type through to the helper, so each action
            // type has its own link.
            return HyperlinkHelper.GetHyperlinkUrl(GetShape(), actionType);
        }

        public void SetHyperlink(PresentationHyperlinkActionType actionType, string url)
        {
            HyperlinkHelper.SetHyperlinkChecked(GetShape(), url, actionType);
        }

        internal override int? GetPageNumber()
        {
            // Only a base slide that is an ISlide has a slide number; for any other kind the
            // result is null.
            ISlide val = Presentation.GetBaseSlide() as ISlide;
            return val?.SlideNumber;
        }

        public double X
        {
            get
            {
                return GetShape().X;
            }
            set
            {
                // A moved shape is left with its position lock cleared, and the value is narrowed
                // to float, so any precision beyond float is lost.
                UnlockPosition(GetShape());
                GetShape().X = (float)value;
            }
        }

        public double Y
        {
            get
            {
                return GetShape().Y;
            }
            set
            {
                UnlockPosition(GetShape());
                GetShape().Y = (float)value;
            }
        }

        public double Width
        {
            get
            {
                return GetShape().Width;
            }
            set
            {
                // Negative sizes are rejected, while zero is allowed.
                ArgumentGuard2.RequireGreaterThanOrEqual("value", value, 0.0);
                // Resizing clears text autofit and the aspect-ratio lock first, so width and
                // height can be set independently.
                PrepareForResize(GetShape());
                GetShape().Width = (float)value;
            }
        }

        public double Height
        {
            get
            {
                return GetShape().Height;
            }
            set
            {
                ArgumentGuard2.RequireGreaterThanOrEqual("value", value, 0.0);
                PrepareForResize(GetShape());
                GetShape().Height = (float)value;
            }
        }

        /// <summary>
        /// Turning autofit off stops the text frame from resizing the shape to fit its text. The
        /// aspect-ratio lock is cleared for both auto shapes and picture frames, and other shape
        /// types are left as they are.
        /// </summary>
        private static void PrepareForResize(IShape shape)
        {
            IAutoShape autoShape = shape as IAutoShape;
            if (autoShape != null)
            {
                autoShape.TextFrame.TextFrameFormat.AutofitType = TextAutofitType.None;
                if (autoShape.AutoShapeLock.AspectRatioLocked)
                {
                    autoShape.AutoShapeLock.AspectRatioLocked = false;
                }
            }
            IPictureFrame pictureFrame = shape as IPictureFrame;
            if (pictureFrame != null && pictureFrame.PictureFrameLock.AspectRatioLocked)
            {
                pictureFrame.PictureFrameLock.AspectRatioLocked = false;
            }
        }

        /// <summary>
        /// Only auto shapes and picture frames have their position lock cleared; for any other
        /// shape type the move goes ahead with no change to locks.
        /// </summary>
        private static void UnlockPosition(IShape shape)
        {
            IAutoShape autoShape = shape as IAutoShape;
            if (autoShape != null && autoShape.AutoShapeLock.PositionLocked)
            {
                autoShape.AutoShapeLock.PositionLocked = false;
            }
            IPictureFrame pictureFrame = shape as IPictureFrame;
            if (pictureFrame != null && pictureFrame.PictureFrameLock.PositionLocked)
            {
                pictureFrame.PictureFrameLock.PositionLocked = false;
            }
        }
    }
}
