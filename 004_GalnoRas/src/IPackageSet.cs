/// <summary>
/// Groups a render engine, a positionable and a font provider behind three getters.
/// </summary>
internal interface IPackageSet
{
    IRenderEngine GetFirst();

    IPositionable2 GetSecond();

    IFontProvider GetThird();
}
