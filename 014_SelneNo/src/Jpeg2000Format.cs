/// <summary>
/// Registers a value whose type key is one fixed path string.
/// </summary>
[Label]
internal sealed class Jpeg2000Format : CadValueBase
{
    public Jpeg2000Format()
    {
    }

    public override string GetTypeKey()
    {
        return "/Common/ImageLoadOptions/IcoLoadOptions/ff.ico";
    }
}
