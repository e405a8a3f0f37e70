namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Plain holder for page count and per-page callbacks. No validation is done, so a zero or
    /// negative PageCount is stored as given.
    /// </summary>
    public class MultipageCreateOptions
    {
        #region Member Variables
        private int m_pageCount;
        /// <summary>
        /// Either callback may be left null. Nothing here requires them to be set.
        /// </summary>
        private BeforePageExportAction m_beforePageExport;
        private AfterPageExportAction m_afterPageExport;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MultipageCreateOptions"/> class.
        /// </summary>
        public MultipageCreateOptions()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the number of pages.
        /// </summary>
        public int PageCount
        {
            get
            {
                return m_pageCount;
            }
            set
            {
                m_pageCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the action, which will be called before a page save.
        /// </summary>
        public BeforePageExportAction BeforePageExport
        {
            get
            {
                return m_beforePageExport;
            }
            set
            {
                m_beforePageExport = value;
            }
        }

        /// <summary>
        /// Gets or sets the action, which will be called after a page save.
        /// </summary>
        public AfterPageExportAction AfterPageExport
        {
            get
            {
                return m_afterPageExport;
            }
            set
            {
                m_afterPageExport = value;
            }
        }
        #endregion
    }
}
