using System;
using System.Text;

namespace GalnoRas.Parser
{
    /// <summary>
    /// This class contains mechanisms for loading documents.
    /// </summary>
    /// In addition to media type this class can contain necessary parameters for proper loading of documents.
    public class LoadOptions : ICloneable
    {
        private string _mediaType;
        private Encoding _encoding;
        private string _password;
        private INotificationReceiver _notificationReceiver;
        private IPasswordProvider _passwordProvider;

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
        /// Specifies options that are applied to load documents.
        /// </summary>
        /// <param name="mediaType">This parameter can stands for document type or it's mime type.
        /// It's for cases when you extract data from OpenOffice documents or Composit source documents.
        /// Document type and mime type constants can be retrieved from related enumerations.
        /// For example:<br /><br />
        /// <see cref="Types.DocumentType.Word"/> or <see cref="Types.MediaType.MicrosoftWordMime"/>
        /// <br /><br />can be specified to load data from Word source documents.</param>
        /// <param name="encoding">Text encoding for document data. <see cref="System.Text.Encoding"/></param>
        /// <param name="password">Password for opening encrypted or protected documents.</param>
        public LoadOptions(string mediaType, Encoding encoding, string password)
        {
            // Values go through the property setters and none is validated, so null media type,
            // encoding or password are all accepted.
            MediaType = mediaType;
            Encoding = encoding;
            Password = password;
        }

        /// <summary>
        /// Gets or sets one of the <see cref="GalnoRas.Parser.Types.MediaType"> Contains information about some file formats.</see> items.
        /// It can be any of <see cref="Types.DocumentType"/> or <see cref="Types.MediaType"/>.
        /// </summary>
        public string MediaType
        {
            get { return _mediaType; }
            set { _mediaType = value; }
        }

        /// <summary>
        /// Gets or sets text encoding for plain text documents processing. <see cref="System.Text.Encoding"/>
        /// </summary>
        public Encoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }

        /// <summary>
        /// Gets or sets password for encrypted or protected documents.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        
        /// <summary>
        /// Gets or sets <see cref="GalnoRas.Parser.INotificationReceiver"/> implementation for error and warning handling
        /// </summary>
        public INotificationReceiver NotificationReceiver
        {
            get { return _notificationReceiver; }
            set { _notificationReceiver = value; }
        }

        /// <summary>
        /// Gets or sets <see cref="GalnoRas.Parser.IPasswordProvider"/> implementation for asking password from user
        /// </summary>
        public IPasswordProvider PasswordProvider
        {
            get { return _passwordProvider; }
            set { _passwordProvider = value; }
        }

        /// <summary>
        /// Creates a new LoadOptions instance which is shallow copy of the current instance
        /// </summary>
        /// <returns>New LoadOptions object</returns>
        public virtual LoadOptions Clone()
        {
            // Only a shallow copy is made: the receiver, provider and Encoding references are
            // shared with the source.
            LoadOptions result = new LoadOptions(this.MediaType, this.Encoding, this.Password);
            result.NotificationReceiver = this.NotificationReceiver;
            result.PasswordProvider = this.PasswordProvider;
            return result;
        }

        #region ICloneable Members

        /// <summary>
        /// The explicit interface member forwards to the typed virtual Clone, so a subclass
        /// override also applies when the object is used as an ICloneable.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
