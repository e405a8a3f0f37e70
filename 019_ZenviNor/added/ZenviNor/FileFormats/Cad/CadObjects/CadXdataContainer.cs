namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// The extended data (xdata) an object of a drawing carries; its members stay absent until a caller needs them.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadXdataContainer
    {
    }
}
