/// <summary>
/// ValueHandlerBase rule whose only override supplies a new HashPrefixRule on each call.
/// </summary>
internal sealed class ResultFactoryRule : ValueHandlerBase
{
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new HashPrefixRule();
    }
}
