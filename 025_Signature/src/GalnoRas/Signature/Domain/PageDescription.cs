namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Page characteristics. 
    /// </summary>
    public class PageDescription
    {
        #region Private Fields

        /// <summary>
        /// No range checks are made, so zero or negative values are stored as given. At 72 points
        /// per inch, a width of 144 is two inches.
        /// </summary>
        private int _width;
        private int _height;
        private int _pageNumber;

        #endregion        
        #region Public Properties

        /// <summary>
        /// Page width in points (1/72 of inch)
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }


        /// <summary>
        /// Page height in points (1/72 of inch)
        /// </summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Page number
        /// </summary>
        public int PageNumber
        {
            get { return _pageNumber; }
            set { _pageNumber = value; }
        }

        #endregion        
    }
}
