using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Merger.Domain.Result
{
    /// <summary>
    /// Page info.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class PageInfo : IPageInfo
    {
        /// <summary>
        /// Not readonly because DocumentInfo assigns it after the page is built.
        /// </summary>
        private DocumentInfo documentValue;
        private readonly int numberValue;
        private readonly bool visibleValue;
        private readonly int widthValue;
        private readonly int heightValue;

        /// <summary>
        /// Gets parent document.
        /// </summary>
        public DocumentInfo Document
        {
            get
            {
                return this.documentValue;
            }
            set
            {
                this.documentValue = value;
            }
        }

        /// <summary>
        /// Gets page number.
        /// </summary>
        public int Number
        {
            // Always at least 1, because both constructors reject zero and negative numbers.
            get
            {
                return this.numberValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether page is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.visibleValue;
            }
        }

        /// <summary>
        /// Gets width.
        /// </summary>
        public int Width
        {
            // Zero when the two-argument constructor was used. Otherwise it is always positive.
            get
            {
                return this.widthValue;
            }
        }

        /// <summary>
        /// Gets height.
        /// </summary>
        public int Height
        {
            get
            {
                return this.heightValue;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageInfo"/> class.
        /// </summary>
        /// <param name="number">The page number.</param>
        /// <param name="visible">A value indicating whether the page is visible.</param>
        public PageInfo(int number, bool visible)
        {
            // Page numbers start at 1, so 0 is rejected as well as negative values.
            if (number <= 0)
            {
                throw new ArgumentException("The number greater than zero is expected.", "number");                
            }

            this.numberValue = number;
            this.visibleValue = visible;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageInfo"/> class.
        /// </summary>
        /// <param name="number">The page number.</param>
        /// <param name="visible">A value indicating whether the page is visible.</param>
        /// <param name="width">The page width.</param>
        /// <param name="height">The page height.</param>
        public PageInfo(int number, bool visible, int width, int height)
        {
            // The checks run in order number, width, height. The first bad argument is the one
            // reported.
            if (number <= 0)
            {
                throw new ArgumentException("The number greater than zero is expected.", "number");
            }

            // A zero size is rejected here, so a width or height of 0 can only come from the
            // two-argument constructor.
            if (width <= 0)
            {
                throw new ArgumentException("The number greater than zero is expected.", "width");
            }

            if (height <= 0)
            {
                throw new ArgumentException("The number greater than zero is expected.", "height");
            }
            
            this.numberValue = number;
            this.visibleValue = visible;
            this.widthValue = width;
            this.heightValue = height;
        }
    }
}
