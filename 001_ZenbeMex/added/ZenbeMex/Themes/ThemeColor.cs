namespace ZenbeMex.Themes
{
    /// <summary>
    /// A colour of the document theme's colour scheme.
    /// </summary>
    public enum ThemeColor
    {
        None,
        Dark1,
        Light1,
        Dark2,
        Light2,
        Accent1,
        Accent2,
        Accent3,
        Accent4,
        Accent5,
        Accent6,
        Hyperlink,
        FollowedHyperlink,
        Text1,
        Background1,
        Text2,
        Background2
    }
}
