/// <summary>
/// Groups two GOST elliptic-curve private keys and a GOST public key as cipher parameters; the
/// constructor stores the three references as given, without checks, and the getters return them
/// unchanged.
/// </summary>
internal sealed class RenderContext2 : ICipherParameters
{
    private readonly EcGostPrivateKey primaryHandle;
    private readonly EcGostPrivateKey secondaryHandle;
    private readonly GostEcPublicKey provider;

    public RenderContext2(EcGostPrivateKey primaryHandle, EcGostPrivateKey secondaryHandle, GostEcPublicKey provider)
    {
        this.primaryHandle = primaryHandle;
        this.secondaryHandle = secondaryHandle;
        this.provider = provider;
    }

    public EcGostPrivateKey GetPrimaryHandle()
    {
        return primaryHandle;
    }

    public EcGostPrivateKey GetSecondaryHandle()
    {
        return secondaryHandle;
    }

    public GostEcPublicKey GetProvider()
    {
        return provider;
    }
}
