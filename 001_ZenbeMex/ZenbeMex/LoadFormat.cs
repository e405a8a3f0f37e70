// Formats a ZenbeMex document is read from.
namespace ZenbeMex
{
    public enum LoadFormat
    {
        Auto,
        Doc,
        Docx,
        Rtf,
        Odt,
        Html,
        Mhtml,
        Text,
        Unknown,
        Azw3,
        Chm,
        DocPreWord60,
        Docm,
        Dot,
        Dotm,
        Dotx,
        Epub,
        FlatOpc,
        FlatOpcMacroEnabled,
        FlatOpcTemplate,
        FlatOpcTemplateMacroEnabled,
        Hwp,
        Markdown,
        Mobi,
        MsWorks,
        Ott,
        Pdf,
        WordML,
        WordPerfect,
        Xml
    }
}
