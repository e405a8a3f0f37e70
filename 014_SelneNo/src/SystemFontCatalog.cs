using System.Drawing;

/// <summary>
/// Font table
/// </summary>
internal sealed class SystemFontCatalog
{
    /// <summary>
    /// Six fixed names, each tied to one System.Drawing.SystemFonts property. On .NET 8,
    /// System.Drawing is supported on Windows only.
    /// </summary>
    private Registry<LazyValue<Font>> m_CachedFonts;

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="SystemFontCatalog"/> class.
    /// </summary>
    public SystemFontCatalog()
    {
        m_CachedFonts = new Registry<LazyValue<Font>>();

        m_CachedFonts.Register(StringDecoder.DecodeString(312699787), new LazyValue<Font>(()
            => System.Drawing.SystemFonts.CaptionFont));

        m_CachedFonts.Register(StringDecoder.DecodeString(312699805), new LazyValue<Font>(()
            => System.Drawing.SystemFonts.IconTitleFont));

        m_CachedFonts.Register(StringDecoder.DecodeString(312699792), new LazyValue<Font>(()
            => System.Drawing.SystemFonts.MenuFont));

        m_CachedFonts.Register(StringDecoder.DecodeString(312699815), new LazyValue<Font>(()
                    => System.Drawing.SystemFonts.MessageBoxFont));

        m_CachedFonts.Register(StringDecoder.DecodeString(312699829), new LazyValue<Font>(()
            => System.Drawing.SystemFonts.SmallCaptionFont));

        m_CachedFonts.Register(StringDecoder.DecodeString(312699713), new LazyValue<Font>(()
            => System.Drawing.SystemFonts.StatusFont));

    }
    #endregion

    #region Public methods
    /// <summary>
    /// Determines whether the specified name contains font.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>
    ///   <c>true</c> if the specified name contains font; otherwise, <c>false</c>.
    /// </returns>
    public bool HasFont(string name)
    {
        // Only the six names registered in the constructor are known. Matching follows the
        // registry's key comparison.
        return m_CachedFonts.ContainsKey(name);
    }
    /// <summary>
    /// Gets the font.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>Instance <see cref="System.Drawing.Font"/></returns>
    public Font GetFont(string name)
    {
        // Callers should check HasFont first. The behaviour for an unknown name depends on the
        // registry's Get.
        return m_CachedFonts.Get(name).GetValue();
    } 
    #endregion
}
