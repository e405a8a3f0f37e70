/*
 * Implements luc by returning the FontFactory and ScriptCache passed to the constructor. The
 * warning callback and crfx both give null, and GetSelf returns this instance.
 */
using ZenbeMex;

internal sealed class WarningAwareContext : luc
{
    /// <summary>
    /// This field is readonly and set to null, so GetWarningCallback always returns null.
    /// </summary>
    private readonly ZenbeMex.IWarningCallback warningCallback = null;
    private readonly ScriptCache scriptCache;
    private readonly FontFactory fontFactory;

    public WarningAwareContext(FontFactory reader, ScriptCache campaign)
    {
        fontFactory = reader;
        scriptCache = campaign;
    }

    public ZenbeMex.IWarningCallback GetWarningCallback()
    {
        return warningCallback;
    }

    #region Implementation
    public ScriptCache Options()
    {
        return scriptCache;
    }

    public FontFactory Document()
    {
        return fontFactory;
    }

    IWarningHandler luc.crfx()
    {
        return null;
    }

    public luc GetSelf()
    {
        return this;
    }
    #endregion
}
