/// <summary>
/// Abstract FileHeader3 subclass whose constructor only forwards a source header to the base.
/// </summary>
internal abstract class WrapperBase2 : FileHeader3
{
    protected WrapperBase2(FileHeader3 source) : base(source)
    {
    }
}
