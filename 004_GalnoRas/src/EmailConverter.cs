/*
 * Writes an editable document out as an email file. Convert checks that the model's root begins
 * with a section element, detects the target format from that section and sends it to one of three
 * writers: a single message saved with format-specific options, an mbox writer, or a personal
 * storage file. The two container writers give ApplyMailProperties a callback bound to a small
 * context object. They dispose the writer or storage afterwards, even if writing fails.
 */
using System;
using System.IO;
using Aspose.Email;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;
using GalnoRas.Editor;
using GalnoRas.Editor.Options;

internal static partial class EmailConverter
{
    internal static void Convert(EditableDocument eDoc, Stream streamOutput, EmailSaveOptions saveOptions)
    {
        var section = eDoc.GetModel().GetRoot().FirstChildElement as SectionElement2;
        if (section == null)
        {
            throw new InvalidFormatException("You're trying to convert an invalid HTML document.");
        }

        FileFormatType format = ProcessingMode.DetectFormat(section);
        switch (format)
        {
            case FileFormatType.Msg:
                Save(streamOutput, section, Aspose.Email.SaveOptions.DefaultMsg, saveOptions.MailMessageOutput);
                break;
            case FileFormatType.Eml:
                Save(streamOutput, section, Aspose.Email.SaveOptions.DefaultEml, saveOptions.MailMessageOutput);
                break;
            case FileFormatType.Emlx:
                Save(streamOutput, section, Aspose.Email.SaveOptions.CreateSaveOptions(MailMessageSaveType.EmlxFormat), saveOptions.MailMessageOutput);
                break;
            case FileFormatType.Mht:
                Save(streamOutput, section, Aspose.Email.SaveOptions.DefaultMhtml, saveOptions.MailMessageOutput);
                break;
            case FileFormatType.Mbox:
                SaveToMbox(streamOutput, section, saveOptions.MailMessageOutput);
                break;
            // OST and OLM fall through to the same writer as PST, which creates a Unicode-format
            // personal storage on the output stream.
            case FileFormatType.Pst:
            case FileFormatType.Ost:
            case FileFormatType.Olm:
                SaveToPersonalStorage(streamOutput, section, saveOptions.MailMessageOutput);
                break;
            // TNEF output is saved with the default EML options.
            case FileFormatType.Tnef:
                Save(streamOutput, section, Aspose.Email.SaveOptions.DefaultEml, saveOptions.MailMessageOutput);
                break;
            default:
                throw new InvalidFormatException($"Unknown value of 'FileFormatType' - {format})");
        }
    }

    private static void Save(Stream stream, ElementNode4 element, Aspose.Email.SaveOptions saveOptions, MailMessageOutput mailMessageOutput)
    {
        if (saveOptions == null)
        {
            throw new ArgumentNullException("saveOptions", "Internal error - 'SaveOption' is null");
        }

        using (var mailMsg = new MailMessage())
        {
            LicenseActivator2.ApplyLicense(mailMsg, LicenseState3.DefaultResources.CheckStatus(), ProductInfo2.Instance().GetEvaluationNotice());
            // The section's first child is taken as the main element. It fills the message's
            // content before the message is written to the stream with the chosen options.
            MailMessageDocument.Create(element.FirstChildElement as MainElement, mailMsg, mailMessageOutput).Populate();
            mailMsg.Save(stream, saveOptions);
        }
    }

    private static void SaveToMbox(Stream stream, ElementNode4 element, MailMessageOutput mailMessageOutput)
    {
        var context = new MboxContext();
        // The writer lives in the context so that the callback bound on the next line and the
        // finally block share one instance.
        context.mboxWriter = new MboxrdStorageWriter(stream, true);
        try
        {
            ApplyMailProperties(element, new MessageAction(context.WriteMessage), mailMessageOutput);
        }
        finally
        {
            if (context.mboxWriter != null)
            {
                context.mboxWriter.Dispose();
            }
        }
    }

    private static void SaveToPersonalStorage(Stream stream, ElementNode4 element, MailMessageOutput mailMessageOutput)
    {
        var context = new PstContext();
        context.pstStorage = PersonalStorage.Create(stream, FileFormatVersion.Unicode, true);
        try
        {
            ApplyMailProperties(element, new MessageAction(context.AddMessage), mailMessageOutput);
        }
        finally
        {
            if (context.pstStorage != null)
            {
                context.pstStorage.Dispose();
            }
        }
    }

    private sealed partial class MboxContext
    {
        public MboxrdStorageWriter mboxWriter;
    }

    /// <summary>
    /// Signature of the context methods WriteMessage and AddMessage, which ApplyMailProperties is
    /// given as its message callback.
    /// </summary>
    private delegate void MessageAction(MailMessage message);

    private sealed partial class PstContext
    {
        public PersonalStorage pstStorage;
    }
}
