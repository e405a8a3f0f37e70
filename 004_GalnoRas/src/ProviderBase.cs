/// <exclude />
internal class ProviderBase
{
    protected readonly IProcessingInstructionReader provider;

    protected ProviderBase()
    {
        // Each instance gets its own XmpPseudoAttributeReader, created here and never reassigned.
        this.provider = new XmpPseudoAttributeReader();
    }
}
