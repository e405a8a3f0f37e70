using System;
using System.Collections.Generic;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents class for setting conversion of vector image to raster. .
    /// </summary>
    [Configuration(FormatKind.Options)]
    public class VectorRasterizationOptions : ICloneable
    {
        [Serialized]
        private float pageHeight;
        [Serialized]
        private float pageWidth;
        private float borderX;
        private float borderY;
        private bool centerDrawing;

        private Color backgroundColor = Color.White;
        private Color drawColor = Color.Black;
        private SmoothingMode smoothingMode;
        private TextRenderingHint textRenderingHint;
        private PositioningTypes positioning = PositioningTypes.DefinedByOptions;
        private Dictionary<string, string> replaceTextMapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="VectorRasterizationOptions"/> class.
        /// </summary>
        public VectorRasterizationOptions()
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets a horizontal border value that will be placed in each side of the document (from each side).  .
        /// </summary>
        [Serialized]
        public float BorderX
        {
            get { return borderX; }
            set { borderX = value; }
        }
                
        /// <summary>
        /// Gets or sets a vertical border value that will be placed in each side of the document (from each side).  .
        /// </summary>
        [Serialized]
        public float BorderY
        {
            get { return borderY; }
            set { borderY = value; }
        }

        [Serialized]
        public bool CenterDrawing
        {
            get { return centerDrawing; }
            set { centerDrawing = value; }
        }

        /// <summary>
        /// Gets or sets the height of the image.
        /// </summary>
        public float PageHeight
        {
            get { return pageHeight; }
            set { pageHeight = value; }
        }

        /// <summary>
        /// Gets or sets the size of the output image (in pixels).
        /// </summary>
        public SizeF PageSize
        {
            get { return new SizeF(PageWidth, PageHeight); }
            set
            {
                PageHeight = value.Height;
                PageWidth = value.Width;
            }
        }

        /// <summary>
        /// Gets or sets the width of the image.
        /// </summary>
        public float PageWidth
        {
            get { return pageWidth; }
            set { pageWidth = value; }
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        [Serialized]
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }
        
        /// <summary>
        /// Gets or sets the color of the draw.
        /// </summary>
        /// <value>
        /// The color of the draw.
        /// </value>
        [Serialized]
        public Color DrawColor
        {
            get { return drawColor; }
            set { drawColor = value; }
        }

        /// <summary>
        /// Gets or sets the smoothing mode.
        /// </summary>
        /// <value>
        /// The smoothing mode.
        /// </value>
        [Serialized]
        public SmoothingMode SmoothingMode
        {
            get { return smoothingMode; }
            set { smoothingMode = value; }
        }

        /// <summary>
        /// Gets or sets the text rendering hint.
        /// </summary>
        /// <value>
        /// The text rendering hint.
        /// </value>
        [Serialized]
        public TextRenderingHint TextRenderingHint
        {
            get { return textRenderingHint; }
            set { textRenderingHint = value; }
        }
        
        [Serialized]
        public PositioningTypes Positioning
        {
            get { return positioning; }
            set { positioning = value; }
        }

        [Serialized]
        public Dictionary<string, string> ReplaceTextMapping
        {
            get { return replaceTextMapping; }
            set { replaceTextMapping = value; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new object which is copy of current object.  .
        /// </summary>
        /// <returns>A new object which is copy of current object.  </returns>
        public object Clone()
        {            
            // MemberwiseClone is shallow, so the clone shares the same ReplaceTextMapping
            // dictionary; changing its entries affects both objects.
            return MemberwiseClone();
        }

        #endregion

        /// <summary>
        /// Copies every rasterization setting onto the target, which must not be null.
        /// ReplaceTextMapping is assigned by reference, so both option objects share one dictionary
        /// afterwards.
        /// </summary>
        public virtual void CopyTo(VectorRasterizationOptions vectorRasterizationOptions)
        {
            // PageSize assigns PageHeight and PageWidth together, so both page dimensions move in
            // one step.
            vectorRasterizationOptions.PageSize = PageSize;
            vectorRasterizationOptions.SmoothingMode = SmoothingMode;
            vectorRasterizationOptions.TextRenderingHint = TextRenderingHint;
            vectorRasterizationOptions.BackgroundColor = BackgroundColor;
            vectorRasterizationOptions.BorderX = BorderX;
            vectorRasterizationOptions.BorderY = BorderY;
            vectorRasterizationOptions.CenterDrawing = CenterDrawing;
            vectorRasterizationOptions.DrawColor = DrawColor;
            vectorRasterizationOptions.Positioning = Positioning;
            vectorRasterizationOptions.ReplaceTextMapping = ReplaceTextMapping;
        }
         
        /// <summary>
        /// Fills in a zero dimension of size from the aspect ratio. For example, size (200, 0) with
        /// ratio (4, 3) gives (200, 150), and (0, 90) with the same ratio gives (120, 90). A size
        /// with both sides nonzero is returned unchanged.
        /// </summary>
        internal static SizeF CalculateAspectSize(SizeF size, SizeF originalAspectRatio)
        {
            // A zero or negative ratio side would divide by zero or flip the sign below, so it is
            // rejected up front.
            if (originalAspectRatio.Width <= 0 || originalAspectRatio.Height <= 0)
            {
                throw new ArgumentOutOfRangeException("originalAspectRatio", "originalAspectRatio width & height should not be zero or negative");
            }

            SizeF result = size;
            float sizeWidth = size.Width;
            float sizeHeight = size.Height;

            if (sizeWidth >= 0 && sizeHeight >= 0)
            {
                // Both sides are zero, so nothing can be scaled and the ratio itself becomes the
                // size.
                if (size.IsEmpty)
                {
                    result = originalAspectRatio;
                }
                else if (sizeWidth == 0 || sizeHeight == 0)
                {
                    // Exactly one side is zero here, so the larger value is the known side and the
                    // other is derived from it.
                    if (sizeWidth > sizeHeight)
                    {
                        result = new SizeF(sizeWidth, sizeWidth / originalAspectRatio.Width * originalAspectRatio.Height);
                    }
                    else
                    {
                        result = new SizeF(sizeHeight / originalAspectRatio.Height * originalAspectRatio.Width, sizeHeight);
                    }
                }
            }
            else
            {
                // Any negative dimension makes the requested size unusable, so the ratio itself is
                // returned instead.
                result = originalAspectRatio;
            }

            return result;
        }

        /// <summary>
        /// Builds a T through its public parameterless constructor. With a null source the fresh
        /// instance keeps its own defaults.
        /// </summary>
        internal static T CreateCopy<T>(VectorRasterizationOptions source)
            where T : VectorRasterizationOptions, ICloneable
        {
            T copy = Activator.CreateInstance<T>();
            if (source != null)
            {
                // CopyTo is virtual, so a derived source such as WmfRasterizationOptions also
                // copies its extra fields.
                source.CopyTo(copy);
            }

            return copy;
        }
    }
}
