// Stand-in for the iwantedue.OutlookStorage .msg reader (absent): the members 020_MsgReader calls, read through NuGet MsgReader.
using System;
using System.Collections.Generic;
using System.IO;
using Storage = global::MsgReader.Outlook.Storage;

namespace iwantedue
{
    public class OutlookStorage
    {
        public enum RecipientType
        {
            Unknown,
            To,
            CC,
            BCC
        }

        public class Message : IDisposable
        {
            private readonly Storage.Message message;

            /// <summary>
            /// Reads the whole stream first, so the caller may close it as soon as this returns.
            /// </summary>
            public Message(Stream storageStream)
            {
                var copy = new MemoryStream();
                storageStream.CopyTo(copy);
                copy.Position = 0;
                message = new Storage.Message(copy, FileAccess.Read);

                Recipients = message.Recipients.ConvertAll(r => new Recipient(r));
                Attachments = new List<Attachment>();
                foreach (object item in message.Attachments)
                {
                    // embedded messages are not file attachments
                    if (item is Storage.Attachment attachment)
                        Attachments.Add(new Attachment(attachment));
                }
            }

            public string Subject => message.Subject;

            public string BodyText => message.BodyText;

            /// <summary>
            /// Throws when the message holds no RTF body; the caller then makes RTF from the text.
            /// </summary>
            public string BodyRTF => message.BodyRtf ?? throw new InvalidOperationException("The message has no RTF body");

            public string BodyHTML => message.BodyHtml;

            public string From => message.Sender?.DisplayName;

            // No directory is reachable here: both give the address the message holds.
            public string FromAddress => message.Sender?.Email;

            public string FromAddressNOLDAP => message.Sender?.Email;

            public DateTime ReceivedOrSentTime => (message.ReceivedOn ?? message.SentOn)?.LocalDateTime ?? DateTime.MinValue;

            public List<Recipient> Recipients { get; }

            public List<Attachment> Attachments { get; }

            public void Dispose()
            {
                message.Dispose();
            }
        }

        public class Recipient
        {
            internal Recipient(Storage.Recipient recipient)
            {
                switch (recipient.Type)
                {
                    case global::MsgReader.Outlook.RecipientType.To: Type = RecipientType.To; break;
                    case global::MsgReader.Outlook.RecipientType.Cc: Type = RecipientType.CC; break;
                    case global::MsgReader.Outlook.RecipientType.Bcc: Type = RecipientType.BCC; break;
                    default: Type = RecipientType.Unknown; break;
                }
                DisplayName = recipient.DisplayName;
                Email = recipient.Email;
            }

            public RecipientType Type { get; }

            public string DisplayName { get; }

            public string Email { get; }

            public string EmailNOLDAP => Email;
        }

        public class Attachment
        {
            internal Attachment(Storage.Attachment attachment)
            {
                Filename = attachment.FileName;
                Data = attachment.Data;
                ContentId = attachment.ContentId;
            }

            public string Filename { get; }

            public byte[] Data { get; }

            public string ContentId { get; }
        }
    }
}
