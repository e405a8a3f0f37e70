using System;

namespace GalnoRas.Metadata.Formats.Ebook.Fb2
{
    /// <summary>
    /// Represents Fb2 document info.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Fb2DocumentInfo : Common.CustomPackage
    {
        /// <summary>
        /// Gets the document authors.
        /// </summary>
        public Fb2Author[] Authors
        {
            // The key is singular, "author", even though the value is an array of Fb2Author.
            get { return GetValue("author").ToArray<Fb2Author>(); }
        }

        /// <summary>
        /// Authors and Publishers share the Fb2Author type but are stored under separate keys.
        /// </summary>
        internal void SetAuthors(Fb2Author[] value)
        {
            SetValue("author", value);
        }

        /// <summary>
        /// Gets a program used name .
        /// </summary>
        public string ProgramUsed
        {
            get { return GetValue("program-used").ToClass<string>(); }
        }

        internal void SetProgramUsed(string value)
        {
            SetValue("program-used", value);
        }

        /// <summary>
        /// Gets a date.
        /// </summary>
        public string Date
        {
            // The date is kept as a string, and no date parsing is done here.
            get { return GetValue("date").ToClass<string>(); }
        }
        
        internal void SetDate(string value)
        {
            SetValue("date", value);
        }

        /// <summary>
        /// Gets a source url.
        /// </summary>
        public string SrcUrl
        {
            get { return GetValue("src-url").ToClass<string>(); }
        }
        internal void SetSrcUrl(string value)
        {
            SetValue("src-url", value);
        }

        /// <summary>
        /// Gets a source ocr.
        /// </summary>
        public string SrcOcr
        {
            get { return GetValue("src-ocr").ToClass<string>(); }
        }
        internal void SetSrcOcr(string value)
        {
            SetValue("src-ocr", value);
        }

        /// <summary>
        /// Gets an identifier.
        /// </summary>
        public string Id
        {
            get { return GetValue("id").ToClass<string>(); }
        }
        internal void SetId(string value)
        {
            SetValue("id", value);
        }

        /// <summary>
        /// Gets a version.
        /// </summary>
        public string Version
        {
            get { return GetValue("version").ToClass<string>(); }
        }
        internal void SetVersion(string value)
        {
            SetValue("version", value);
        }

        /// <summary>
        /// Gets publishers.
        /// </summary>
        public Fb2Author[] Publishers
        {
            // The key is singular, "publisher", and the value is an array of Fb2Author.
            get { return GetValue("publisher").ToArray<Fb2Author>(); }
        }

        internal void SetPublishers(Fb2Author[] value)
        {
            SetValue("publisher", value);
        }
    }
}
