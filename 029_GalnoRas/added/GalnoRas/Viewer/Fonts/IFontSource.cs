namespace GalnoRas.Viewer.Fonts
{
    /// <summary>
    /// A source of fonts handed to FontSettings.SetFontSources; callers test it for the concrete kind (FolderFontSource).
    /// </summary>
    public interface IFontSource
    {
    }
}
