/// <summary>
/// Contract that maps one fpv value to another fpv.
/// </summary>
internal interface IMapper
{
    fpv Map(fpv ar);
}
