/*
 * Turns an email stream into an HtmlDom2 for editing. Edit detects the format, rewinds the stream
 * and dispatches: single-message formats go to EditMessage, mbox goes to EditMbox, and PST, OST or
 * OLM storage goes to EditPersonalStorage. Each path first builds a DOM through CreateDom. That
 * DOM's one section under the body then receives, in reading order, one MailMessageDocument per
 * message, rendered with the DOM's rule sets and the caller's MailMessageOutput. Calendar and
 * contact formats and unrecognised types end in exceptions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Text;

internal static class EmailEditor
{
    /// <summary>
    /// A single shared rule gives a elements text-decoration none. AddDefaultStyles adds this same
    /// instance to the stylesheet of every DOM built here.
    /// </summary>
    private static readonly StyleEntry LinkStyle = new StyleEntry(SelectorList2.FromSimpleSelector((IIdentifierItem)new StringKey("a")), new CssDeclarationBlock((IValueItem)TextDecorationProperty.None));
    /// <summary>
    /// Throws ArgumentNullException when editOptions is null. The stream must allow setting
    /// Position, because format detection reads from it before loading.
    /// </summary>
    internal static HtmlDom2 Edit(System.IO.Stream stream, GalnoRas.Editor.Options.EmailEditOptions editOptions)
    {
        if (editOptions == null)
        {
            throw new System.ArgumentNullException("editOptions", "Internal error - 'EditOption' is null");
        }
        Aspose.Email.FileFormatInfo fileFormatInfo = Aspose.Email.Tools.FileFormatUtil.DetectFileFormat(stream);
        // Without this rewind the loaders would start wherever format detection stopped reading.
        stream.Position = 0L;
        Aspose.Email.FileFormatType formatType = fileFormatInfo.FileFormatType;
        switch (formatType)
        {
            case Aspose.Email.FileFormatType.Eml:
                return EditMessage(stream, (Aspose.Email.LoadOptions)new Aspose.Email.EmlLoadOptions(), editOptions.MailMessageOutput, fileFormatInfo.FileFormatType);
            case Aspose.Email.FileFormatType.Emlx:
                return EditMessage(stream, (Aspose.Email.LoadOptions)new Aspose.Email.EmlxLoadOptions(), editOptions.MailMessageOutput, fileFormatInfo.FileFormatType);
            case Aspose.Email.FileFormatType.Msg:
                return EditMessage(stream, (Aspose.Email.LoadOptions)new Aspose.Email.MsgLoadOptions(), editOptions.MailMessageOutput, fileFormatInfo.FileFormatType);
            case Aspose.Email.FileFormatType.Mbox:
                Aspose.Email.Storage.Mbox.MboxLoadOptions mboxLoadOptions = new Aspose.Email.Storage.Mbox.MboxLoadOptions();
                // LeaveOpen keeps the caller's stream open when EditMbox disposes the reader.
                mboxLoadOptions.LeaveOpen = true;
                return EditMbox(stream, mboxLoadOptions, editOptions.MailMessageOutput, fileFormatInfo.FileFormatType);
            case Aspose.Email.FileFormatType.Mht:
                return EditMessage(stream, (Aspose.Email.LoadOptions)new Aspose.Email.MhtmlLoadOptions(), editOptions.MailMessageOutput, fileFormatInfo.FileFormatType);
            case Aspose.Email.FileFormatType.Pst:
            case Aspose.Email.FileFormatType.Ost:
            case Aspose.Email.FileFormatType.Olm:
                Aspose.Email.Storage.Pst.PersonalStorageLoadOptions personalStorageLoadOptions = new Aspose.Email.Storage.Pst.PersonalStorageLoadOptions();
                // LeaveStreamOpen keeps the caller's stream open when the storage is disposed.
                personalStorageLoadOptions.LeaveStreamOpen = true;
                return EditPersonalStorage(stream, personalStorageLoadOptions, editOptions.MailMessageOutput, fileFormatInfo.FileFormatType);
            case Aspose.Email.FileFormatType.Tnef:
                return EditMessage(stream, (Aspose.Email.LoadOptions)new Aspose.Email.TnefLoadOptions(), editOptions.MailMessageOutput, fileFormatInfo.FileFormatType);
            case Aspose.Email.FileFormatType.Ics:
            case Aspose.Email.FileFormatType.Vcf:
                // Both Ics and Vcf reach this throw, with the same message.
                throw new System.NotImplementedException("iCalendar Email format currently is not supported");
        }
        // Any other detected type, including one the switch does not name, ends here.
        throw new GalnoRas.Editor.InvalidFormatException(string.Format("Unknown value of 'FileFormatType' - {0})", fileFormatInfo.FileFormatType.ToString()));
    }
    /// <summary>
    /// Loads one message with the given format-specific options and appends its rendering to the
    /// section. The using block disposes the message even when rendering throws.
    /// </summary>
    private static HtmlDom2 EditMessage(System.IO.Stream stream, Aspose.Email.LoadOptions loadOptions, GalnoRas.Editor.Options.MailMessageOutput mailMessageOutput, Aspose.Email.FileFormatType mailFormat)
    {
        if (loadOptions == null)
        {
            throw new System.ArgumentNullException("editOptions", "Internal error - 'EditOption' is null");
        }
        // Licensing is applied to the load options before MailMessage.Load reads the stream.
        LicenseActivator2.ApplyLicense(loadOptions, LicenseState3.DefaultResources.CheckStatus(), ProductInfo2.Instance().GetEvaluationNotice());
        HtmlDom2 dom = CreateDom(mailFormat);
        // CreateDom appended the section as the body's first child, which is how this cast finds
        // it.
        SectionElement2 section = dom.GetBody().GetFirstChild() as SectionElement2;
        using (Aspose.Email.MailMessage message = Aspose.Email.MailMessage.Load(stream, loadOptions))
        {
            // An encrypted message throws EncryptedException before anything is appended, and the
            // half-built DOM is discarded.
            if (message.IsEncrypted)
            {
                throw new GalnoRas.Editor.EncryptedException("The email messages is encrypted using the X509Certificates");
            }
            MailMessageDocument.Create(message, dom.GetRuleSets(), mailMessageOutput).AppendTo(section);
        }
        return dom;
    }
    /// <summary>
    /// Opens the storage over the stream and walks its folder tree through ProcessFolder. The
    /// storage is disposed when the using block ends, after the DOM is complete.
    /// </summary>
    private static HtmlDom2 EditPersonalStorage(System.IO.Stream stream, Aspose.Email.Storage.Pst.PersonalStorageLoadOptions loadOptions, GalnoRas.Editor.Options.MailMessageOutput mailMessageOutput, Aspose.Email.FileFormatType mailFormat)
    {
        HtmlDom2 dom = CreateDom(mailFormat);
        LicenseActivator2.ApplyLicense(loadOptions, LicenseState3.DefaultResources.CheckStatus(), ProductInfo2.Instance().GetEvaluationNotice());
        using (Aspose.Email.Storage.Pst.PersonalStorage personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromStream(stream, loadOptions))
        {
            ProcessFolder(personalStorage.RootFolder, personalStorage, dom, mailMessageOutput);
            return dom;
        }
    }
    /// <summary>
    /// Reads messages one at a time until ReadNextMessage returns null, so an mbox with no messages
    /// yields a DOM with an empty section.
    /// </summary>
    private static HtmlDom2 EditMbox(System.IO.Stream stream, Aspose.Email.Storage.Mbox.MboxLoadOptions loadOptions, GalnoRas.Editor.Options.MailMessageOutput mailMessageOutput, Aspose.Email.FileFormatType mailFormat)
    {
        HtmlDom2 dom = CreateDom(mailFormat);
        SectionElement2 section = dom.GetBody().GetFirstChild() as SectionElement2;
        LicenseActivator2.ApplyLicense(loadOptions, LicenseState3.DefaultResources.CheckStatus(), ProductInfo2.Instance().GetEvaluationNotice());
        Aspose.Email.Storage.Mbox.MboxrdStorageReader reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(stream, loadOptions);
        try
        {
            Aspose.Email.MailMessage message;
            for (; (message = reader.ReadNextMessage()) != null; )
            {
                try
                {
                    MailMessageDocument.Create(message, dom.GetRuleSets(), mailMessageOutput).AppendTo(section);
                }
                finally
                {
                    // Each message is disposed right after rendering, even when Create or AppendTo
                    // throws, so only one message is held at a time.
                    message.Dispose();
                }
            }
        }
        finally
        {
            ((System.IDisposable)reader).Dispose();
        }
        return dom;
    }
    /// <summary>
    /// For each subfolder of folder, renders that subfolder's messages and then recurses into it.
    /// The tree is walked depth-first and every message lands in the same section. Example:
    /// subfolders Inbox (messages A and B, plus subfolder Archive holding C) and Sent (D) append A,
    /// B, C, D.
    /// </summary>
    private static void ProcessFolder(Aspose.Email.Storage.Pst.FolderInfo folder, Aspose.Email.Storage.Pst.PersonalStorage personalStorage, HtmlDom2 dom, GalnoRas.Editor.Options.MailMessageOutput mailMessageOutput)
    {
        Aspose.Email.Storage.Pst.FolderInfoCollection subFolders = folder.GetSubFolders();
        SectionElement2 section = dom.GetBody().GetFirstChild() as SectionElement2;
        Aspose.Email.MailMessage message;
        Aspose.Email.Mapi.MailConversionOptions conversionOptions;
        System.Collections.Generic.List<Aspose.Email.Storage.Pst.FolderInfo>.Enumerator folderEnumerator = ((System.Collections.Generic.List<Aspose.Email.Storage.Pst.FolderInfo>)subFolders).GetEnumerator();
        try
        {
            while (folderEnumerator.MoveNext())
            {
                Aspose.Email.Storage.Pst.FolderInfo subFolder = folderEnumerator.Current;
                System.Collections.Generic.List<Aspose.Email.Storage.Pst.MessageInfo>.Enumerator messageEnumerator = ((System.Collections.Generic.List<Aspose.Email.Storage.Pst.MessageInfo>)subFolder.GetContents()).GetEnumerator();
                try
                {
                    while (messageEnumerator.MoveNext())
                    {
                        Aspose.Email.Storage.Pst.MessageInfo messageInfo = messageEnumerator.Current;
                        // Each stored item is extracted as a MapiMessage and converted to a
                        // MailMessage with fresh default conversion options before rendering.
                        Aspose.Email.Mapi.MapiMessage mapiMessage = personalStorage.ExtractMessage(messageInfo);
                        conversionOptions = new Aspose.Email.Mapi.MailConversionOptions();
                        message = mapiMessage.ToMailMessage(conversionOptions);
                        try
                        {
                            // An encrypted message throws out of the whole walk. On the way up,
                            // the finally blocks still dispose the message and the enumerators at
                            // every level.
                            if (message.IsEncrypted)
                            {
                                throw new GalnoRas.Editor.EncryptedException("The email messages is encrypted using the X509Certificates");
                            }
                            MailMessageDocument.Create(message, dom.GetRuleSets(), mailMessageOutput).AppendTo(section);
                        }
                        finally
                        {
                            if (message != null)
                            {
                                ((System.IDisposable)message).Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    messageEnumerator.Dispose();
                }
                ProcessFolder(subFolder, personalStorage, dom, mailMessageOutput);
            }
        }
        finally
        {
            folderEnumerator.Dispose();
        }
    }
    /// <summary>
    /// Builds the empty DOM that every edit path fills. It adds the EmailStyles.css text resource,
    /// appends one section to the body with a class derived from the file format, and then adds the
    /// default link stylesheet. The edit methods find this section as the body's first child.
    /// </summary>
    private static HtmlDom2 CreateDom(Aspose.Email.FileFormatType mailFormat)
    {
        HtmlDom2 dom = new HtmlDom2();
        dom.GetTextResources().Add((GalnoRas.Editor.HtmlCss.Resources.Textual.TextResourceBase)new GalnoRas.Editor.HtmlCss.Resources.Textual.CssText("EmailStyles.css", EditorStrings.EmailStyles(), System.Text.Encoding.UTF8));
        SectionElement2 section = new SectionElement2();
        dom.GetBody().AppendChild<SectionElement2>(section);
        section.GetClassList().Add((IEquatableCssValue)ProcessingMode.FromFileFormat(mailFormat));
        return AddDefaultStyles(dom);
    }
    /// <summary>
    /// Wraps LinkStyle in a stylesheet named style.css, adds it to the DOM's rule sets and returns
    /// the same DOM.
    /// </summary>
    private static HtmlDom2 AddDefaultStyles(HtmlDom2 dom)
    {
        StyleSheet cssStyleSheet = new StyleSheet("style.css");
        cssStyleSheet.Add(LinkStyle);
        dom.GetRuleSets().Add(cssStyleSheet);
        return dom;
    }
}
