// Reads a web archive (MHTML) with MimeKit into one HTML page whose pictures are inline data, for LibreOffice to load.
namespace ZenbeMex
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using MimeKit;

    internal static class Mhtml
    {
        internal static byte[] ToHtml(byte[] mhtml)
        {
            MimeMessage message = MimeMessage.Load(new MemoryStream(mhtml, false));
            TextPart page = message.BodyParts.OfType<TextPart>().FirstOrDefault(p => p.IsHtml);
            string html = page != null ? page.Text
                : "<html><body><pre>" + WebUtility.HtmlEncode(message.TextBody ?? "") + "</pre></body></html>";
            foreach (MimePart part in message.BodyParts.OfType<MimePart>().Where(p => p != page && p.Content != null))
            {
                string data;
                using (MemoryStream content = new MemoryStream())
                {
                    part.Content.DecodeTo(content);
                    data = "data:" + part.ContentType.MimeType + ";base64," + Convert.ToBase64String(content.ToArray());
                }
                if (part.ContentLocation != null)
                    html = html.Replace(part.ContentLocation.OriginalString, data);
                if (!string.IsNullOrEmpty(part.ContentId))
                    html = html.Replace("cid:" + part.ContentId, data);
            }
            // The page is handed on as UTF-8, whatever character set it named.
            html = Regex.Replace(html, @"charset\s*=\s*[""']?[\w-]+", "charset=utf-8", RegexOptions.IgnoreCase);
            return Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(html)).ToArray();
        }
    }
}
