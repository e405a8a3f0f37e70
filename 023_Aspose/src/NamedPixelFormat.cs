/// <summary>
/// Pixel format that always reports four bytes per pixel and carries a name, which stays null until
/// Name(string) sets it.
/// </summary>
internal sealed class NamedPixelFormat : PixelFormat3
{
    private string _name;

    public NamedPixelFormat()
    {
    }

    public string Name()
    {
        return _name;
    }

    public void Name(string s)
    {
        this._name = s;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override byte BytesPerPixel()
    {
        return 4;
    }
}
