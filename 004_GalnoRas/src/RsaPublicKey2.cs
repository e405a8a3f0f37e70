/*
 * Pairs RSA parameters with a BigNumber held as the key format. The constructor throws
 * ArgumentException when rsaParameters.GetFlag() is true, and NullReferenceException when
 * rsaParameters is null.
 */
using System;

internal sealed class RsaPublicKey2 : ICipherParameters
{
    private readonly RsaPublicKey _rsaParameters;
    private readonly BigNumber _keyFormat;

    public RsaPublicKey2(RsaPublicKey rsaParameters, BigNumber keyFormat)
    {
        if (rsaParameters.GetFlag())
        {
            throw new ArgumentException("RSA parameters should be for a public key");
        }

        _rsaParameters = rsaParameters;
        _keyFormat = keyFormat;
    }

    public RsaPublicKey RsaParameters()
    {
        return _rsaParameters;
    }

    public BigNumber KeyFormat()
    {
        return _keyFormat;
    }
}
