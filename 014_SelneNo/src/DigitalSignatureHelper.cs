/*
 * Embeds a digest of a signature source into a raster image and scores an image against that
 * digest. Both methods validate the source and derive the same digest bytes. Each then drives a
 * TileImageCodec over the image through an OrderedDitherer: signing writes the digest with Dither,
 * and verifying reads blocks back with DitherBlocks.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using System;
using System.Linq;

internal static class DigitalSignatureHelper
{
    internal static void SignImage(RasterImage image, string signatureSource)
    {
        SignatureHelper2.ValidateKeyLength(signatureSource, 0);
        byte[] bytesData = SignatureHelper2.ComputeSha256(signatureSource);
        OrderedDitherer signer = new OrderedDitherer(new TileImageCodec(image));
        signer.Dither(bytesData);
    }

    internal static int VerifyImageSignature(RasterImage image, string signatureSource, int signatureState)
    {
        SignatureHelper2.ValidateKeyLength(signatureSource, 0);
        byte[] bytesData = SignatureHelper2.ComputeSha256(signatureSource);
        OrderedDitherer signer = new OrderedDitherer(new TileImageCodec(image));
        int returnResult = 0;
        try
        {
            foreach (byte[] signature in signer.DitherBlocks())
            {
                int result = SignatureHelper2.ComputeMatchPercent(signature, bytesData);
                // Returns at the first block that reaches signatureState and otherwise keeps the
                // best score. For example, scores 40 then 70 with a threshold of 80 return 70, and
                // no blocks at all return 0.
                if (result >= signatureState)
                {
                    return result;
                }

                returnResult = Math.Max(returnResult, result);
            }
        }
        catch (DigitalSignatureException ex)
        {
            throw new DigitalSignatureException(StringDecoder.DecodeString(312929904), ex);
        }

        return returnResult;
    }
}
