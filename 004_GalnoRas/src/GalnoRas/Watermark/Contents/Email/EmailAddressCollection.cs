/*
 * Builds a read-only list of EmailAddress wrappers, one for each address in the given mail address
 * collection and in the same order; the list is filled once, at construction.
 */
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Email
{
    /// <summary>
    /// Provides methods for modifing collection of email addresses.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class EmailAddressCollection : ReadOnlyListBase<EmailAddress>
    {
        internal EmailAddressCollection(Aspose.Email.MailAddressCollection mailAddressCollection)
        {
            foreach (var mailAddress in mailAddressCollection)
            {
                this.GetItems().Add(new EmailAddress(mailAddress));
            }
        }
    }
}
