using System;
using System.IO;
using ZenbeMex.DigitalSignatures;

/// <summary>
/// This class writes the binary signature record of a signed document
/// </summary>
internal static class WUT
{
    /// <summary>
    /// Writes the signature record for a package.
    /// </summary>
    /// <param name="writer">The binary writer.</param>
    /// <param name="package">The package.</param>
    /// <param name="signature">The digital signature.</param>
    internal static void d(BinaryWriter writer, ZG package, DigitalSignature signature)
    {
        byte[] signatureBytes;
        GUT packageData = new GUT(package.s());
        vE hasher = Zu.b((dE)8);
        hasher.vEiFd(packageData.m(), 0, packageData.m().Length);
        // The sign time is hashed after the package data as the eight bytes of its UTC file time,
        // so the digest changes if either the content or the sign time changes.
        hasher.vEiFd(BitConverter.GetBytes(signature.SignTime.ToFileTimeUtc()), 0, 8);
        byte[] digest = new byte[hasher.vEiFc()];
        hasher.vEiFv(digest, 0);

        signatureBytes = SignDigest(signature.Q(), digest);
        // The signed bytes are reversed before being written, so the record holds them in the
        // opposite byte order from what SignDigest returns.
        Array.Reverse(signatureBytes);

        byte[] certificateData = Zu.F(signature.Q());
        DateTime certificateTime = VN.d(signature.Q().n().pFLiFF());

        writer.Write(0);
        writer.Write(0);
        WriteFileTime(writer, certificateTime);
        WriteFileTime(writer, signature.SignTime);
        writer.Write(32771);
        // These lengths must equal the sizes of the two arrays written at the end of the record.
        writer.Write(signatureBytes.Length);
        writer.Write(certificateData.Length);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
        writer.Write(0);
        dUb.c(string.Empty, writer);
        dUb.c(string.Empty, writer);
        writer.Write(signatureBytes);
        writer.Write(certificateData);
    }

    /// <summary>
    /// Writes a date as a file time, high part first.
    /// </summary>
    private static void WriteFileTime(BinaryWriter writer, DateTime value)
    {
        long fileTime = value.ToFileTimeUtc();
        // The high 32 bits go first, then the low 32 bits; a file time of 0x0000000100000002 is
        // written as int 1, then int 2.
        writer.Write((int)(fileTime >> 32));
        writer.Write((int)(fileTime & 4294967295L));
    }

    /// <summary>
    /// Computes the signature bytes for the digest.
    /// </summary>
    private static byte[] SignDigest(hu key, byte[] digest)
    {
        return Zu.T(key, digest, (dE)8);
    }
}
