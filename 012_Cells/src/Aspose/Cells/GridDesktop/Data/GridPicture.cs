using System;
using System.IO;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Drawing;

namespace Aspose.Cells.GridDesktop.Data
{
    /// <summary>
    /// Represents a picture used in GridControl.
    /// </summary>
    public class GridPicture : GridShapeDraw
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal byte[] imageBytes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Image m_image;

        public bool _withinCell = false;

        internal GridPicture(ShapeHandle p) : base(p)
        {
            // The handle's current image data is copied at construction. Later changes made
            // through the handle are not reflected in imageBytes unless Data is set again.
            imageBytes = ((ShapeHandle)mPicture).getImageData();
            SetUseOverrideSize(true);
        }

        #endregion Fields

        /// <summary>
        /// Gets or sets the image data of this GridPicture object.
        /// </summary>
        public byte[] Data
        {
            get { return imageBytes; }
            set
            {
                // The array reference is stored as given and also passed to the handle. A null or
                // empty array means the Image getter will not decode anything.
                imageBytes = value;
                m_image = null;
                ((ShapeHandle)mPicture).setImageData(imageBytes);
            }
        }

        /// <summary>
        /// Moves the upper left cornner of the picture to the specific cell.
        /// </summary>
        /// <param name="upperLeftRow">Upper left cell row index</param>
        /// <param name="upperLeftColumn">Upper left cell column index</param>
        public void Move(int upperLeftRow, int upperLeftColumn) { ((ShapeHandle)mPicture).move(upperLeftRow, upperLeftColumn); }

        /// <summary>
        /// Gets or sets picture's border color.
        /// </summary>
        public Color BorderLineColor { get { return ((ShapeHandle)mPicture).getLineColor(); } set { ((ShapeHandle)mPicture).setLineColor(value); } }
        /// <summary>
        /// Gets or sets picture's border weight.
        /// </summary>
        public double BorderWeight { get { return ((ShapeHandle)mPicture).getBorderWeight(); } set { ((ShapeHandle)mPicture).setBorderWeight(value); } }
        /// <summary>
        /// Gets or sets the full filename of the source image.
        /// </summary>
        public string SourceFullName { get { return ((ShapeHandle)mPicture).getFileUrl(); } set { ((ShapeHandle)mPicture).setFileUrl(value); } }
        /// <summary>
        /// Gets picture's image format.
        /// </summary>
        public GridImageType ImageFormat { get { return (GridImageType)((ShapeHandle)mPicture).getImageType(); } }
        /// <summary>
        /// Gets the Image.
        /// </summary>
        /// <remarks>If Data is not set into bytes, we can not get the actual image.</remarks>
        public override Image GetImage() { return Image; }

        /// <summary>
        /// Gets or sets the backgound image.
        /// </summary>
        public System.Drawing.Image Image
        {
            get
            {
                // Null is returned whenever the shape has zero width or height, even if an image
                // is already cached. An image assigned through the setter with zero size therefore
                // reads back as null.
                if (mPicture.getHeight() == 0 || mPicture.getWidth() == 0) return null;

                // The image is decoded lazily, at most once, and only when image bytes exist.
                // After that the cached instance is returned until it is replaced through the
                // setter or Data is set again.
                if (imageBytes != null && imageBytes.Length > 0 && m_image == null)
                {
                    Stream stream = ((ShapeHandle)mPicture).getImageStream();
                    if (stream == null) return null;

                    // The cast throws InvalidCastException if the handle returns any stream type
                    // other than MemoryStream.
                    MemoryStream ms = (MemoryStream)stream;
                    // GDI+ requires the source stream to stay open for the image's lifetime. For
                    // that reason the stream is neither disposed nor wrapped in a using block.
                    m_image = System.Drawing.Image.FromStream(ms);
                }
                return m_image;
            }
            set
            {
                // Clearing imageBytes stops the getter from decoding the shape's stored bytes, so
                // the assigned image is what it returns. The handle's own image data is not
                // changed here.
                imageBytes = null;
                m_image = value;
                if (value != null)
                {
                    // The shape is sized to the image's pixel dimensions, and its resolution is
                    // not taken into account. Width is set before Height.
                    Width = value.Width;
                    Height = value.Height;
                }
            }
        }

        #region Disposal

        /// <summary>
        /// Disposes the cached image.
        /// </summary>
        internal void DisposeCachedImage()
        {
            // Only the cached image is disposed. Image bytes and the handle's data are left
            // intact.
            if (m_image != null) m_image.Dispose();
        }

        internal System.Drawing.RectangleF GetBounds() { return mPicture.getCoordinates(); }

        #endregion Disposal

        #region Origional/Measured size

        public double OriginalHeightCM { get { return ((ShapeHandle)mPicture).getOriginalHeightCM(); } }
        public double OriginalWidthCM { get { return ((ShapeHandle)mPicture).getOriginalWidthCM(); } }
        public double OriginalHeightInch { get { return ((ShapeHandle)mPicture).getOriginalHeightInch(); } }
        public double OriginalWidthInch { get { return ((ShapeHandle)mPicture).getOriginalWidthInch(); } }

        /// <summary>
        /// In unit of points. Used to determine the coordinate of the upper left corner of the picture.
        /// <para>E.g. You have a cell with A2 with a height of 100, and the picture is in cell A2.
        /// Then setting UpperDeltaY to 40 will cause the picture to be moved such that it has an offset of 40 from the upper edge of cell A2.</para>
        /// </summary>
        public int UpperDeltaY { get { return mPicture.getUpperDeltaY(); } set { mPicture.setUpperDeltaY(value); } }
        /// <summary>
        /// In unit of points. Used to determine the coordinate of the upper left corner of the picture.
        /// </summary>
        public int UpperDeltaX { get { return mPicture.getUpperDeltaX(); } set { mPicture.setUpperDeltaX(value); } }
        /// <summary>
        /// In unit of points. Used to determine the coordinate of the lower right corner of the picture.
        /// <para>E.g. You have a cell with A5 with a height of 100, and the picture is in cell A5.
        /// Then setting LowerDeltaY to 40 will cause the picture to be moved such that it has an offset of 40 from the bottom edge of cell A5.</para>
        /// </summary>
        public int LowerDeltaY { get { return mPicture.getLowerDeltaY(); } set { mPicture.setLowerDeltaY(value); } }
        /// <summary>
        /// In unit of points. Used to determine the coordinate of the lower right corner of the picture.
        /// </summary>
        public int LowerDeltaX { get { return mPicture.getLowerDeltaX(); } set { mPicture.setLowerDeltaX(value); } }

        /// <summary>
        /// Width in inch.
        /// </summary>
        public double WidthInch { get { return mPicture.getWidthInch(); } set { mPicture.setWidthInch(value); } }
        /// <summary>
        ///  Width in points.
        /// </summary>
        public double WidthPt { get { return mPicture.getWidthPt(); } set { mPicture.setWidthPt(value); } }
        /// <summary>
        /// Width in cm.
        /// </summary>
        public double WidthCM { get { return mPicture.getWidthCM(); } set { mPicture.setWidthCM(value); } }

        /// <summary>
        /// Height in inch.
        /// </summary>
        public double HeightInch { get { return mPicture.getHeightInch(); } set { mPicture.setHeightInch(value); } }
        /// <summary>
        /// Height in points.
        /// </summary>
        public double HeightPt { get { return mPicture.getHeightPt(); } set { mPicture.setHeightPt(value); } }
        /// <summary>
        /// Height in cm.
        /// </summary>
        public double HeightCM { get { return mPicture.getHeightCM(); } set { mPicture.setHeightCM(value); } }

        /// <summary>
        /// In inch. Used to determine the coordinate of the upper left corner of the picture.
        /// </summary>
        public double LeftInch { get { return mPicture.getLeftInch(); } set { mPicture.setLeftInch(value); } }
        /// <summary>
        /// In cm. Used to determine the coordinate of the upper left corner of the picture.
        /// </summary>
        public double LeftCM { get { return mPicture.getLeftCM(); } set { mPicture.setLeftCM(value); } }
        /// <summary>
        /// In inch. Used to determine the coordinate of the upper left corner of the picture.
        /// </summary>
        public double TopInch { get { return mPicture.getTopInch(); } set { mPicture.setTopInch(value); } }
        /// <summary>
        /// In cm. Used to determine the coordinate of the upper left corner of the picture.
        /// </summary>
        public double TopCM { get { return mPicture.getTopCM(); } set { mPicture.setTopCM(value); } }


        /// <summary>
        /// Gets or sets the X coordinate of this shape.
        /// </summary>
        public int X { get { return mPicture.getX(); } set { mPicture.setX(value); } }
        /// <summary>
        /// Gets or sets the Y coordinate of this shape.
        /// </summary>
        public int Y { get { return mPicture.getY(); } set { mPicture.setY(value); } }
        /// <summary>
        /// Gets or sets the width scaling Percent of this shape.
        /// </summary>
        public int WidthScale { get { return mPicture.getWidthScale(); } set { mPicture.setWidthScale(value); } }
        /// <summary>
        /// Gets or sets the height Percent of this shape.
        /// </summary>
        public int HeightScale { get { return mPicture.getHeightScale(); } set { mPicture.setHeightScale(value); } }
        /// <summary>
        /// Indicates whether the picture control displays an outline.
        /// </summary>
        public bool IsOutlineVisible { get { return mPicture.isOutlineVisible(); } set { mPicture.setOutlineVisible(value); } }
        /// <summary>
        /// Indicates whether the shape is flipped vertically about its center.
        /// </summary>
        public bool IsFlippedVertically { get { return mPicture.isFlippedVertically(); } set { mPicture.setFlippedVertically(value); } }

        /// <summary>
        /// Gets or sets whether this picture can be sized relative to the original picture.
        /// <para>Setting value to false will cause the picture to be resized and scaled according
        /// to the original image stretching such as when rows and columns are adjusted.</para>
        /// </summary>
        public bool RelativeToOriginalPictureSize { get { return mPicture.isRelativeToOriginalPictureSize(); } set { mPicture.setRelativeToOriginalPictureSize(value); } }
        /// <summary>
        /// Gets or sets the cell linked to this object.
        /// </summary>
        public string LinkedCell { get { return mPicture.getLinkedCell(); } set { mPicture.setLinkedCell(value); } }

        /// <summary>
        /// Gets or sets the text of this object.
        /// </summary>
        public string Text { get { return mPicture.getText(); } set { mPicture.setText(value); } }
        /// <summary>
        /// Sets/Gets html text of this object.
        /// <remarks>Here we just support some simple html tags such as b, p, u..</remarks>
        /// </summary>
        public string HtmlText { get { return mPicture.getHtmlText(); } set { mPicture.setHtmlText(value); } }
        /// <summary>
        /// Determines if the text contained within this shape object is wrapped.
        /// </summary>
        public bool IsTextWrapped { get { return mPicture.isTextWrapped(); } set { mPicture.setTextWrapped(value); } }
        /// <summary>
        /// Returns or sets a Long  representing the offset of the left edge
        /// of the shape from the left edge of its left cell.
        /// </summary>
        public int LeftOffset { get { return mPicture.getLeftOffset(); } set { mPicture.setLeftOffset(value); } }
        /// <summary>
        /// Returns or sets a Long  representing the offset of the top edge of the
        /// shape from the top edge of its top cell.
        /// </summary>
        public int TopOffset { get { return mPicture.getTopOffset(); } set { mPicture.setTopOffset(value); } }
        /// <summary>
        /// Returns or sets a Long  representing the offset of the left edge
        /// of the shape from the column's corner in the worksheet.
        /// </summary>
        public int LeftToCorner { get { return mPicture.getLeftToCorner(); } set { mPicture.setLeftToCorner(value); } }
        /// <summary>
        /// Returns or sets a Long  representing the offset of the top edge of the
        /// shape from the row's corner in the worksheet.
        /// </summary>
        public int TopToCorner { get { return mPicture.getTopToCorner(); } set { mPicture.setTopToCorner(value); } }

        /// <summary>
        /// Returns the width of the image.
        /// </summary>
        public int ActualWidth { get { return (int)mPicture.getCoordinates().Width; } }
        /// <summary>
        ///  Returns the height of the image.
        /// </summary>
        public int ActualHeight { get { return (int)mPicture.getCoordinates().Height; } }
        /// <summary>
        /// Gets the row index of this GridPicture located in the grid.
        /// </summary>
        public int Row { get { return mPicture.getRow(); } }
        /// <summary>
        /// Gets the column index of this GridPicture located in the grid.
        /// </summary>
        public int Column { get { return mPicture.getColumn(); } }

        #endregion Origional/Measured size

        #region Functions

        #region static function

        /// <summary>
        /// Converts the into Stream
        /// </summary>
        /// <param name="image">The image to convert</param>
        /// <param name="formaw">The image format</param>
        /// <returns>The Stream object</returns>
        public static Stream ToStream(Image image, ImageFormat formaw)
        {
            // The caller owns the returned stream and is responsible for disposing it.
            MemoryStream ms = new MemoryStream();
            image.Save(ms, formaw);

            // The position is rewound so a reader starts at the first byte rather than at the end
            // of the data just written.
            ms.Position = 0;
            return ms;
        }

        #endregion static function

        /// <summary>
        /// Converts the image's pixel size to display pixels at the grid's original DPI, rounding
        /// half up. A null image gives 0 x 0. If reading the resolution throws, the raw pixel size
        /// is returned unscaled.
        /// </summary>
        internal static void ComputePixelSize(Image bm, out int pictureWidth, out int pictureHeight)
        {
            // The DPI values are read before the null check, so they are fetched even when bm is
            // null.
            int dpiX = (int)GridDesktop.originalDpiX;
            int dpiY = (int)GridDesktop.originalDpiY;
            if (bm == null)
            {
                pictureWidth = 0;
                pictureHeight = 0;
                return;
            }

            // These are assigned before the try because the catch returns early. Out parameters
            // must be set on every return path, so the raw pixel size is the fallback result.
            pictureWidth = bm.Width;
            pictureHeight = bm.Height;
            double ratioX, ratioY;
            try
            {
                // The image's own resolution is used when flag bit 0x1000 is set or its horizontal
                // resolution differs from dpiX. Otherwise 96 is assumed, so the size is scaled by
                // dpiX / 96. The vertical resolution is never compared against dpiY.
                if (((bm.Flags & 0x1000) == 0x1000) || bm.HorizontalResolution != dpiX)
                {
                    ratioX = bm.HorizontalResolution;
                    ratioY = bm.VerticalResolution;
                }
                else
                {
                    ratioX = ratioY = 96d;
                }
            }
            catch (Exception)
            {
                // Sometimes the resolution can't be read
                return;
            }
            // Example: with dpiX 96, a 300-pixel-wide image at 300 dpi gives 300 * 96 / 300 + 0.5
            // = 96.5, which truncates to 96. In the 96 branch with dpiX 120, a 100-pixel width
            // gives 100 * 120 / 96 + 0.5 = 125.5, which becomes 125.
            pictureWidth = (int)(pictureWidth * dpiX / ratioX + 0.5);
            pictureHeight = (int)(pictureHeight * dpiY / ratioY + 0.5);
        }
        #endregion Functions
    }
}
