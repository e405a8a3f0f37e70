// Stands in for the e-mail library's MailMessage: reads .eml/.emlx with MimeKit and .msg with MsgReader, and writes the message as HTML or MHTML.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace Aspose.Email
{
    public class MailMessage
    {
        private readonly MimeMessage message;

        private MailMessage(MimeMessage message)
        {
            this.message = message;
        }

        /// <summary>
        /// Loads a message file; the format is taken from the extension (.msg, .emlx), else from the content.
        /// </summary>
        public static MailMessage Load(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            using (FileStream fs = File.OpenRead(fileName))
            {
                if (ext == ".msg")
                    return Load(fs, new MsgLoadOptions());
                if (ext == ".emlx")
                    return Load(fs, new EmlxLoadOptions());
                return Load(fs, null);
            }
        }

        /// <summary>
        /// Loads a message from a stream; without options an Outlook (compound file) message is told from a MIME one by its first bytes.
        /// </summary>
        public static MailMessage Load(Stream stream, LoadOptions options)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            MemoryStream data = new MemoryStream();
            stream.CopyTo(data);
            data.Position = 0;
            MailFormat format = options != null ? options.Format : (IsCompoundFile(data.ToArray()) ? MailFormat.Msg : MailFormat.Eml);
            switch (format)
            {
                case MailFormat.Msg:
                    return new MailMessage(FromMsg(data));
                case MailFormat.Emlx:
                    return new MailMessage(MimeMessage.Load(EmlxBody(data.ToArray())));
                default:
                    return new MailMessage(MimeMessage.Load(data));
            }
        }

        /// <summary>
        /// Writes the message as one HTML page (a header block, then the body) or as MHTML holding that page and its inline images.
        /// </summary>
        public void Save(Stream stream, SaveOptions options)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (options == null)
                throw new ArgumentNullException("options");
            MimeEntity[] inline = this.message.BodyParts.OfType<MimePart>().Where(p => !string.IsNullOrEmpty(p.ContentId) && !(p is TextPart)).ToArray();
            string page = this.HtmlPage();
            if (!options.IsMhtml)
            {
                // Inline images are referred to by cid:; a lone HTML page carries them as data URIs.
                foreach (MimePart part in inline)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        part.Content.DecodeTo(ms);
                        page = page.Replace("cid:" + part.ContentId, "data:" + part.ContentType.MimeType + ";base64," + Convert.ToBase64String(ms.ToArray()));
                    }
                }
                byte[] bytes = new UTF8Encoding(false).GetBytes(page);
                stream.Write(bytes, 0, bytes.Length);
                return;
            }
            TextPart html = new TextPart("html");
            html.SetText(Encoding.UTF8, page);
            MultipartRelated related = new MultipartRelated();
            related.Root = html;
            foreach (MimePart part in inline)
                related.Add(part);
            MimeMessage mhtml = new MimeMessage();
            mhtml.From.AddRange(this.message.From);
            mhtml.Subject = this.message.Subject ?? string.Empty;
            mhtml.Date = this.message.Date;
            mhtml.Body = related;
            mhtml.WriteTo(FormatOptions.Default, stream);
        }

        private string HtmlPage()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>\r\n<html><head><meta charset=\"utf-8\"><title>").Append(WebUtility.HtmlEncode(this.message.Subject ?? string.Empty)).Append("</title></head>\r\n<body>\r\n<table>\r\n");
            HeaderRow(sb, "From", this.message.From.ToString());
            if (this.message.Date != DateTimeOffset.MinValue)
                HeaderRow(sb, "Sent", this.message.Date.ToString("f"));
            HeaderRow(sb, "To", this.message.To.ToString());
            HeaderRow(sb, "Cc", this.message.Cc.ToString());
            HeaderRow(sb, "Subject", this.message.Subject);
            HeaderRow(sb, "Attachments", string.Join("; ", this.message.Attachments.Select(a => a.ContentDisposition != null && a.ContentDisposition.FileName != null ? a.ContentDisposition.FileName : a.ContentType.Name).Where(n => n != null)));
            sb.Append("</table>\r\n<hr>\r\n");
            string body = this.message.HtmlBody;
            if (body != null)
            {
                Match m = Regex.Match(body, @"<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                sb.Append(m.Success ? m.Groups[1].Value : body);
            }
            else
            {
                sb.Append("<pre style=\"white-space: pre-wrap; font-family: inherit\">").Append(WebUtility.HtmlEncode(this.message.TextBody ?? string.Empty)).Append("</pre>");
            }
            sb.Append("\r\n</body></html>\r\n");
            return sb.ToString();
        }

        private static void HeaderRow(StringBuilder sb, string name, string value)
        {
            if (string.IsNullOrEmpty(value))
                return;
            sb.Append("<tr><th align=\"left\" valign=\"top\">").Append(name).Append(":</th><td>").Append(WebUtility.HtmlEncode(value)).Append("</td></tr>\r\n");
        }

        private static bool IsCompoundFile(byte[] data)
        {
            byte[] magic = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
            return data.Length >= magic.Length && magic.SequenceEqual(data.Take(magic.Length));
        }

        /// <summary>
        /// An .emlx file is a line with the message's byte count, the message, then a property list.
        /// </summary>
        private static Stream EmlxBody(byte[] data)
        {
            int nl = Array.IndexOf(data, (byte)'\n');
            int count;
            if (nl < 0 || !int.TryParse(Encoding.ASCII.GetString(data, 0, nl).Trim(), out count) || count > data.Length - nl - 1)
                throw new FormatException("The data is not an emlx message.");
            return new MemoryStream(data, nl + 1, count);
        }

        /// <summary>
        /// Reads an Outlook message with MsgReader into the MIME model used for saving.
        /// </summary>
        private static MimeMessage FromMsg(Stream data)
        {
            using (MsgReader.Outlook.Storage.Message msg = new MsgReader.Outlook.Storage.Message(data, FileAccess.Read, false))
            {
                MimeMessage mime = new MimeMessage();
                if (msg.Sender != null && !string.IsNullOrEmpty(msg.Sender.Email))
                    mime.From.Add(new MailboxAddress(msg.Sender.DisplayName, msg.Sender.Email));
                else if (msg.Sender != null && !string.IsNullOrEmpty(msg.Sender.DisplayName))
                    mime.From.Add(new GroupAddress(msg.Sender.DisplayName));
                foreach (MsgReader.Outlook.Storage.Recipient r in msg.Recipients)
                {
                    InternetAddress address = string.IsNullOrEmpty(r.Email) ? (InternetAddress)new GroupAddress(r.DisplayName ?? string.Empty) : new MailboxAddress(r.DisplayName, r.Email);
                    if (r.Type == MsgReader.Outlook.RecipientType.Cc)
                        mime.Cc.Add(address);
                    else if (r.Type == MsgReader.Outlook.RecipientType.Bcc)
                        mime.Bcc.Add(address);
                    else
                        mime.To.Add(address);
                }
                mime.Subject = msg.Subject ?? string.Empty;
                if (msg.SentOn.HasValue)
                    mime.Date = msg.SentOn.Value;
                BodyBuilder builder = new BodyBuilder();
                string html = msg.BodyHtml;
                if (!string.IsNullOrEmpty(html))
                    builder.HtmlBody = html;
                else
                    builder.TextBody = msg.BodyText ?? string.Empty;
                foreach (object item in msg.Attachments)
                {
                    MsgReader.Outlook.Storage.Attachment att = item as MsgReader.Outlook.Storage.Attachment;
                    if (att == null || att.Data == null)
                        continue;
                    string name = string.IsNullOrEmpty(att.FileName) ? "attachment" : att.FileName;
                    ContentType type = ContentType.Parse(string.IsNullOrEmpty(att.MimeType) ? MimeTypes.GetMimeType(name) : att.MimeType);
                    MimeEntity part = !string.IsNullOrEmpty(att.ContentId) && html != null && html.Contains("cid:" + att.ContentId)
                        ? builder.LinkedResources.Add(name, att.Data, type)
                        : builder.Attachments.Add(name, att.Data, type);
                    if (!string.IsNullOrEmpty(att.ContentId))
                        part.ContentId = att.ContentId;
                }
                mime.Body = builder.ToMessageBody();
                return mime;
            }
        }
    }
}
