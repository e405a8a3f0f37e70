/*
 * Holds a reference to its owning PixelStreamReader2, which is set and read without any checks.
 */
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class OwnerReference : RenderOptions6
{
    private PixelStreamReader2 owner;

    internal PixelStreamReader2 GetOwner()
    {
        return owner;
    }

    internal void SetOwner(PixelStreamReader2 value)
    {
        owner = value;
    }
}
