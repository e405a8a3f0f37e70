/// <summary>
/// Supplies writers, each a ConditionValidator built over the rule checker passed to the
/// constructor.
/// </summary>
internal sealed class WrappedFactory : TlsHandshakeBase
{
    protected IRuleChecker Source;

    [System.Obsolete]
    public WrappedFactory(IRuleChecker source)
    {
        Source = source;
    }
    
    public override IWriter CreateWriter()
    {
        return new ConditionValidator(Source);
    }
}
