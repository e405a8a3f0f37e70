/*
 * Computes an MQV key agreement on elliptic curves using GOST key types. SetTarget must be called
 * first. It stores the private side, unwrapping a RandomPair if one is given, and that side
 * supplies the static private key, the ephemeral private key and an optional ephemeral public key.
 * Resolve takes the peer's static and ephemeral public keys, combines everything in
 * CalculateMqvAgreement, and returns the x coordinate of the resulting point.
 */
using System;

internal class MqvAgreement : IResourceStore
{
    protected internal RenderContext2 agreementKey;

    public void SetTarget(ICipherParameters parameters)
    {
        if (parameters is RandomPair)
        {
            parameters = ((RandomPair)parameters).GetPrimaryRandom();
        }
        // This cast throws InvalidCastException when the parameters, after any unwrapping, are not
        // a RenderContext2.
        agreementKey = (RenderContext2)parameters;
    }

    public virtual BigNumber Resolve(ICipherParameters publicKey)
    {
        StylePair publicKeys = (StylePair)publicKey;
        EcGostPrivateKey staticPrivateKey = agreementKey.GetPrimaryHandle();
        EllipticCurvePoint agreement = CalculateMqvAgreement(
            staticPrivateKey.zir(),
            staticPrivateKey,
            agreementKey.GetSecondaryHandle(),
            agreementKey.GetProvider(),
            publicKeys.GetPrimary(),
            publicKeys.GetSecondary());
        return agreement.GetX().__n12ae189b8ee342de9474e50c();
    }

    private static EllipticCurvePoint CalculateMqvAgreement(
        DomainParameters parameters,
        EcGostPrivateKey staticPrivateKey,
        EcGostPrivateKey ephemeralPrivateKey,
        GostEcPublicKey ephemeralPublicKey,
        GostEcPublicKey otherStaticPublicKey,
        GostEcPublicKey otherEphemeralPublicKey)
    {
        BigNumber order = parameters.GetOrder();
        // Integer division rounds up odd values here, so halfBits is 128 whether order.ahak()
        // returns 255 or 256.
        int halfBits = (order.ahak() + 1) / 2;
        BigNumber powerOfTwo = BigNumber.agzl.ahaj(halfBits);

        EllipticCurvePoint ephemeralPoint;
        // Without a stored ephemeral public key, the ephemeral point is computed by multiplying
        // the curve generator by the ephemeral private key.
        if (ephemeralPublicKey == null)
        {
            ephemeralPoint = parameters.GetGenerator().Multiply(ephemeralPrivateKey.GetPrivateKey());
        }
        else
        {
            ephemeralPoint = ephemeralPublicKey.PublicPoint();
        }

        BigNumber ephemeralX = ephemeralPoint.GetX().__n12ae189b8ee342de9474e50c();
        BigNumber ephemeralXBar = ephemeralX.ahaq(powerOfTwo);
        BigNumber ephemeralXBarBit = ephemeralXBar.ahaq(halfBits);
        BigNumber implicitSignature = staticPrivateKey.GetPrivateKey().ahau(ephemeralXBarBit).ahaq(order).ahag(ephemeralPrivateKey.GetPrivateKey()).ahaq(order);

        BigNumber otherX = otherEphemeralPublicKey.PublicPoint().GetX().__n12ae189b8ee342de9474e50c();
        BigNumber otherXBar = otherX.ahaq(powerOfTwo);
        BigNumber otherXBarBit = otherXBar.ahaq(halfBits);

        // The same scaledSignature feeds both scalars of SimultaneousMultiply: directly for the
        // peer's ephemeral point, and combined with the peer's reduced x value for the peer's
        // static point.
        BigNumber scaledSignature = parameters.GetCofactor().ahau(implicitSignature).ahaq(order);

        EllipticCurvePoint result = CurveMath2.SimultaneousMultiply(
            otherStaticPublicKey.PublicPoint(),
            otherXBarBit.ahau(scaledSignature).ahaq(order),
            otherEphemeralPublicKey.PublicPoint(),
            scaledSignature);

        // A point at infinity has no x coordinate for Resolve to return, so the agreement is
        // rejected here.
        if (result.IsInfinity())
        {
            throw new InvalidOperationException("Infinity is not a valid agreement value for MQV");
        }
        return result;
    }
}
