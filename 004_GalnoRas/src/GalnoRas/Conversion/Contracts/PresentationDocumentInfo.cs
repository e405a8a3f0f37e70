using DOC = Aspose.Slides.Presentation;

using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains information about a presentation document.
    /// </summary>
    [ComVisible(false)]
    public class PresentationDocumentInfo : DocumentInfo
    {
        /// <summary>
        /// The password flag comes from the caller rather than from the loaded presentation. Format
        /// and size go to the base class.
        /// </summary>
        internal PresentationDocumentInfo(DOC document, FileType ft, long size, bool passwordProtected)
            : base(ft, size)
        {
            // For presentations, the page count is the number of slides.
            PagesCount = document.Slides.Count;
            Author = document.DocumentProperties.Author;
            CreationDate = document.DocumentProperties.CreatedTime;
            Title = document.DocumentProperties.Title;
            IsPasswordProtected = passwordProtected;
        }


        /// <summary>
        /// Gets the document title set in its properties.
        /// </summary>
        /// <value>
        /// The document title.
        /// </value>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the name of the author set in document properties.
        /// </summary>
        /// <value>
        /// The document author..
        /// </value>
        public string Author { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the document is password protected.
        /// </summary>
        /// <value>
        /// <c>true</c> if the document is password protected; otherwise, <c>false</c>.
        /// </value>
        public bool IsPasswordProtected { get; private set; }
    }
}
