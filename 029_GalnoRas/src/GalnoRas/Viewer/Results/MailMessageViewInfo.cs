/*
 * Carries a mail message's view result: the file type and pages go to the base ViewInfo, while the
 * sent date, subject and sender are fixed at construction and exposed only through getters.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Mail message file view information.
    /// </summary>
    public sealed class MailMessageViewInfo : ViewInfo
    {
        private readonly DateTime _sent;
        private readonly string _subject;
        private readonly string _from;

        /// <summary>
        /// Only same-assembly code can construct this; the base constructor throws on null fileType
        /// or pages, but subject and from are stored unchecked and may be null.
        /// </summary>
        internal MailMessageViewInfo(
            FileType fileType,
            List<Page> pages,
            DateTime sent,
            string subject,
            string from)
            : base(fileType, pages)
        {
            _sent = sent;
            _subject = subject;
            _from = from;
        }

        /// <summary>
        /// Sent date.
        /// </summary>
        public DateTime Sent
        {
            get { return _sent; }
        }

        /// <summary>
        /// Subject.
        /// </summary>
        public string Subject
        {
            get { return _subject; }
        }

        /// <summary>
        /// From.
        /// </summary>
        public string From
        {
            get { return _from; }
        }
    }
}
