/*
 * Combines several detectors into one and asks them in list order, taking the first non-null
 * answer for content or extension, and true if any child supports a media type. Default holds the
 * standard order of twelve detectors.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class CompositeMediaTypeDetector : MediaTypeDetector
    {
        /// <summary>
        /// When more than one detector would accept a stream or extension, the one listed earlier
        /// wins, so moving an entry can change results.
        /// </summary>
        public static readonly MediaTypeDetector Default
            = new CompositeMediaTypeDetector(new MediaTypeDetector[]
        {
            new EmailMediaTypeDetector(),
            new FictionBookMediaTypeDetector(),
            new CsvMediaTypeDetector(),
            new SlidesMediaTypeDetector(),
            new CellsMediaTypeDetector(),
            new WordsMediaTypeDetector(),
            new PdfMediaTypeDetector(),
            new PersonalStorageMediaTypeDetector(),
            new EpubMediaTypeDetector(),
            new ZipMediaTypeDetector(),
            new ChmMediaTypeDetector(),
            new NoteMediaTypeDetector()
        });

        private readonly List<MediaTypeDetector> detectors;

        /// <summary>
        /// A null sequence throws and null entries are skipped. The entries are copied into a new
        /// list, so later changes to the passed collection have no effect. An empty list makes
        /// every query return null or false.
        /// </summary>
        public CompositeMediaTypeDetector(IEnumerable<MediaTypeDetector> mediaTypeDetectors)
        {
            if (mediaTypeDetectors == null)
            {
                throw new ArgumentNullException(nameof(mediaTypeDetectors));
            }

            detectors = new List<MediaTypeDetector>();
            foreach (MediaTypeDetector md in mediaTypeDetectors)
            {
                if (md != null)
                {
                    detectors.Add(md);
                }
            }
        }

        protected override string DetectByContent(System.IO.Stream stream, LoadOptions loadOptions)
        {
            string mediaType = null;
            foreach (MediaTypeDetector detector in this.detectors)
            {
                // Going through the base Detect makes each child reset Position to 0 before and
                // after reading, so every child starts at the beginning; an exception from any
                // child ends the loop and reaches the caller.
                string _mediaType = detector.Detect(stream, loadOptions);
                if (_mediaType != null)
                {
                    mediaType = _mediaType;
                    break;
                }
            }

            return mediaType;
        }

        protected override string DetectByExt(string ext)
        {
            string mediaType = null;
            foreach (MediaTypeDetector detector in this.detectors)
            {
                // Path.GetExtension of ".XLSX" is ".XLSX", so each child re-derives the same
                // upper-case extension.
                string _mediaType = detector.Detect(ext);
                if (_mediaType != null)
                {
                    mediaType = _mediaType;
                    break;
                }
            }
            return mediaType;
        }
        
        protected override bool CheckMediaType(string mediaType)
        {
            foreach (MediaTypeDetector detector in this.detectors)
            {
                if (detector.Supports(mediaType))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
