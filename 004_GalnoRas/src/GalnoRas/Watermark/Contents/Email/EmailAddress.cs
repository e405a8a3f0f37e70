using System.Diagnostics;

namespace GalnoRas.Watermark.Contents.Email
{
    /// <summary>
    /// Provides methods for modifing email addresses.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class EmailAddress
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Email.MailAddress mailAddress;

        /// <summary>
        /// Wraps an Aspose.Email address. Every property reads through to it, so changes made to
        /// the underlying address show here.
        /// </summary>
        internal EmailAddress(Aspose.Email.MailAddress mailAddress)
        {
            this.SetMailAddress(mailAddress);
        }

        /// <summary>
        /// Gets the address in the form of user@host.
        /// </summary>
        public string Address
        {
            get { return this.GetMailAddress().Address; }
        }

        /// <summary>
        /// Gets the display name of the mail addition.
        /// </summary>
        public string DisplayName
        {
            get { return this.GetMailAddress().DisplayName; }
        }

        /// <summary>
        /// Gets mail address as string read from message.
        /// </summary>
        public string OriginalAddressString
        {
            // This is the text as read from the message, while Address gives the user@host form.
            get { return this.GetMailAddress().OriginalAddressString; }
        }

        /// <summary>
        /// Gets the host portion of the mail address.
        /// </summary>
        public string Host
        {
            get { return this.GetMailAddress().Host; }
        }

        /// <summary>
        /// Gets the user portion of the mail address.
        /// </summary>
        public string User
        {
            get { return this.GetMailAddress().User; }
        }

        /// <summary>
        /// Gives internal code the wrapped address to hand back to Aspose.Email.
        /// </summary>
        internal Aspose.Email.MailAddress GetMailAddress()
        {
            return this.mailAddress;
        }

        private void SetMailAddress(Aspose.Email.MailAddress value)
        {
            this.mailAddress = value;
        }
    }
}
