/*
 * Twelve theme color slots numbered 0 to 11; the first four alternate between background and text.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum ThemeColorType
    {
        Background1 = 0,
        Text1 = 1,
        Background2 = 2,
        Text2 = 3,
        Accent1 = 4,
        Accent2 = 5,
        Accent3 = 6,
        Accent4 = 7,
        Accent5 = 8,
        Accent6 = 9,
        Hyperlink = 10,
        FollowedHyperlink = 11,
    }
}
