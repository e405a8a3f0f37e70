/*
 * Flags that choose which mail message parts are output; members combine with bitwise OR.
 */
using System;

namespace GalnoRas.Editor.Options
{
    [Flags]
    public enum MailMessageOutput
    {
        None = 0,
        Body = 1 << 0,
        Subject = 1 << 1,
        Date = 1 << 2,
        To = 1 << 3,
        Cc = 1 << 4,
        Bcc = 1 << 5,
        From = 1 << 6,
        Attachments = 1 << 7,
        Metadata = 1 << 8,
        /// <summary>
        /// Common equals 123: every part except Date, Attachments and Metadata.
        /// </summary>
        Common = Subject | To | Cc
                 | Bcc | From | Body,
        All = Body | Subject | Date | To | Cc
              | Bcc | From | Attachments | Metadata
    }
}
