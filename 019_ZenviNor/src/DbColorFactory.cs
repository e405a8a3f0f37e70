using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Creates color objects.
/// </summary>
internal sealed class DbColorFactory : IBaseObjectProvider
{
    /// <summary>
    /// Returns a new colour object on every call, so callers never share an instance.
    /// </summary>
    public CadBaseObject GetBaseObject()
    {
        return new CadDbColor();
    }
}
