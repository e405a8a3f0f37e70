using System;

namespace GalnoRas.Parser.Legacy.Preview
{
    /// <summary>
    /// Page container of preview.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class PreviewPage
    {
        /// <summary>
        /// Values are in the unit given by the owning handler's UnitOfMeasurement.
        /// </summary>
        private double width;
        private double height;
        private bool isLandscape;

        /// <summary>
        /// Gets a value indicating the width of the page in the selected <see cref="Preview.PreviewHandler.UnitOfMeasurement"/>. 
        /// </summary> 
        public double Width
        {
            get { return width; }
        }

        private void setWidth(double width)
        {
            this.width = width;
        }

        /// <summary>
        /// Gets a value indicating the page height in the selected <see cref="Preview.PreviewHandler.UnitOfMeasurement"/>. 
        /// </summary> 
        public double Height
        {
            get { return height; }
        }

        private void setHeight(double height)
        {
            this.height = height;
        }

        internal bool getIsLandscape()
        {
            return isLandscape;
        }

        private void setIsLandscape(bool isLandscape)
        {
            this.isLandscape = isLandscape;
        }

        /// <summary>
        /// Values are stored as given, without any range check.
        /// </summary>
        internal PreviewPage(double width, double height, bool isLandscape)
        {
            setWidth(width);
            setHeight(height);
            setIsLandscape(isLandscape);
        }
    }
}
