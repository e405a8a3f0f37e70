using System;
using System.IO;
using Aspose.Slides;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Base class for extended interfaces.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class SlidesTextExtractorBase : TextExtractor
    {
        private TextReader textReader;
        private SlideIterator slideIterator;
        private SlidesDocument presentation;

        /// <summary>
        /// Extracts text from the presentation slide by index.
        /// </summary>
        /// <remarks>
        /// It's recommended to use <see cref="T:GalnoRas.Presentation.Extraction.PresentationTextExtractor.ExtractStructured">structured extractor</see>
        /// instead this method to get data about the document.
        /// This enables you not only to get all the text from document,
        /// but get data from metadata, fonts, images, etc.
        /// </remarks>
        /// <param name="slideIndex">The slide index.</param>
        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="GalnoRasParserException" />
        public string ExtractSlide(int slideIndex)
        {
            GetUsageData().AddComponent(StringResources.Get(-1213571737), 1);

            // Check index
            if (!SlidesHelper.ValidateSlideIndex(GetSourceStream(), slideIndex))
            {
                // Index is checked here before ExtractSlide_, so a bad index gives this exception
                // from either override's path.
                throw new GalnoRasParserException(StringResources.Get(-1213572249));
            }

            try
            {
                // Read text
                using (var reader = ExtractSlide_(slideIndex))
                {
                    // The reader from ExtractSlide_ is always disposed here, after it is read to
                    // the end.
                    return reader == null ? null : reader.ReadToEnd();
                }
            }
            catch (Exception exception)
            {
                SendNotification(NotificationMessage.CreateErrorMessage(exception.Message, exception));
                // Listeners are told of the error, then it is rethrown with its stack kept.
                throw;
            }
        }

        #region Service routines

        protected SlidesTextExtractorBase(Stream stream, LoadOptions loadOptions) : base(stream, loadOptions)
        {
            GetUsageData()[StringResources.Get(-1213571737)] = GetUsageData()[StringResources.Get(-1213572534)];
            presentation = new SlidesDocument(GetSourceStream(), loadOptions, this);
        }

        /// <summary>
        /// Gets slide count.
        /// </summary>
        public int SlideCount
        {
            // Last index plus one; an empty presentation gives an iterator last index of -1, and
            // so a count of 0.
            get { return GetSlideIterator().GetLastIndex() + 1; }
        }

        internal SlidesDocument GetPresentation() { return presentation; }

        internal void SetPresentation(SlidesDocument value)
        {
            if (presentation != null)
            {
                // The old presentation is disposed when replaced; Dispose passes null to release
                // it.
                presentation.Dispose();
            }
            presentation = value;
        }

        private SlideIterator GetSlideIterator()
        {
            return slideIterator ?? (slideIterator = new SlideIterator(presentation.GetSlideCount() - 1));
        }

        private TextReader GetTextReader()
        {
            // The reader is built lazily for the current slide and dropped on each slide move or
            // reset.
            return textReader ?? (textReader = ExtractSlide_(GetSlideIterator().GetCurrent()));
        }

        private void SetTextReader(TextReader value)
        {
            if (textReader != null)
            {
                textReader.Dispose();
            }
            textReader = value;
        }

        internal abstract TextReader ExtractSlide_(int slideIndex);

        /// <summary>
        /// Resets the extractor.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            SetTextReader(null);
            // The iterator is reset only if it was built; a reset before any reading does not
            // create it.
            if (slideIterator != null)
            {
                GetSlideIterator().Reset();
            }
        }

        /// <summary>
        /// Moves to next slide.
        /// </summary>
        /// <returns>True if next slide exists.</returns>
        protected bool NextSlide()
        {
            // Checks the next index against the source before moving; the current slide's reader
            // is let go first, so the next read builds one for the new slide.
            if (SlidesHelper.ValidateSlideIndex(GetSourceStream(), GetSlideIterator().GetCurrent() + 1))
            {
                SetTextReader(null);
                return GetSlideIterator().MoveNext();
            }
            return false;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="SlidesTextExtractorBase"/> instance.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            SetTextReader(null);
            SetPresentation(null);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads slides in order and returns null only when the last slide is used up; empty slides
        /// are skipped, not returned as lines.
        /// </summary>
        protected override string PrepareLine()
        {
            string line = null;
            do
            {
                line = GetTextReader().ReadLine();
                if (line != null)
                {
                    break;
                }
            } while (NextSlide());
            return line;
        }

        #endregion
    }
}
