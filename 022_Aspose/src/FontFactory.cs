/// <summary>
/// Abstract source of font handles, looked up by name and style, by style alone, or with no
/// arguments.
/// </summary>
internal abstract class FontFactory
{
    #region Abstract Methods
    public abstract FontHandle GetFont(string name, System.Drawing.FontStyle style);
    internal abstract FontHandle GetFont(System.Drawing.FontStyle style);
    internal abstract FontHandle GetFont();
    #endregion
}
