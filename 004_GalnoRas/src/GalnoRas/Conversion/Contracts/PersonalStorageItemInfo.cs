namespace GalnoRas.Conversion.Contracts
{
    using System;
    using System.Collections.Generic;
#if NETFRAMEWORK
    using System.Runtime.InteropServices;
#endif

    /// <summary>
    /// The PersonalStorageItem information.
    /// </summary>
#if NETFRAMEWORK
    [ComVisible(false)]
#endif
    public sealed class PersonalStorageItemInfo : ValueObject
    {
        private readonly string title;
        private readonly string from;
        private readonly string to;
        private readonly string cc;
        private readonly string bcc;
        private readonly string subject;
        private readonly DateTime? sent;
        private readonly long size;
        private readonly int attachmentsCount;

        internal PersonalStorageItemInfo(string title, string from, string to, string cc, string bcc, string subject, DateTime? sent, long size, int attachmentsCount)
        {
            this.title = title ?? string.Empty;
            this.from = from ?? string.Empty;
            this.to = to ?? string.Empty;
            this.cc = cc ?? string.Empty;
            this.bcc = bcc ?? string.Empty;
            this.subject = subject ?? string.Empty;
            this.sent = sent;
            this.size = size;
            this.attachmentsCount = attachmentsCount;
        }

        /// <summary>
        /// Gets the name of item.
        /// </summary>
        public string Title => this.title;

        /// <summary>
        /// Gets who send the item.
        /// </summary>
        public string From => this.from;

        /// <summary>
        /// Gets who retrieve the item.
        /// </summary>
        public string To => this.to;

        /// <summary>
        /// Gets who retrieve a copy of the item.
        /// </summary>
        public string Cc => this.cc;

        /// <summary>
        /// Gets who retrieve a blind copy of the item.
        /// </summary>
        public string Bcc => this.bcc;

        /// <summary>
        /// Gets the subject of item.
        /// </summary>
        public string Subject => this.subject;

        /// <summary>
        /// Gets the date and time the item was sent.
        /// </summary>
        public DateTime? Sent => this.sent;

        /// <summary>
        /// Gets the size of item.
        /// </summary>
        public long Size => this.size;

        /// <summary>
        /// Gets the number of attachments in item.
        /// </summary>
        public int AttachmentsCount => this.attachmentsCount;

        /// <inheritdoc cref="ValueObject.GetEqualityComponents" />
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Title;
            yield return From;
            yield return To;
            yield return Cc;
            yield return Bcc;
            yield return Subject;
            yield return Sent;
            yield return Size;
            yield return AttachmentsCount;
        }
    }
}
