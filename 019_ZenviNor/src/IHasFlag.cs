/// <summary>
/// Exposes one boolean flag through its GetFlag method.
/// </summary>
interface IHasFlag
{
    bool GetFlag();
}
