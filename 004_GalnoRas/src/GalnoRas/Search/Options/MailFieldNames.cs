using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Provides a collection of emails fields names.
    /// </summary>
    [ComVisible(false)]
    public static class MailFieldNames
    {
        /// <summary>
        /// Field containing email message body.
        /// </summary>
        public const string MailMessageBody = "MailMessageBody";
        /// <summary>
        /// Field containing email sender name.
        /// </summary>
        public const string MailSenderName = "MailSenderName";
        /// <summary>
        /// Field containing email display to.
        /// </summary>
        public const string MailDisplayTo = "MailDisplayTo";
        /// <summary>
        /// Field containing email message subject.
        /// </summary>
        public const string MailSubject = "MailSubject";
    }
}
