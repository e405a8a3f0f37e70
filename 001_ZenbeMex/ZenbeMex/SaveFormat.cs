// Formats a ZenbeMex document is written to.
namespace ZenbeMex
{
    public enum SaveFormat
    {
        Unknown,
        Doc,
        Docx,
        Rtf,
        Odt,
        Html,
        Text,
        Pdf,
        Png,
        Jpeg
    }
}
