/*
 * Wraps one native drawing shape so it can be searched, resized, moved, rotated, re-texted and
 * re-imaged as a watermark candidate. On construction it walks up the node tree to find an
 * enclosing header/footer and links the matching wrapper from its section, leaving HeaderFooter
 * null for body shapes. Text goes through a lazily built fragment collection that differs for
 * WordArt, and the image comes either from the shape's image data or its fill. Every setter writes
 * straight to the native shape, and some first change wrapping, fitting or positioning modes so
 * the new value takes effect.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using GalnoRas.Watermark.Search;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    public class WordProcessingShape : ShapeSearchAdapter, IRotatableTwoDObject, ITwoDObject, IHyperlinkHolder
    {
        private WordProcessingFormattedTextFragmentCollection formattedTextFragments;
        private WordProcessingWatermarkableImage image;
        private WordProcessingSection section;
        private WordProcessingHeaderFooter headerFooter;
        private ShapeImageSource shapeImage;
        private Shape shape;

        internal WordProcessingShape(ZenbeMex.Drawing.Shape shape, WordProcessingSection section)
        {
            this.Shape_(shape);
            this.Section_(section);

            // Finds the nearest HeaderFooter ancestor, if any, and picks the wrapper of the same
            // type from the section's collection.
            var headerFooter = this.FindHeaderFooter(shape);
            if (headerFooter != null)
            {
                var officeHeaderFooter = HeaderFooterTypeConverter.ToOfficeHeaderFooterType(headerFooter.HeaderFooterType);
                this.HeaderFooter_(section.HeadersFooters[officeHeaderFooter]);
            }

            this.ShapeImage_(new ShapeImageSource(this.GetNativeShape().Fill, this.GetNativeShape().ImageData, this.Section.GetContent6()));
        }


        internal override int? GetPageNumber()
        {
            var ret = this.Section.GetContent6().GetLayoutCollector().GetStartPageIndex(this.GetNativeShape());
            // A start page index of 0 is reported as null rather than as a page number.
            return ret != 0 ? ret : (int?)null;
        }

        public WordProcessingSection Section
        {
            get { return this.section; }
        }

        private void Section_(WordProcessingSection value)
        {
            this.section = value;
        }

        public WordProcessingHeaderFooter HeaderFooter
        {
            get { return this.headerFooter; }
        }

        private void HeaderFooter_(WordProcessingHeaderFooter value)
        {
            this.headerFooter = value;
        }

        public WordProcessingShapeType ShapeType
        {
            get { return (WordProcessingShapeType)this.GetNativeShape().ShapeType; }
        }

        public bool IsWordArt
        {
            get { return this.GetNativeShape().IsWordArt; }
        }

        public string AlternativeText
        {
            get { return this.GetNativeShape().AlternativeText; }
            // Null is stored as an empty string.
            set { this.GetNativeShape().AlternativeText = value ?? string.Empty; }
        }

        public string Name
        {
            get { return this.GetNativeShape().Name; }
        }


        public bool BehindText
        {
            get { return this.GetNativeShape().BehindText; }
            set { this.GetNativeShape().BehindText = value; }
        }


        public string Text
        {
            get { return this.FormattedTextFragments.GetText(); }
            set { this.FormattedTextFragments.SetText(value); }
        }

        public FormattedTextFragmentCollection FormattedTextFragments
        {
            get
            {
                if (this.formattedTextFragments == null)
                {
                    // WordArt text is held by the shape itself, so it gets its own fragment
                    // collection type instead of the run-based one.
                    if (this.GetNativeShape().IsWordArt)
                    {
                        this.formattedTextFragments = new WordProcessingWordArtShapeFormattedTextFragmentCollection(this.GetNativeShape());
                    }
                    else
                    {
                        this.formattedTextFragments = new WordProcessingShapeFormattedTextFragmentCollection(this.GetNativeShape());
                    }
                }

                return this.formattedTextFragments;
            }
        }

        public WordProcessingWatermarkableImage Image
        {
            get
            {
                if (this.image == null)
                {
                    // Image data is preferred; the fill image is used only when the fill is
                    // visible and has bytes. When neither applies the result is null and is not
                    // cached, so the check runs again on the next read.
                    if (this.GetNativeShape().HasImage && this.GetNativeShape().ImageData.ImageBytes != null)
                    {
                        this.image = new WordProcessingWatermarkableImage(this.Section.GetContent6(), this.GetNativeShape().ImageData, this.GetNativeShape().ImageData.ImageBytes);
                    }
                    else if (this.GetNativeShape().Fill.Visible && this.GetNativeShape().Fill.ImageBytes != null)
                    {
                        this.image = new WordProcessingWatermarkableImage(this.Section.GetContent6(), this.GetNativeShape().ImageData, this.GetNativeShape().Fill.ImageBytes);
                    }
                }

                return this.image;
            }

            set
            {
                EvaluationLimits.ValidatePartChange();

                if (this.image != null)
                {
                    // The old image is detached from the shape's image data before anything else
                    // changes.
                    this.image.DetachImageData(this.GetNativeShape().ImageData);
                }

                // Hides the fill so a fill image no longer competes with the image set here,
                // including when the image is cleared.
                this.GetNativeShape().Fill.Visible = false;

                if (value == null)
                {
                    if (this.GetNativeShape().ImageData.ImageBytes != null)
                    {
                        this.GetNativeShape().ImageData.ImageBytes = null;
                    }
                }
                else
                {
                    // The new image is bound to the owning content and then to the shape's image
                    // data, the same object the getter reads from.
                    value.AttachContent(this.Section.GetContent6());
                    value.AttachImageData(this.GetNativeShape().ImageData);
                }

                this.image = value;
            }
        }

        public WordProcessingHorizontalAlignment HorizontalAlignment
        {
            get { return (WordProcessingHorizontalAlignment)this.GetNativeShape().HorizontalAlignment; }
        }


        public WordProcessingVerticalAlignment VerticalAlignment
        {
            get { return (WordProcessingVerticalAlignment)this.GetNativeShape().VerticalAlignment; }
        }


        public WordProcessingRelativeHorizontalPosition RelativeHorizontalPosition
        {
            get { return (WordProcessingRelativeHorizontalPosition)this.GetNativeShape().RelativeHorizontalPosition; }
        }


        public WordProcessingRelativeVerticalPosition RelativeVerticalPosition
        {
            get { return (WordProcessingRelativeVerticalPosition)this.GetNativeShape().RelativeVerticalPosition; }
        }

        internal ShapeImageSource GetShapeImage()
        {
            return this.shapeImage;
        }

        private void ShapeImage_(ShapeImageSource value)
        {
            this.shapeImage = value;
        }

        internal ZenbeMex.Drawing.Shape GetNativeShape()
        {
            return this.shape;
        }

        private void Shape_(ZenbeMex.Drawing.Shape value)
        {
            this.shape = value;
        }

        public string Hyperlink
        {
            get { return this.GetNativeShape().HRef; }
            set
            {
                EvaluationLimits.ValidatePartChange();
                // Null clears the link by storing an empty string.
                this.GetNativeShape().HRef = value ?? string.Empty;
            }
        }

        public double Width
        {
            get { return this.GetNativeShape().Width; }
            set
            {
                // Negative sizes are rejected; zero is allowed.
                ArgumentGuard2.RequireGreaterThanOrEqual("value", value, 0);
                // Turns off fit-to-text and aspect locking first so the new width is not reshaped
                // by text fitting or tied to the height.
                this.ConditionallyMakeImageWrappable();
                this.GetNativeShape().Width = value;
            }
        }


        public double Height
        {
            get { return this.GetNativeShape().Height; }
            set
            {
                ArgumentGuard2.RequireGreaterThanOrEqual("value", value, 0);
                // Same preparation as Width so the height can change on its own.
                this.ConditionallyMakeImageWrappable();
                this.GetNativeShape().Height = value;
            }
        }


        public double RotateAngle
        {
            get { return this.GetNativeShape().Rotation; }
            set { this.GetNativeShape().Rotation = MathHelpers2.NormalizeAngle(value); }
        }

        public double X
        {
            get { return this.GetNativeShape().Left; }
            set
            {
                // Wrapping is set to none and the horizontal reference to the page, so the value
                // is taken as an offset from the page's left edge.
                this.MakeImageWrappable();
                this.GetNativeShape().RelativeHorizontalPosition = ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
                this.GetNativeShape().Left = value;
            }
        }

        public double Y
        {
            get { return this.GetNativeShape().Top; }
            set
            {
                // As with X, the vertical reference is switched to the page, so the value is an
                // offset from the page's top edge.
                this.MakeImageWrappable();
                this.GetNativeShape().RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Page;
                this.GetNativeShape().Top = value;
            }
        }

        internal ZenbeMex.HeaderFooter FindHeaderFooter(CompositeNode node)
        {
            // Recursive climb through ParentNode; returns the first HeaderFooter found, including
            // the node itself, or null once the chain ends.
            if (node != null)
            {
                var headerFooter = node as ZenbeMex.HeaderFooter;
                if (headerFooter != null)
                {
                    return headerFooter;
                }

                return this.FindHeaderFooter(node.ParentNode);
            }

            return null;
        }

        internal override FormattedTextFragmentCollection GetFormattedFragments()
        {
            return this.FormattedTextFragments;
        }

        internal override string GetText()
        {
            return this.Text;
        }

        internal override void SetText(string text)
        {
            this.Text = text;
        }

        internal override GalnoRas.Watermark.Contents.Image.WatermarkableImage GetWatermarkableImage()
        {
            return this.Image;
        }

        internal override void SetData(byte[] data)
        {
            // Null data clears the image; other bytes are wrapped and go through the Image setter,
            // so they are attached the same way.
            var image = data != null ? new WordProcessingWatermarkableImage(data) : null;
            this.Image = image;
        }

        private void ConditionallyMakeImageWrappable()
        {
            this.GetNativeShape().TextBox.FitShapeToText = false;
            // Any exception from unlocking the aspect ratio is swallowed, so the size change still
            // goes ahead.
            try
            {
                this.GetNativeShape().AspectRatioLocked = false;
            }
            catch
            {
            }
        }

        private void MakeImageWrappable()
        {
            this.GetNativeShape().WrapType = WrapType.None;
        }
    }
}
