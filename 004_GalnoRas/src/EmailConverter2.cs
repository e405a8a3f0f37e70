/*
 * Loads an email from the input stream. It first detects the format to choose load options, then
 * applies any time zone offset from the load options and sets UTF-8 as the preferred text
 * encoding. Document info is built from the loaded message. Attachments are yielded one at a time
 * as named in-memory streams; attached messages are re-saved as Unicode MSG when the container's
 * own file type has the msg extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.Email;
using Aspose.Email.Tools;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Exceptions;
using EmailLoadOptions = GalnoRas.Conversion.Options.Load.EmailLoadOptions;
using MailLoadOptions = Aspose.Email.LoadOptions;

/// <summary>
/// Loads email documents from a stream.
/// </summary>
internal sealed class EmailConverter2 : MailMessageSourceBase, IStreamSet
{
    // determines the format of the email
    // and returns email loading options depending on the detected format
    private static MailLoadOptions DetectMessageFileFormat(Stream stream)
    {
        FileFormatInfo format = FileFormatUtil.DetectFileFormat(stream);
        // Unrecognised input stops loading here with a conversion exception rather than falling
        // through to the EML default.
        if (format.FileFormatType == FileFormatType.Unknown)
        {
            throw new GalnoRasConversionException("Unknown email format");
        }

        // Only MSG and EMLX get dedicated options; any other recognised format falls back to the
        // EML options below.
        var emailLoadMappings = new Dictionary<FileFormatType, MailLoadOptions>();
        emailLoadMappings.Add(FileFormatType.Msg, new MsgLoadOptions());
        emailLoadMappings.Add(FileFormatType.Emlx, new EmlxLoadOptions());

        if (!emailLoadMappings.ContainsKey(format.FileFormatType))
        {
            return new EmlLoadOptions();
        }
        return emailLoadMappings[format.FileFormatType];
    }

    /// <summary>
    /// Opens email document to load its contents.
    /// </summary>
    public override void LoadDocument()
    {
        MailLoadOptions emailLoadOptions = DetectMessageFileFormat(InputStream());
        Message = LoaderFactory2.LoadMailMessage(InputStream(), emailLoadOptions);
        // The cast assumes the load options are EmailLoadOptions; any other type throws
        // InvalidCastException.
        if (LoadOptions() != null)
        {
            Message.TimeZoneOffset = ((EmailLoadOptions)LoadOptions()).TimeZoneOffset;
        }
        Message.PreferredTextEncoding = Encoding.UTF8;
    }

    /// <summary>
    /// Gets information about email document.
    /// </summary>
    public override IDocumentInfo GetDocumentInfo()
    {
        MailMessage mailMessage = GetMailMessage();
        return new EmailDocumentInfo(mailMessage, FileType(), Settings());
    }

    /// <summary>
    /// Gets attached items from email.
    /// </summary>
    public IEnumerable<INamedStream> GetAttachments()
    {
        foreach (Attachment attachment in GetMailMessage().Attachments)
        {
            var memoryStreamFile = new MemoryStream();
            string ext = MimeTypeExtensions.GetFileExtension(attachment.ContentType.MediaType);
            string fileName = attachment.Name;
            // Attached messages take the container's extension. With an .eml container, an
            // attachment detected as .msg and named "note" becomes "note.eml" and is copied
            // unchanged.
            if (ext == ".eml" || ext == ".msg")
            {
                ext = "." + FileType().Extension;
            }

            // The suffix test ignores case, so "Scan.PDF" with extension ".pdf" keeps its name.
            if (!fileName.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
            {
                fileName = fileName + ext;
            }

            if (ext == ".msg")
            {
                MailMessage msg = LoaderFactory2.LoadMailMessage(attachment.ContentStream, new EmlLoadOptions());
                msg.Save(memoryStreamFile, SaveOptions.DefaultMsgUnicode);
            }
            else
            {
                attachment.ContentStream.CopyTo(memoryStreamFile);
            }
            // Rewound so the consumer reads the copy from its first byte.
            memoryStreamFile.Seek(0L, SeekOrigin.Begin);
            yield return new ImageResource(fileName, memoryStreamFile);
        }
    }
}
