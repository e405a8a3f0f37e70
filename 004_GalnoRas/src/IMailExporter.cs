/// <summary>
/// Exports a mail message into a DocumentNode, exposing the exporter CssTextCollection, the output
/// mode and a settable message.
/// </summary>
internal interface IMailExporter
{
    CssTextCollection Exporter();

    GalnoRas.Editor.Options.MailMessageOutput OutputMode();

    Aspose.Email.MailMessage Message();

    void SetMessage(Aspose.Email.MailMessage p0);

    DocumentNode ExportTo(DocumentNode p0);
}
