namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// The application-defined code groups an object of a drawing carries; its members stay absent until a caller needs them.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadApplicationCodesContainer
    {
    }
}
