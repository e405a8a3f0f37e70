/// <summary>
/// Exposes a readable and writable flag that turns compression on or off for the implementing
/// object.
/// </summary>
internal interface ICompressible
{
    bool Compress
    {
        get;
        set;
    }
}
