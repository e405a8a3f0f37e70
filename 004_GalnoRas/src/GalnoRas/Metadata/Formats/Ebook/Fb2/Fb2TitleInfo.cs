namespace GalnoRas.Metadata.Formats.Ebook.Fb2
{
    /// <summary>
    /// Represents information about an Fb2 document header.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Fb2TitleInfo : Common.CustomPackage
    {
        /// <summary>
        /// Gets name of the book.
        /// </summary>
        public string BookTitle
        {
            // Every property reads the key that its internal setter writes, so a key may only be
            // renamed in both places.
            get { return GetValue("book-title").ToClass<string>(); }
        }

        internal void SetBookTitle(string value)
        {
            SetValue("book-title", value);
        }

        /// <summary>
        /// Gets the authors of the document.
        /// </summary>
        public Fb2Author[] Authors
        {
            // Authors and Translators both hold Fb2Author arrays, under the keys "author" and
            // "translator".
            get { return GetValue("author").ToArray<Fb2Author>(); }
        }

        internal void SetAuthors(Fb2Author[] value)
        {
            SetValue("author", value);
        }
        
        /// <summary>
        /// Gets the genres of document.
        /// </summary>
        public Fb2Genre[] Genres
        {
            // Genres are stored as an Fb2Genre array under the singular key "genre".
            get { return GetValue("genre").ToArray<Fb2Genre>(); }
        }

        internal void SetGenres(Fb2Genre[] value)
        {
            SetValue("genre", value);
        }
        
        /// <summary>
        /// Gets a keywords.
        /// </summary>
        public string Keywords
        {
            get { return GetValue("keywords").ToClass<string>(); }
        }

        internal void SetKeywords(string value)
        {
            SetValue("keywords", value);
        }

        /// <summary>
        /// Gets the date.
        /// </summary>
        public string Date
        {
            get { return GetValue("date").ToClass<string>(); }
        }
        internal void SetDate(string value)
        {
            SetValue("date", value);
        }

        /// <summary>
        /// Gets coverpage images.
        /// </summary>
        public string[] Coverpage
        {
            // Cover page entries are plain strings, one per image.
            get { return GetValue("coverpage").ToArray<string>(); }
        }

        internal void SetCoverpage(string[] value)
        {
            SetValue("coverpage", value);
        }

        /// <summary>
        /// Gets the language of the document.
        /// </summary>
        public string Lang
        {
            get { return GetValue("lang").ToClass<string>(); }
        }

        internal void SetLang(string value)
        {
            SetValue("lang", value);
        }

        /// <summary>
        /// Gets source document language.
        /// </summary>
        public string SrcLang
        {
            // Lang is the book's own language, and src-lang is the language of the source
            // document.
            get { return GetValue("src-lang").ToClass<string>(); }
        }

        internal void SetSrcLang(string value)
        {
            SetValue("src-lang", value);
        }

        /// <summary>
        /// Gets the translators.
        /// </summary>
        public Fb2Author[] Translators
        {
            get { return GetValue("translator").ToArray<Fb2Author>(); }
        }
        internal void SetTranslators(Fb2Author[] value) 
        {
            SetValue("translator", value);
        }

        /// <summary>
        /// Gets the sequence.
        /// </summary>
        public Fb2Sequence Sequence
        {
            // The sequence is a single Fb2Sequence, not an array.
            get { return GetValue("sequence").ToClass<Fb2Sequence>(); }
        }
        internal void SetSequence(Fb2Sequence value) 
        {
            SetValue("sequence", value);
        }
    }
}
