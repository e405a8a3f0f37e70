using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Pdf document info
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class PdfDocumentInfo : ValueObject
    {
        /// <summary>
        /// Every member starts null, and nothing in this class checks or fills in values.
        /// </summary>
        private string _author;
        /// <summary>
        /// Gets or sets the document author
        /// </summary>
        public string Author
        {
            get => _author;
            set
            {
                _author = value;
            }
        }

        /// <summary>
        /// The creation date and its time zone are stored separately, and the offset is never
        /// applied to the date here.
        /// </summary>
        private DateTime? _creationDate;
        /// <summary>
        /// Gets or sets document creation date
        /// </summary>
        public DateTime? CreationDate
        {
            get => _creationDate;
            set
            {
                _creationDate = value;
            }
        }

        /// <summary>
        /// An offset such as TimeSpan.FromHours(2) is kept as given, with no range check.
        /// </summary>
        private TimeSpan? _creationTimeZone;
        /// <summary>
        /// Gets or sets the document creation time zone
        /// </summary>
        public TimeSpan? CreationTimeZone
        {
            get => _creationTimeZone;
            set
            {
                _creationTimeZone = value;
            }
        }

        private string _creator;
        /// <summary>
        /// Gets or sets document creator application name
        /// </summary>
        public string Creator
        {
            get => _creator;
            set
            {
                _creator = value;
            }
        }

        private string _keywords;
        /// <summary>
        /// Gets or sets document keywords
        /// </summary>
        public string Keywords
        {
            get => _keywords;
            set
            {
                _keywords = value;
            }
        }

        /// <summary>
        /// The modification date is also kept apart from ModTimeZone and is not adjusted by it.
        /// </summary>
        private DateTime? _modDate;
        /// <summary>
        /// Gets or sets the document modification date
        /// </summary>
        public DateTime? ModDate
        {
            get => _modDate;
            set
            {
                _modDate = value;
            }
        }

        private TimeSpan? _modTimeZone;
        /// <summary>
        /// Gets or sets the document modification time zone
        /// </summary>
        public TimeSpan? ModTimeZone
        {
            get => _modTimeZone;
            set
            {
                _modTimeZone = value;
            }
        }

        private string _producer;
        /// <summary>
        /// Gets or sets document producer application name
        /// </summary>
        public string Producer
        {
            get => _producer;
            set
            {
                _producer = value;
            }
        }

        private string _subject;
        /// <summary>
        /// Gets or sets document subject
        /// </summary>
        public string Subject
        {
            get => _subject;
            set
            {
                _subject = value;
            }
        }

        private string _title;
        /// <summary>
        /// Gets or sets the document title
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// Gets components of class to be used in custom comparison.
        /// </summary>
        /// <returns>Components</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // DateTime equality compares ticks and ignores Kind. A Utc and a Local date with equal
            // ticks therefore match, and only the separate time zone components tell them apart.
            yield return Author;
            yield return CreationDate;
            yield return CreationTimeZone;
            yield return Creator;
            yield return Keywords;
            yield return ModDate;
            yield return ModTimeZone;
            yield return Producer;
            yield return Subject;
            yield return Title;
        }
    }
}
