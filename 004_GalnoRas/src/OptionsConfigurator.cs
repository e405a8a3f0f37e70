/// <summary>
/// Configures an inflater with a single PushBits(1) call and nothing else.
/// </summary>
sealed class OptionsConfigurator : ObjectFactory
{
    public override void Apply(StreamInflater inflater)
    {
        inflater.PushBits(1);
    }
}
