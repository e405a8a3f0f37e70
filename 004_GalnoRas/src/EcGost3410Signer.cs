/// <summary>
/// Signs and verifies with the GOST R 34.10 elliptic-curve scheme; Initialize must run first to
/// choose the key and, for signing, the random source. Signing needs an EcGostPrivateKey,
/// optionally inside a RandomPair whose secondary random drives nonce choice and whose primary
/// value is the key; verifying needs a GostEcPublicKey. Both reverse the message bytes and read
/// them as a positive integer. Signing redraws k until k.ahas(), r.ahas() and s.ahas() are all
/// nonzero, with r taken from the x coordinate of k times the bonn() point. Verifying returns false
/// for r or s outside the range checked against agzl and n, then compares r with the x coordinate
/// of a joint multiplication.
/// </summary>
sealed class EcGost3410Signer : SignerBase2
{
    AsymmetricKeyParameters key;
    RandomSource2 random;

    public string AlgorithmName()
    {
        return "ECGOST3410";
    }

    public void Initialize(bool forSigning, ICipherParameters parameters)
    {
        if (forSigning)
        {
            if (parameters is RandomPair)
            {
                RandomPair p = (RandomPair)parameters;
                this.random = p.GetSecondaryRandom();
                parameters = p.GetPrimaryRandom();
            }
            else
            {
                this.random = new RandomSource2();
            }

            if (!(parameters is EcGostPrivateKey))
                throw new InvalidKeyException2("EC private key required for signing");

            this.key = (EcGostPrivateKey)parameters;
            return;
        }

        if (!(parameters is GostEcPublicKey))
            throw new InvalidKeyException2("EC public key required for verification");

        this.key = (GostEcPublicKey)parameters;
    }

    public BigNumber[] GenerateSignature(byte[] message)
    {
        int i;
        byte[] mag = new byte[message.Length];

        for (i = 0; i != mag.Length; i++)
        {
            mag[i] = message[mag.Length - 1 - i];
        }

        BigNumber e = new BigNumber(1, mag);
        BigNumber n = key.zir().bono();
        BigNumber r = null;
        BigNumber s = null;

        do
        {
            BigNumber k;
            while (true)
            {
                k = new BigNumber(n.ahak(), random);
                if (k.ahas() != 0)
                {
                    EllipticCurvePoint p = key.zir().bonn().Multiply(k);
                    BigNumber x = p.GetX().ToBigInteger();

                    r = x.ahaq(n);
                    if (r.ahas() != 0)
                    {
                        break;
                    }
                }
            }

            BigNumber d = ((EcGostPrivateKey)key).GetPrivateKey();

            s = k.ahau(e).ahag(d.ahau(r)).ahaq(n);
        }
        while (s.ahas() == 0);

        return new BigNumber[] { r, s };
    }

    public bool VerifySignature(byte[] message, BigNumber r, BigNumber s)
    {
        int i;
        byte[] mag = new byte[message.Length];

        for (i = 0; i != mag.Length; i++)
        {
            mag[i] = message[mag.Length - 1 - i];
        }

        BigNumber e = new BigNumber(1, mag);
        BigNumber n = key.zir().bono();

        if (r.aham(BigNumber.agzl) < 0 || r.aham(n) >= 0)
        {
            return false;
        }

        if (s.aham(BigNumber.agzl) < 0 || s.aham(n) >= 0)
        {
            return false;
        }

        BigNumber v = e.ahas(n);
        BigNumber u1 = s.ahau(v).ahaq(n);
        BigNumber u2 = n.ahar(r).ahau(v).ahaq(n);

        EllipticCurvePoint g = key.zir().bonn();
        EllipticCurvePoint q = ((GostEcPublicKey)key).PublicPoint();
        EllipticCurvePoint point = CurveMath2.SimultaneousMultiply(g, u1, q, u2);

        BigNumber rCalc = point.GetX().ToBigInteger().ahaq(n);

        return rCalc.Equals(r);
    }
}
