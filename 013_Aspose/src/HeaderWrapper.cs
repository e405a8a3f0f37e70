/// <summary>
/// Abstract base that passes the given FileHeader3 straight to the base constructor.
/// </summary>
internal abstract class HeaderWrapper : FileHeader3
{
    protected HeaderWrapper(FileHeader3 header)
        : base(header)
    {
    }
}
