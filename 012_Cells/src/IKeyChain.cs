/// <summary>
/// Key part that knows its parent part and its depth.
/// </summary>
internal interface IKeyChain : IKeyPart
{
    IKeyPart Parent();
    int Depth();
}
