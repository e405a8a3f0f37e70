/*
 * Wraps a base cipher to run FF1 format-preserving encryption and decryption over byte buffers.
 * Initialize must run first: it stores the key parameters that supply radix and tweak, and it sets
 * up the base cipher. Each block call takes a byte path when the radix is 256 or less, or a 16-bit
 * word path for larger radixes. It then copies exactly len result bytes to the output and returns
 * len.
 */
using System;
using System.Security.Cryptography;

internal sealed class CipherTransform5 : CipherBase4
{
    public CipherTransform5()
        : this(DefaultSettingsFactory.CreateDefaultSettings())
    {
    }

    public CipherTransform5(IStreamDecoder chacha)
        : base(chacha)
    {
        // Construction fails when either override is set, so no instance exists while FPE or FF1
        // is switched off.
        if (CipherBase4.IsOverrideSet(BlockCipherOps.FpeDisabled) ||
            CipherBase4.IsOverrideSet(BlockCipherOps.Ff1Disabled))
            throw new InvalidOperationException(StringTable.GetString(1246161163));
    }

    public override void Initialize(bool forEncryption, ICipherParameters2 parameters)
    {
        this.forEncryption = forEncryption;
        fpeParameters = (KeyParameters)parameters;
        // The base cipher's direction comes from the parameters' inverse-function flag, not from
        // forEncryption, and a parameters object of any other type fails the cast.
        baseCipher.Initialize(!fpeParameters.IsUsingInverseFunction(), (ICipherParameters2)fpeParameters.GetKey());
    }

    protected override int EncryptBlocks(byte[] inBytes, int inOff, int len, byte[] outBytes, int outOff)
    {
        byte[] @out;
        if (fpeParameters.GetRadix() > 256)
        {
            // Radixes above 256 need two bytes per symbol, so an odd length is rejected; for
            // example, 6 bytes become 3 words and then 6 output bytes again.
            if ((len & 1) != 0)
                throw new ArgumentException(StringTable.GetString(1246161141));
            ushort[] input = ByteWordConverter.ToUInt16Array(inBytes, inOff, len / 2);
            ushort[] result = BlockCipherOps.EncryptFf1Wide(baseCipher,
                fpeParameters.GetRadix(), fpeParameters.GetTweak(), input, 0, input.Length);
            @out = ByteWordConverter.ToByteArray(result, 0, result.Length);
        }
        else
        {
            @out = BlockCipherOps.EncryptFf1(baseCipher,
                fpeParameters.GetRadix(), fpeParameters.GetTweak(), inBytes, inOff, len);
        }
        Array.Copy(@out, 0, outBytes, outOff, len);
        return len;
    }

    protected override int DecryptBlocks(byte[] inBytes, int inOff, int len, byte[] outBytes, int outOff)
    {
        byte[] @out;
        if (fpeParameters.GetRadix() > 256)
        {
            if ((len & 1) != 0)
                throw new ArgumentException(StringTable.GetString(1246161141));
            ushort[] input = ByteWordConverter.ToUInt16Array(inBytes, inOff, len / 2);
            ushort[] result = BlockCipherOps.DecryptFf1(baseCipher,
                fpeParameters.GetRadix(), fpeParameters.GetTweak(), input, 0, input.Length);
            @out = ByteWordConverter.ToByteArray(result, 0, result.Length);
        }
        else
        {
            @out = BlockCipherOps.DecryptFf1(baseCipher,
                fpeParameters.GetRadix(), fpeParameters.GetTweak(), inBytes, inOff, len);
        }
        Array.Copy(@out, 0, outBytes, outOff, len);
        return len;
    }
}
