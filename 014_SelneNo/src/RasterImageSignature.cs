using System;
using SelneNo;
using SelneNo.CoreExceptions;

/// <summary>Contains methods for working with raster image signatures.</summary>
internal static class RasterImageSignature
{
    /// <summary>Writes a signature into the raster image.</summary>
    /// <param name="raster">The raster.</param>
    /// <param name="certificatePath">The text the signature is derived from.</param>
    internal static void WriteSignature(RasterImage raster, string certificatePath)
    {
        HashUtility.ValidateLength(certificatePath, 0);
        byte[] cert = HashUtility.ComputeSha256(certificatePath);
        // Writing and verifying must both build the hash and processor the same way, or the blocks
        // read back will not line up with the blocks written.
        Halftoner handler = new Halftoner(new ImageBlockProcessor(raster));
        handler.ProcessPlanes(cert);
    }

    /// <summary>Verifies the signature of the raster image.</summary>
    /// <param name="raster">The raster.</param>
    /// <param name="certificatePath">The text the signature is derived from.</param>
    /// <param name="limit">The match percentage at which checking stops.</param>
    /// <returns>The highest match percentage found.</returns>
    internal static int VerifySignature(RasterImage raster, string certificatePath, int limit)
    {
        HashUtility.ValidateLength(certificatePath, 0);
        byte[] cert = HashUtility.ComputeSha256(certificatePath);
        Halftoner handler = new Halftoner(new ImageBlockProcessor(raster));
        int result = 0;
        try
        {
            foreach (byte[] x509Cert in handler.EncodeRows())
            {
                int res = HashUtility.ComparePercent(x509Cert, cert);
                // Stops at the first block that reaches the limit, so the value returned then is
                // that block's percentage, not necessarily the highest in the image.
                if (res >= limit)
                {
                    return res;
                }
                // Keeps the best percentage seen so far; if no blocks are produced, the result
                // stays 0.
                result = Math.Max(result, res);
            }
        }
        catch (DigitalSignatureException ex)
        {
            // Only this exception type is rewrapped, keeping the original as the inner exception;
            // other exceptions pass through unchanged.
            throw new DigitalSignatureException(StringTable.GetString(1522772712), ex);
        }

        return result;
    }
}
