using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Annotation.Options
{
    /// <summary> 
    /// Represents initial options for preview generation.
    /// </summary>
    [ComVisible(false)]
    public class PreviewOptions
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CreatePageStream createPageStream;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReleasePageStream releasePageStream;
        /// <summary>
        /// Width and height default to 0 and are not validated here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int width;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int height;
        /// <summary>
        /// Null by default. No page selection is stored until it is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] pageNumbers;
        /// <summary>
        /// Defaults to the enum's zero value until set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PreviewFormats previewFormat;
        /// <summary>
        /// 96 is used unless the file defines its own resolution.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int resolution = 96;
        /// <summary>
        /// Comments and annotations both render by default.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool renderComments = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool renderAnnotations = true;
        /// <summary>
        /// Starts empty. The setter accepts null as well.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<WorksheetColumnsRange> worksheetColumns = new List<WorksheetColumnsRange>();

        /// <summary> 
        /// Gets or sets method to create source for page bitmap.
        /// </summary>
        public CreatePageStream CreatePageStream
        {
            get { return createPageStream; }
            set { createPageStream = value; }
        }

        /// <summary> 
        /// Gets or sets method to release source for page bitmap.
        /// </summary>
        public ReleasePageStream ReleasePageStream
        {
            get { return releasePageStream; }
            set { releasePageStream = value; }
        }

		/// <summary>
        /// Gets or sets width of image
		/// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

		/// <summary>
        /// Gets or sets height of image
		/// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

		/// <summary>
        /// Gets or sets page numbers to be rendered
		/// </summary>
        public int[] PageNumbers
        {
            get { return pageNumbers; }
            set { pageNumbers = value; }
        }

        /// <summary>
        /// Gets or sets the format for preview
        /// </summary>
        public PreviewFormats PreviewFormat
        {
            get { return previewFormat; }
            set { previewFormat = value; }
        }

        /// <summary>
        /// Gets or sets the resolution for rendering.
        /// Resolution must be more than zero.
		/// Resolution in the file, if it does not define, is 96.
        /// </summary>
        public int Resolution
        {
            get { return this.resolution; }
            set
            {
                // Zero and negative values are rejected, so the smallest allowed resolution is 1.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("value", value, "Resolution must be more than zero.");
                }
                this.resolution = value;
            }
        }

        /// <summary>
        /// Get or sets value indicating whether comments are rendered
        /// </summary>
        public bool RenderComments
        {
            get { return renderComments; }
            set { renderComments = value; }
        }

        /// <summary>
        /// Get or sets value indicating whether annotations are rendered
        /// </summary>
        public bool RenderAnnotations
        {
            get { return renderAnnotations; }
            set { renderAnnotations = value; }
        }

        /// <summary>
        /// List of worksheet columns which should be rendered
        /// </summary>
        public List<WorksheetColumnsRange> WorksheetColumns
        {
            get { return worksheetColumns; }
            // Stores the caller's list by reference.
            set { worksheetColumns = value;  }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="createPageStream">Method to create source for page bitmap.</param>
        public PreviewOptions(CreatePageStream createPageStream)
        {
            // This constructor leaves ReleasePageStream null.
            this.CreatePageStream = createPageStream;
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="createPageStream">Method to create source for page bitmap.</param>
        /// <param name="releasePageStream">Method to release source for page bitmap.</param>
        public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            this.CreatePageStream = createPageStream;
            this.ReleasePageStream = releasePageStream;
        }
    }
}
