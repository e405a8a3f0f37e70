namespace GalnoRas.Metadata.Formats.Ebook.Fb2
{
    /// <summary>
    /// Represents information about an Fb2 document publishing
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Fb2PublishInfo : Common.CustomPackage
    {
        /// <summary>
        /// Gets the book name.
        /// </summary>
        public string BookName
        {
            // Each accessor pair must use the same key string, because the getter reads only what
            // its setter stored.
            get { return GetValue("book-name").ToClass<string>(); }
        }

        internal void SetBookName(string value)
        {
            SetValue("book-name", value);
        }

        /// <summary>
        /// Gets the publisher.
        /// </summary>
        public string Publisher
        {
            get { return GetValue("publisher").ToClass<string>(); }
        }

        internal void SetPublisher(string value)
        {
            SetValue("publisher", value);
        }

        /// <summary>
        /// Gets the city.
        /// </summary>
        public string City
        {
            get { return GetValue("city").ToClass<string>(); }
        }
        internal void SetCity(string value)
        {
            SetValue("city", value);
        }

        /// <summary>
        /// Gets the year.
        /// </summary>
        public string Year
        {
            // The year is stored and returned as a string, so a year that is not a number is kept
            // as written.
            get { return GetValue("year").ToClass<string>(); }
        }
        internal void SetYear(string value)
        {
            SetValue("year", value);
        }

        /// <summary>
        /// Gets the ISBN.
        /// </summary>
        public string Isbn
        {
            // The ISBN is kept as a plain string, and no format check is done here.
            get { return GetValue("isbn").ToClass<string>(); }
        }
        internal void SetIsbn(string value)
        {
            SetValue("isbn", value);
        }

        /// <summary>
        /// Gets the sequence.
        /// </summary>
        public Fb2Sequence Sequence
        {
            get { return GetValue("sequence").ToClass<Fb2Sequence>(); }
        }
        internal void SetSequence(Fb2Sequence value)
        {
            SetValue("sequence", value);
        }
    }
}
