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
        Unknown
    }
}
