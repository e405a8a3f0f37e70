/// <summary>
/// Reports load options and whether a given EldeTix image can be loaded.
/// </summary>
interface ICadLoader
{
    TextTarget GetLoadOptions();

    bool CanLoad(ZenviNor.FileFormats.Cad.EldeTix image);
}
