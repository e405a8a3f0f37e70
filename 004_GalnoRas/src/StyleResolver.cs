/// <summary>
/// SetTarget stores an EC GOST private key, first unwrapping a RandomPair to its primary random.
/// Resolve multiplies the given public key's point by that private scalar and returns the
/// x-coordinate, so SetTarget must be called before Resolve.
/// </summary>
internal class StyleResolver : IResourceStore
{
    protected internal EcGostPrivateKey privateKey;

    public void SetTarget(ICipherParameters parameters)
    {
        if (parameters is RandomPair pair)
        {
            parameters = pair.GetPrimaryRandom();
        }

        this.privateKey = (EcGostPrivateKey)parameters;
    }

    public virtual BigNumber Resolve(ICipherParameters parameters)
    {
        var publicKey = (GostEcPublicKey)parameters;
        EllipticCurvePoint point = publicKey.PublicPoint().Multiply(this.privateKey.GetPrivateKey());
        return point.GetX().ToBigNumber();
    }
}
