/*
 * Represents a linked resource embedded in a message. Its bytes, content ID and media type come
 * from the base class, which receives the same linked resource as its attachment base, while
 * GetLinkedResource exposes the resource itself to internal callers.
 */
using System.Diagnostics;

namespace GalnoRas.Watermark.Contents.Email
{
    /// <summary>
    /// Represents an email embedded object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class EmailEmbeddedObject : EmailAttachmentBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Email.LinkedResource linkedResource;

        internal EmailEmbeddedObject(EmailContent emailContent, Aspose.Email.LinkedResource linkedResource)
            : base(emailContent, linkedResource)
        {
            this.SetLinkedResource(linkedResource);
        }

        internal Aspose.Email.LinkedResource GetLinkedResource()
        {
            return this.linkedResource;
        }

        private void SetLinkedResource(Aspose.Email.LinkedResource value)
        {
            this.linkedResource = value;
        }
    }
}
