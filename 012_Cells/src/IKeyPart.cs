/// <summary>
/// Key fragment giving a wrapped BigNumber2 and an int kind.
/// </summary>
internal interface IKeyPart
{
    BigNumber2 Wrapped();
    int Kind();
}
