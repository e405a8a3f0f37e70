using System;
using System.Collections.Generic;
using System.Linq;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Options to be used for view document.
    /// </summary>
    public abstract class ViewOptions : BaseViewOptions
    {
        /// <summary>
        /// Null by default, meaning no watermark.
        /// </summary>
        private Watermark watermark;

        /// <summary>
        /// Represents the constructor for <c>ViewOptions</c> object.
        /// </summary>
        protected ViewOptions()
        {
        }

        /// <summary>
        /// A dictionary containing all the page rotations. If no rotation is specified for the page, the entry may be missing.
        /// 
        /// N.B. The internal indexes starts from zero, while the pages numbers starts from 1, so the first page number is 1.
        /// </summary>
        public readonly Dictionary<int, Rotation> PageRotations = new Dictionary<int, Rotation>();

        /// <summary>
        /// Gets or sets the watermark to be added to document.
        /// </summary>
        public Watermark Watermark
        {
            get { return this.watermark; }
            set { this.watermark = value; }
        }

        /// <summary>
        /// Rotates the specified page by the specified rotation angle.
        /// </summary>
        /// <param name="pageNumber">The page number to rotate.</param>
        /// <param name="rotation">The rotation.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Page number should be bigger than zero</exception>
        public void RotatePage(int pageNumber, Rotation rotation)
        {
            // Page numbers start at 1, so 0 and negatives are rejected.
            if (pageNumber <= 0)
                throw new ArgumentOutOfRangeException("pageNumber", pageNumber, ErrorMessages.GetTitle());

            // Each page can be rotated only once per options object. A second call for the same
            // page throws instead of replacing the rotation. Entries added directly to the public
            // dictionary bypass both checks.
            if (PageRotations.ContainsKey(pageNumber))
                throw new ArgumentException(String.Format("The rotation for the page {0} is already specified", pageNumber), "pageNumber");

            // Keyed by the 1-based page number as passed in.
            PageRotations.Add(pageNumber, rotation);
        }
    }
}
