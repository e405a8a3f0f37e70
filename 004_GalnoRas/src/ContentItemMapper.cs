/// <summary>
/// Derives a shared value from an EC private key and a peer public key. SetTarget must run before
/// Resolve, because Resolve reads the stored key.
/// </summary>
internal sealed class ContentItemMapper : IResourceStore
{
    private EcGostPrivateKey privateKey;

    public void SetTarget(ICipherParameters parameters)
    {
        if (parameters is RandomPair)
        {
            parameters = ((RandomPair)parameters).GetPrimaryRandom();
        }

        this.privateKey = (EcGostPrivateKey)parameters;
    }

    public BigNumber Resolve(ICipherParameters parameters)
    {
        GostEcPublicKey publicKey = (GostEcPublicKey)parameters;
        DomainParameters domain = publicKey.GetParameters();
        // The scalar is the cofactor times the private key, and only the x-coordinate of the
        // product is returned.
        EllipticCurvePoint point = publicKey.PublicPoint().Multiply(domain.GetCofactor().Multiply(this.privateKey.GetPrivateKey()));
        return point.GetX().ToBigInteger();
    }
}
