namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// The objects a drawing object embeds; its members stay absent until a caller needs them.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadEmbeddedObjectContainer
    {
    }
}
