using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad.Dwg.SummaryInfo
{
    /// <summary>
    /// Represents SummaryInfoData class
    /// </summary>
    [ComVisible(false)]
    public class SummaryInfoData : ISummaryInfo
    {
        /// <summary>
        /// Every field starts at its type default: the strings are null rather than empty, the
        /// editing time is TimeSpan.Zero and both dates are DateTime.MinValue until set.
        /// </summary>
        private string title;
        private string subject;
        private string author;
        private string keywords;
        private string comments;
        private string lastSavedBy;
        private string revisionNumber;
        private string hyperlinkBase;
        private TimeSpan editingTime;
        private DateTime createDateTime;
        private DateTime modifiedDateTime;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                // Each string setter stores its value as given, with no trimming or validation, so
                // null and empty strings are both kept and readers should expect either.
                this.title = value;
            }
        }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>
        /// The subject.
        /// </value>
        public string Subject
        {
            get
            {
                return this.subject;
            }
            set
            {
                this.subject = value;
            }
        }

        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        /// <value>
        /// The author.
        /// </value>
        public string Author
        {
            get
            {
                return this.author;
            }
            set
            {
                this.author = value;
            }
        }

        /// <summary>
        /// Gets or sets the keywords.
        /// </summary>
        /// <value>
        /// The keywords.
        /// </value>
        public string Keywords
        {
            get
            {
                return this.keywords;
            }
            set
            {
                this.keywords = value;
            }
        }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>
        /// The comments.
        /// </value>
        public string Comments
        {
            get
            {
                return this.comments;
            }
            set
            {
                this.comments = value;
            }
        }

        /// <summary>
        /// Gets or sets the last saved by.
        /// </summary>
        /// <value>
        /// The last saved by.
        /// </value>
        public string LastSavedBy
        {
            get
            {
                return this.lastSavedBy;
            }
            set
            {
                this.lastSavedBy = value;
            }
        }

        /// <summary>
        /// Gets or sets the revision number.
        /// </summary>
        /// <value>
        /// The revision number.
        /// </value>
        public string RevisionNumber
        {
            get
            {
                return this.revisionNumber;
            }
            set
            {
                this.revisionNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the hyperlink base.
        /// </summary>
        /// <value>
        /// The hyperlink base.
        /// </value>
        public string HyperlinkBase
        {
            get
            {
                return this.hyperlinkBase;
            }
            set
            {
                this.hyperlinkBase = value;
            }
        }

        /// <summary>
        /// Gets or sets the editing time.
        /// </summary>
        /// <value>
        /// The editing time.
        /// </value>
        public TimeSpan EditingTime
        {
            get
            {
                return this.editingTime;
            }
            set
            {
                // No range check is made, so a negative span is stored as it is.
                this.editingTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the create date time.
        /// </summary>
        /// <value>
        /// The create date time.
        /// </value>
        public DateTime CreateDateTime
        {
            get
            {
                return this.createDateTime;
            }
            set
            {
                // The Kind of the value is kept as given; nothing here converts between local time
                // and UTC.
                this.createDateTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the modified date time.
        /// </summary>
        /// <value>
        /// The modified date time.
        /// </value>
        public DateTime ModifiedDateTime
        {
            get
            {
                return this.modifiedDateTime;
            }
            set
            {
                // Not compared with CreateDateTime, so a modified time earlier than the creation
                // time is stored unchanged.
                this.modifiedDateTime = value;
            }
        }
    }
}
