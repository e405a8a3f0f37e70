/// <summary>
/// Flushes the bit buffer of the inflater it is applied to.
/// </summary>
internal class SelfResetVisitor : ObjectFactory
{
    /// <summary>
    /// Applies this instance to the inflater.
    /// </summary>
    public override void Apply(StreamInflater inflater)
    {
        // The visitor holds no state, so one instance can be applied to any number of inflaters.
        inflater.FlushBitBuffer();
    }
}
