/*
 * Loads vCard contacts from the input stream using the encoding from the load options, which must
 * be VcfLoadOptions. Each read of DocumentInfo builds a new info object, and the format version is
 * fixed at 1.
 */
using System.Collections.Generic;
using Aspose.Email.PersonalInfo.VCard;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Load;

internal sealed class VcfDocumentSource : ArchiveDocumentBase<List<VCardContact>>
{
    public override void LoadContacts()
    {
        VCardLoadOptions loadOptions = new VCardLoadOptions();
        loadOptions.PreferredEncoding = ((VcfLoadOptions)LoadOptions).Encoding;
        _mailMessage = LoaderFactory2.LoadVCardContacts(InputStream, loadOptions);
    }

    public override IDocumentInfo DocumentInfo
    {
        get { return new VcfDocumentInfo(MailMessages, FileType, Password); }
    }

    public override int FormatVersion
    {
        get { return 1; }
    }
}
