namespace GalnoRas.Watermark.Contents.Diagram
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Aspose.Diagram;
    using Image;
    using Search;

    /// <summary>
    /// DiagramShape class represents shape on diagram pages
    /// </summary>
    [ComVisible(false)]
    public class DiagramShape : ShapeSearchAdapter, IRotatableTwoDObject, ITwoDObject
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramWatermarkableImage image;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramFormattedTextFragmentCollection formattedTextFragments;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramHyperlinkCollection hyperlinks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramPage page;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Shape nativeShape;
        /// <summary>
        /// Only foreign data of these kinds is offered as an image. Other foreign data leaves Image
        /// null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<ForeignType> imageForeignTypes = new List<ForeignType>
        {
            ForeignType.MetaFile,
            ForeignType.Bitmap,
            ForeignType.EnhMetaFile
        };

        /// <summary>
        /// The shape keeps the page it was created for. All unit conversions use that page's scale.
        /// </summary>
        internal DiagramShape(Shape shape, DiagramPage DiagramPage)
        {
            SetNativeShape(shape);
            SetPage(DiagramPage);
        }

        /// <summary>
        /// Gets the parental page of that shape. Read-only.
        /// </summary>
        /// <value>The parent page.</value>
        public DiagramPage Page => page;

        private void SetPage(DiagramPage VsdPage)
        {
            page = VsdPage;
        }

        /// <summary>
        /// The same 1-based number as the owning page.
        /// </summary>
        [SpecialName]
        internal override int? GetPageNumber() => Page.GetPageLimit();
        /// <summary>
        /// Gets or sets the shape width. Read-write.
        /// </summary>
        /// <value>The shape width in Watermark content units</value>
        public double Width { get => Page.ToDisplayUnits(GetNativeShape().XForm.Width); set => GetNativeShape().XForm.Width = Page.ToNativeUnits(value); }
        /// <summary>
        /// Gets or sets the shape height. Read-write.
        /// </summary>
        /// <value>The shape height in Watermark content units</value>
        public double Height { get => Page.ToDisplayUnits(GetNativeShape().XForm.Height); set => GetNativeShape().XForm.Height = Page.ToNativeUnits(value); }
        /// <summary>
        /// Gets or sets the X position of the shape. Read-write.
        /// </summary>
        /// <value>The X position of the shape in Watermark content units</value>
        public double X { get => Page.ToDisplayUnits(GetNativeShape().XForm.PinX); set => GetNativeShape().XForm.PinX = Page.ToNativeUnits(value); }
        /// <summary>
        /// Gets or sets the Y position of the shape. Read-write.
        /// </summary>
        /// <value>The Y position of the shape in Watermark content units</value>
        public double Y { get => Page.ToDisplayUnits(GetNativeShape().XForm.PinY); set => GetNativeShape().XForm.PinY = Page.ToNativeUnits(value); }
        /// <summary>
        /// Gets or sets the rotate angle of the shape. Read-write.
        /// </summary>
        /// <value>The rotate angle of the shape in Watermark content units</value>
        public double RotateAngle { get => -MathHelpers2.ToDegrees(GetNativeShape().XForm.Angle.Value); set => GetNativeShape().XForm.Angle.Value = -MathHelpers2.ToRadians(value); }
        /// <summary>
        /// Gets or sets the text content of the shape. Read-write.
        /// </summary>
        /// <value>The text content of the shape</value>
        public string Text { get => FormattedTextFragments.GetText(); set => FormattedTextFragments.SetText(value); }
        /// <summary>
        /// Gets the formatted text fragments of the shape. Read-only.
        /// </summary>
        /// <value>The formatted text fragments of the shape.</value>
        public FormattedTextFragmentCollection FormattedTextFragments => formattedTextFragments ?? (formattedTextFragments = new DiagramFormattedTextFragmentCollection(Page, this));
        /// <summary>
        /// Gets or sets the image of the shape. Read-write.
        /// </summary>
        /// <value>The image of the shape.</value>
        public DiagramWatermarkableImage Image
        {
            get
            {
                // The image is created lazily, and only when every condition holds. While any
                // condition fails, nothing is cached, so each get checks the conditions again.
                if (image == null && imageForeignTypes.Contains(GetNativeShape().ForeignData.ForeignType) && GetNativeShape().Type == TypeValue.Foreign && GetNativeShape().ForeignData.ImageData != null && GetNativeShape().ForeignData.Value != null)
                    image = new DiagramWatermarkableImage(GetNativeShape().ForeignData, Page.GetContent2());
                return image;
            }
            set
            {
                // The evaluation limit is checked before any part of the shape changes.
                EvaluationLimits.ValidatePartChange();
                // Only foreign shapes can take an image. For any other type the guard is called
                // and the shape is left unchanged.
                if (GetNativeShape().Type != TypeValue.Foreign)
                {
                    ArgumentGuard2.ThrowImageNotSettable();
                    return;
                }

                // Detaches the current image from the foreign data before a new one is attached.
                if (image != null)
                {
                    image.RemoveForeignData(GetNativeShape().ForeignData);
                }
                if (value != null)
                {
                    // The new image is bound to the document content and to this shape's foreign
                    // data before it is cached.
                    value.AttachContent(Page.GetContent2());
                    value.AttachForeignData(GetNativeShape().ForeignData);
                }
                else GetNativeShape().ForeignData.Value = null;
                // After a null assignment the foreign data value is null, so later reads return
                // null until a new image is set.
                image = value;

            }
        }
        /// <summary>
        /// Gets the unique shape id.
        /// </summary>
        /// <value>The shape id.</value>
        public long Id => GetNativeShape().ID;
        /// <summary>
        /// Gets the shape name. Read-only.
        /// </summary>
        /// <value>The shape name.</value>
        public string Name => GetNativeShape().Name;
        /// <summary>
        /// Gets the shape hyperlinks collection.
        /// </summary>
        /// <value>The shape hyperlinks collection.</value>
        public DiagramHyperlinkCollection Hyperlinks => hyperlinks ?? (hyperlinks = new DiagramHyperlinkCollection(GetNativeShape().Hyperlinks));
        /// <summary>
        /// The shape collection uses this native shape to find the collection it must be removed
        /// from.
        /// </summary>
        internal Shape GetNativeShape()
        {
            return nativeShape;
        }

        private void SetNativeShape(Shape shape)
        {
            nativeShape = shape;
        }

        /// <summary>
        /// The search adapter hooks below go through the public properties, so lazy creation and
        /// the Image setter checks apply to search operations too.
        /// </summary>
        internal override FormattedTextFragmentCollection GetFormattedFragments()
        {
            return FormattedTextFragments;
        }

        internal override WatermarkableImage GetWatermarkableImage()
        {
            return Image;
        }

        /// <summary>
        /// Null data removes the image. Other data is wrapped in a new image. Either way the Image
        /// setter runs, with its evaluation and shape-type checks.
        /// </summary>
        internal override void SetData(byte[] data)
        {
            DiagramWatermarkableImage DiagramWatermarkableImage;
            if (data != null)
                DiagramWatermarkableImage = new DiagramWatermarkableImage(data);
            else
                DiagramWatermarkableImage = null;
            Image = DiagramWatermarkableImage;
        }

        internal override string GetText()
        {
            return Text;
        }

        internal override void SetText(string text)
        {
            Text = text;
        }
    }
}
