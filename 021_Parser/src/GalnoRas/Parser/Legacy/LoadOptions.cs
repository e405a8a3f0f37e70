using System;
using System.Text;
using GalnoRas.Parser.Legacy.Options;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Specifies container load options.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class LoadOptions : ICloneable
    {
        /// <summary>
        /// Stays null unless set; a null value tells the preview factory to work out the type from
        /// the media type or the stream.
        /// </summary>
        private DocumentType? documentType = null;
        private string mediaType;
        private Encoding encoding;
        private string password;
        private INotificationReceiver notificationReceiver;
        private IPasswordProvider passwordProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadOptions"/> class with no media type, encoding or password.
        /// </summary>
        public LoadOptions()
            : this(null, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadOptions"/> class with no password.
        /// </summary>
        public LoadOptions(string mediaType, Encoding encoding)
            : this(mediaType, encoding, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadOptions"/> class.
        /// </summary>
        public LoadOptions(string mediaType, Encoding encoding, string password)
        {
            // Any of these may be null; the preview factory runs media type detection only when
            // both MediaType and DocumentType are null.
            MediaType = mediaType;
            Encoding = encoding;
            Password = password;
        }

        /// <summary>
        /// Gets the document type.
        /// </summary>
        public DocumentType? DocumentType { get { return documentType; } set { documentType = value; } }

        /// <summary>
        /// Gets the media type of the container.
        /// </summary>
        public string MediaType { get { return mediaType; } set { mediaType = value; } }

        /// <summary>
        /// Gets the encoding of characters.
        /// </summary>
        public Encoding Encoding { get { return encoding; } set { encoding = value; } }

        /// <summary>
        /// Gets the container password.
        /// </summary>
        public string Password { get { return password; } set { password = value; } }

        /// <summary>
        /// Gets the notification receiver.
        /// </summary>
        public INotificationReceiver NotificationReceiver { get { return notificationReceiver; } set { notificationReceiver = value; } }

        /// <summary>
        /// Gets the password provider.
        /// </summary>
        public IPasswordProvider PasswordProvider { get { return passwordProvider; } set { passwordProvider = value; } }

        /// <summary>
        /// Creates a shallow copy of the <see cref="LoadOptions"/>.
        /// </summary>
        /// <returns>Returns <see cref="LoadOptions"/></returns>
        public virtual LoadOptions Clone()
        {
            // Shallow copy: the Encoding, NotificationReceiver and PasswordProvider objects are
            // shared with the original, not duplicated.
            LoadOptions result = new LoadOptions(MediaType, Encoding, Password);
            result.NotificationReceiver = NotificationReceiver;
            result.PasswordProvider = PasswordProvider;
            // DocumentType is copied as well, so a type fixed on the original also skips detection
            // on the copy.
            result.DocumentType = DocumentType;

            return result;
        }

        /// <summary>
        /// Explicit implementation, so ICloneable callers get the same copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
