/// <summary>
/// Factory contract that builds an IEventWriter configured by the given RuleOptions.
/// </summary>
internal interface IEncoderProvider
{
    IEventWriter CreateEncoder(RuleOptions options);
}
