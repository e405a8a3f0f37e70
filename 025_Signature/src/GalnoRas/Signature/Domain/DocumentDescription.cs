using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Base document description
    /// </summary>
    public class DocumentDescription
    {
        #region Fields

        private string guid;
        private string password;
        private IList<PageDescription> pages;
        private int pageCount;
        private int widthForMaxHeight;
        private int maxPageHeight;
        private string fileFormat;
        private string extension;
        private DateTime dateCreated;
        private DateTime dateModified;
        private long size;

        #endregion

        #region Ctors.

        /// <summary>
        /// Default ctor.
        /// </summary>
        public DocumentDescription()
        {
            // Strings start empty rather than null, and both dates start at the creation time.
            // Pages stays null, so AddPage cannot be used on an instance built this way.
            this.Guid = string.Empty;
            this.Password = string.Empty;
            this.PageCount = 0;
            this.WidthForMaxHeight = 0;
            this.MaxPageHeight = 0;
            this.Size = 0;
            this.DateCreated = DateTime.Now;
            this.DateModified = DateTime.Now;
            this.FileFormat = string.Empty;
            this.Extension = string.Empty;
        }

        /// <summary>
        /// Constructor with document guid.
        /// </summary>
        /// <param name="guid">Document guid</param>
        public DocumentDescription(string guid)
            : this(guid, null)
        {
            this.Guid = guid;
        }

        /// <summary>
        /// Constructor with document guid and password.
        /// </summary>
        /// <param name="guid">Document guid.</param>
        /// <param name="password">Document password.</param>
        public DocumentDescription(string guid, string password)
        {
            // Only Guid and Password are set here; this constructor also backs the one-argument
            // one, with a null password. Pages, FileFormat and Extension stay null, and the dates
            // stay DateTime.MinValue.
            this.Guid = guid;
            this.Password = password;
        }

        /// <summary>
        /// Constructor with Document guid and page count parameters.
        /// </summary>
        /// <param name="guid">Document guid.</param>
        /// <param name="pageCount">Number of document pages.</param>
        internal DocumentDescription(string guid, int pageCount)
        {
            this.Guid = guid;
            this.PageCount = pageCount;
            // Pages becomes a fixed-size array with pageCount empty slots. AddPage fills them by
            // index, so page numbers must be zero-based and below pageCount, and slots never added
            // stay null. Through IList the array accepts index assignment but throws on Add. A
            // count of zero gives an empty array, and a negative count throws OverflowException.
            this.Pages = new PageDescription[pageCount];
            this.WidthForMaxHeight = 0;
            this.MaxPageHeight = 0;
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// guid (name) of document file -- used to identify document at local/shared file system and for getting template back from file system.
        /// </summary>
        public string Guid
        {
            get
            {
                return guid;
            }
            set
            {
                this.guid = value;
            }
        }

        /// <summary>
        /// Document password to open, only 40-bit RC4 encryption supported.
        /// </summary>
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// Document pages descriptions.
        /// </summary>
        public IList<PageDescription> Pages
        {
            get
            {
                return this.pages;
            }
            set
            {
                this.pages = value;
            }
        }

        /// <summary>
        /// Number of document pages.
        /// </summary>
        public int PageCount
        {
            get
            {
                return this.pageCount;
            }
            set
            {
                this.pageCount = value;
            }
        }

        /// <summary>
        /// Get or set the width for max height
        /// </summary>
        public int WidthForMaxHeight
        {
            get
            {
                return this.widthForMaxHeight;
            }
            set
            {
                this.widthForMaxHeight = value;
            }
        }

        /// <summary>
        /// Document page maximum height.
        /// </summary>
        public int MaxPageHeight
        {
            get
            {
                return this.maxPageHeight;
            }
            set
            {
                this.maxPageHeight = value;
            }
        }


        /// <summary>
        /// Return the file format
        /// </summary>
        public string FileFormat
        {
            get
            {
                return this.fileFormat;
            }
            set
            {
                this.fileFormat = value;
            }
        }

        /// <summary>
        /// Return or set the extension
        /// </summary>
        public string Extension
        {
            get
            {
                return this.extension;
            }
            set
            {
                this.extension = value;
            }
        }

        /// <summary>
        /// Return or set date created
        /// </summary>
        public DateTime DateCreated
        {
            get
            {
                return this.dateCreated;
            }
            set
            {
                this.dateCreated = value;
            }
        }

        /// <summary>
        /// Return or set date modified
        /// </summary>
        public DateTime DateModified
        {
            get
            {
                return this.dateModified;
            }
            set
            {
                this.dateModified = value;
            }
        }

        /// <summary>
        /// Return or set the size
        /// </summary>
        public long Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Stores the page at index pageNumber, replacing any page already there, and tracks the
        /// tallest page. While MaxPageHeight is 0, the next page always sets it. A tie keeps the
        /// width of the page added first. Example: pages of 600x800, 700x1000 and 900x1000, added
        /// in that order, give MaxPageHeight 1000 and WidthForMaxHeight 700.
        /// </summary>
        internal PageDescription AddPage(int width, int height, int pageNumber)
        {
            PageDescription page = new PageDescription { Width = width, Height = height, PageNumber = pageNumber };
            this.Pages[pageNumber] = page;
            if (this.MaxPageHeight == 0 || height > this.MaxPageHeight)
            {
                this.MaxPageHeight = height;
                this.WidthForMaxHeight = width;
            }

            return page;
        }
        #endregion
    }
}
