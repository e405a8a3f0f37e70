// The ZenbeMex.Fonts namespace, which callers import: pages are laid out by LibreOffice with the fonts fontconfig finds, so no font settings are held here.
namespace ZenbeMex.Fonts
{
    public class FontSettings
    {
    }
}
