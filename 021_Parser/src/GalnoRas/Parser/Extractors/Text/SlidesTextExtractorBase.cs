using System;
using System.IO;
using GalnoRas.Parser.Util;
using GalnoRas.Parser.Extractors.Text;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Provides base text extraction from presentations.
    /// </summary>
    public abstract class SlidesTextExtractorBase : TextExtractor
    {
        /// <summary>
        /// Reader for the current slide; it is created lazily and disposed whenever it is replaced.
        /// </summary>
        private TextReader textReader;
        /// <summary>
        /// Tracks which slide is being read; created on first use from the slide count.
        /// </summary>
        private BoolEnumerator<int> slideReads;
        private SlidesAccessProvider slidesAccessProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesTextExtractorBase"/> class.
        /// </summary>
        /// <param name="stream">An input stream containing the contents of the file.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <exception cref="ArgumentNullException"><c>stream</c> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><c>stream</c> does not support reading.</exception>
        /// <exception cref="GalnoRasParserException">An error occurred reading the contents of the <c>stream</c>.</exception>
        protected SlidesTextExtractorBase(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            // The stream is taken from the base after it has validated it and the licence. Setting
            // through the property disposes any previous provider.
            SlidesAccessProvider = new SlidesAccessProvider(GetDocumentStream(), loadOptions, this);
        }

        /// <summary>
        /// Gets the slide count.
        /// </summary>
        public int SlideCount
        {
            // The enumerator holds the last index, so for a 3-slide file it holds 2 and the count
            // is 3.
            get { return SlideReads.GetListEndIndex() + 1; }
        }

        /// <summary>
        /// Gets slides adcess provider.
        /// </summary>
        internal SlidesAccessProvider SlidesAccessProvider
        {
            get { return slidesAccessProvider; }
            set
            {
                // Replacing or clearing the provider disposes the old one, which makes setting
                // null the disposal path.
                if (slidesAccessProvider != null)
                {
                    slidesAccessProvider.Dispose();
                }
                slidesAccessProvider = value;
            }
        }

        private BoolEnumerator<int> SlideReads
        {
            get
            {
                if (slideReads == null)
                {
                    // Created with the last slide index; an empty presentation gives -1 and a
                    // SlideCount of 0.
                    slideReads = new BoolEnumerator<int>(SlidesAccessProvider.GetSlideCount() - 1);
                }
                return slideReads;
            }
        }

        private TextReader Reader
        {
            get
            {
                if (textReader == null)
                {
                    // Opens the current slide only when it is first read, so no slide is parsed
                    // until text is requested.
                    textReader = ReadSlide(SlideReads.Current);
                }
                return textReader;
            }
            set
            {
                // Replacing the reader always disposes the previous one; setting null releases it.
                if (textReader != null)
                {
                    textReader.Dispose();
                }
                textReader = value;
            }
        }

        /// <summary>
        /// Extracts text from slide with specified index.
        /// </summary>
        /// <param name="slideIndex">Zero-based index of the slide.</param>
        /// <returns>The text.</returns>
        /// <exception cref="GalnoRasParserException">An error occurred extracting text from the slide.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="slideIndex"/> is negative or greater than or equal to <see cref="SlideCount"/>.</exception>
        public string ExtractSlide(int slideIndex)
        {
            // Indexes the licence does not allow are rejected here with the invalid-index message,
            // before the subclass's own range check.
            if (!LicenseVerifier.IsValidPageIndex(GetDocumentStream(), slideIndex))
            {
                throw new GalnoRasParserException(InvalidPageIndex.Message);
            }
            try
            {
                // Every call opens its own reader and does not disturb the sequential reader used
                // by PrepareLine.
                using (TextReader tr = ReadSlide(slideIndex))
                {
                    return tr == null ? null : tr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // The error is sent to the notification receiver and then rethrown unchanged.
                SendNotification(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
        }

        #region Overrides

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Drops the current slide reader, so the next read reopens a slide from the start.
            Reader = null;
            // Checks the field directly so that Reset does not create the enumerator, or query the
            // slide count, if nothing has been read yet.
            if (slideReads != null)
            {
                SlideReads.Reset();
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by this class and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The reader is released first, then the provider, and the stream last in the base
            // class.
            Reader = null;
            SlidesAccessProvider = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Retrieves next line of text.
        /// </summary>
        /// <returns>A next line of text or null if there are no more text.</returns>
        protected override string PrepareLine()
        {
            string result = null;
            do
            {
                // An exhausted slide returns null, and the loop moves on to the next slide. Slides
                // with no lines are skipped this way.
                result = Reader.ReadLine();
                if (result != null)
                {
                    break;
                }
            } while (NextSlide());
            return result;
        }

        #endregion

        /// <summary>
        /// Changes current slide reader to next. 
        /// </summary>
        /// <returns><c>true</c> if there are unread slide, otherwise - <c>false</c>.</returns>
        protected bool NextSlide()
        {
            // Stops at the first slide the licence does not allow, even if the document has more
            // slides.
            if (LicenseVerifier.IsValidPageIndex(GetDocumentStream(), SlideReads.Current + 1))
            {
                // The old reader is dropped before moving, so the Reader getter opens the new
                // current slide.
                Reader = null;
                return SlideReads.MoveNext();
            }
            return false;
        }

        /// <summary>
        /// Returns text reader for the slide.
        /// </summary>
        /// <param name="slideIndex">Zero-based index of the slide.</param>
        /// <returns>The slide text.</returns>
        internal abstract TextReader ReadSlide(int slideIndex);
    }
}
