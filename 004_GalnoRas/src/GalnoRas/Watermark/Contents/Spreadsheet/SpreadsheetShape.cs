/*
 * Wraps a cell-library drawing shape so it can be searched and edited as a watermark target,
 * exposing its text, picture, background fill image, hyperlink, placement and rotation. Text goes
 * through a formatted-fragment collection whose kind is chosen once, from the shape's kind. Images
 * have two separate routes: the Picture data of picture shapes, and the texture fill of other
 * shapes. GetWatermarkableImage and SetData choose between them. The library keeps position in
 * pixels, so X and Y are converted to and from points, while width and height are kept in points
 * directly.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

using Aspose.Cells;
using Aspose.Cells.Drawing;

using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Search;

using AutoShapeType = Aspose.Cells.Drawing.AutoShapeType;
using MsoDrawingType = Aspose.Cells.Drawing.MsoDrawingType;
using Shape = Aspose.Cells.Drawing.Shape;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    [ComVisible(false)]
    public class SpreadsheetShape : ShapeSearchAdapter, IRotatableTwoDObject, ITwoDObject, IHyperlinkHolder
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FormattedTextFragmentCollection _formattedTextFragments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SpreadsheetWatermarkableImage _image;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SpreadsheetWorksheet _worksheet;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SpreadsheetImageFillFormat _imageFillFormat;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Cells.Drawing.Shape _shapeArg;

        public SpreadsheetWorksheet Worksheet
        {
            get { return _worksheet; }
        }

        private void _setWorksheet(SpreadsheetWorksheet worksheetArg)
        {
            _worksheet = worksheetArg;
        }

        public SpreadsheetAutoShapeType AutoShapeType
        {
            get { return (SpreadsheetAutoShapeType)_shapeArg.AutoShapeType; }
        }

        public SpreadsheetMsoDrawingType MsoDrawingType
        {
            get { return (SpreadsheetMsoDrawingType)_shapeArg.MsoDrawingType; }
        }

        /// <summary>
        /// Uses the owning worksheet's page limit as this shape's page number, so the worksheet
        /// must be set.
        /// </summary>
        internal override int? GetPageNumber()
        {
            return Worksheet.GetPageLimit();
        }

        public string Text
        {
            get { return FormattedTextFragments.GetText(); }
            set { FormattedTextFragments.SetText(value); }
        }

        public FormattedTextFragmentCollection FormattedTextFragments
        {
            get
            {
                // The collection type is chosen on the first read and cached. Pictures get a
                // collection with no formatted text. WordArt with empty shape text uses the
                // text-effect collection. All other shapes use the shape text collection. A later
                // change of shape kind is not reflected.
                if (_formattedTextFragments == null)
                {
                    if (_shapeArg is Picture)
                    {
                        _formattedTextFragments = new FormattedTextFragmentCollection(FormattedTextFragmentCollectionType.NoFormattedText);
                    }
                    else if (IsWordArt && string.IsNullOrEmpty(_shapeArg.Text))
                    {
                        _formattedTextFragments = new SpreadsheetTextEffectFormattedTextFragmentCollection(_shapeArg);
                    }
                    else
                    {
                        _formattedTextFragments = new SpreadsheetShapeFormattedTextFragmentCollection(_shapeArg);
                    }
                }

                return _formattedTextFragments;
            }
        }

        public SpreadsheetWatermarkableImage Image
        {
            get
            {
                // An image wrapper is created only for a picture shape with data. Otherwise the
                // result stays null and the check is repeated on each read.
                if (_image == null)
                {
                    Picture picture;

                    if (_shapeArg is Picture && (picture = _shapeArg as Picture) != null)
                    {
                        if (picture.Data != null)
                        {
                            _image = new SpreadsheetWatermarkableImage(picture, _worksheet.GetContent5());
                        }
                    }
                }

                return _image;
            }

            set
            {
                // The evaluation-limit check runs before the shape-kind check, so non-picture
                // shapes also pass through it before being rejected.
                EvaluationLimits.ValidatePartChange();

                Picture picture;

                if (_shapeArg is Picture && (picture = _shapeArg as Picture) != null)
                {
                    // The old image is detached from the picture before the new data is applied.
                    if (_image != null)
                    {
                        _image.RemovePicture(picture);
                    }

                    if (value == null)
                    {
                        // Assigning null clears the picture's data.
                        picture.Data = null;
                    }
                    else
                    {
                        value.AttachContent(_worksheet.GetContent5());
                        value.AddPicture(picture);
                    }

                    _image = value;
                }
                else
                {
                    // Non-picture shapes reject the assignment through
                    // ArgumentGuard2.ThrowImageNotSettable, and _image is left unchanged.
                    ArgumentGuard2.ThrowImageNotSettable();
                }
            }
        }

        public SpreadsheetImageFillFormat ImageFillFormat
        {
            get { return _imageFillFormat; }
        }

        private void _setFillFormat(SpreadsheetImageFillFormat imageFillFormatArg)
        {
            _imageFillFormat = imageFillFormatArg;
        }

        public int Id
        {
            get { return _shapeArg.Id; }
        }

        public string AlternativeText
        {
            get { return _shapeArg.AlternativeText; }
            // Null is stored as an empty string.
            set { _shapeArg.AlternativeText = value ?? string.Empty; }
        }

        public bool IsWordArt
        {
            get { return _shapeArg.IsWordArt; }
        }

        public string Name
        {
            get { return _shapeArg.Name; }
        }

        internal Shape GetShape()
        {
            return _shapeArg;
        }

        private void _setShape(Shape shape)
        {
            _shapeArg = shape;
        }

        /// <summary>
        /// Gets or sets hyperlink
        /// hyperlink (as string) from this spreadsheet shape
        /// </summary>
        public string Hyperlink
        {
            get
            {
                // The hyperlink is read and written through AngleHelper on the underlying shape.
                return AngleHelper.GetHyperlink(GetShape());
            }
            set
            {
                AngleHelper.SetHyperlink(GetShape(), value);
            }
        }

        public double X
        {
            get { return UnitConverter6.PixelsToPoints(_shapeArg.X, Dimension.Width); }
            // Negative input is clamped to 0, converted from points to pixels on the width axis
            // and rounded to a whole pixel. A value read back may therefore differ slightly from
            // the value set.
            set { _shapeArg.X = MathHelpers2.RoundToInt(UnitConverter6.PointsToPixels(MathHelpers2.ClampNonNegative(value), Dimension.Width)); }
        }

        public double Y
        {
            get { return UnitConverter6.PixelsToPoints(_shapeArg.Y, Dimension.Height); }
            // Same rule as X, on the height axis.
            set { _shapeArg.Y = MathHelpers2.RoundToInt(UnitConverter6.PointsToPixels(MathHelpers2.ClampNonNegative(value), Dimension.Height)); }
        }

        public double Width
        {
            get { return _shapeArg.WidthPt; }
            // Width is stored in points with no pixel rounding; only negative values are clamped
            // to 0.
            set { _shapeArg.WidthPt = MathHelpers2.ClampNonNegative(value); }
        }

        public double Height
        {
            get { return _shapeArg.HeightPt; }
            set { _shapeArg.HeightPt = MathHelpers2.ClampNonNegative(value); }
        }

        public double RotateAngle
        {
            get { return _shapeArg.RotationAngle; }
            // The angle is passed through unchanged, without normalization or range checks.
            set { _shapeArg.RotationAngle = value; }
        }

        internal override WatermarkableImage GetWatermarkableImage()
        {
            // A picture's own image wins, and the fill background image is the fallback, which
            // requires _imageFillFormat to be set.
            return Image ?? _imageFillFormat.BackgroundImage;
        }

        internal override void SetData(byte[] byteArray)
        {
            // A null byte array clears the image instead of creating one.
            var image = byteArray == null ? null : new SpreadsheetWatermarkableImage(byteArray);

            if (_shapeArg is Picture)
            {
                // For pictures the fill background is cleared first and then the picture image is
                // set, so only one route holds the image. Other shapes get only the fill image,
                // because the Image setter rejects them.
                _imageFillFormat.BackgroundImage = null;
                Image = image;
            }
            else
            {
                _imageFillFormat.BackgroundImage = image;
            }
        }

        internal override FormattedTextFragmentCollection GetFormattedFragments()
        {
            return FormattedTextFragments;
        }

        internal override string GetText()
        {
            // The adapter's text overrides forward to the public Text and FormattedTextFragments
            // members, so search and edits share the same cached collection.
            return Text;
        }

        internal override void SetText(string text)
        {
            Text = text;
        }
    }
}
