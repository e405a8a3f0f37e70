/*
 * Reads a binary signature record and checks it against the signed data. It reads a fixed header
 * of 4-byte fields first, then the variable-length blocks whose sizes that header gave. The
 * certificate's key turns the signature bytes into a 16-byte value. That value is compared with a
 * hash of the data followed by the time stamp. Any exception during reading or checking yields an
 * invalid signature instead of escaping.
 */
using ZenbeMex;
using ZenbeMex.DigitalSignatures;
using System;
using System.IO;

internal static class CryptoApiSignatureReader
{
    internal static DigitalSignature ReadSignature(BinaryReader reader, byte[] signedData)
    {
        DigitalSignature signature = new DigitalSignature(DigitalSignatureType.CryptoApi);
        bool isValid;
        try
        {
            int firstNameLength = reader.ReadInt32();
            int secondNameLength = reader.ReadInt32();
            CryptoApiSignatureReader.ReadFileTime(reader);
            uint timeHigh = reader.ReadUInt32();
            uint timeLow = reader.ReadUInt32();
            // The high word fills the upper 32 bits, so high 1 and low 5 give 0x100000005.
            ulong fileTime = timeHigh;
            fileTime <<= 32;
            fileTime |= timeLow;
            signature.g(DateTime.FromFileTimeUtc((long)fileTime));
            reader.ReadInt32();
            int signatureLength = reader.ReadInt32();
            int certificateLength = reader.ReadInt32();
            reader.ReadInt32();
            int firstExtraLength = reader.ReadInt32();
            int secondExtraLength = reader.ReadInt32();
            reader.ReadInt32();
            // Each length is scaled to two-byte units plus one unit, so a length of 3 spans
            // (3+1)*2 = 8 bytes.
            ZUF.c(reader, (firstNameLength + 1) * 2);
            ZUF.c(reader, (secondNameLength + 1) * 2);
            byte[] signatureBytes = reader.ReadBytes(signatureLength);
            byte[] certificateBytes = reader.ReadBytes(certificateLength);
            reader.ReadBytes(firstExtraLength);
            reader.ReadBytes(secondExtraLength);
            // The surrounding catch turns this into an invalid result.
            if (certificateLength == 0) {
                throw new InvalidOperationException(YFP.O(-746385287));
            }
            hu certificate = Zu.B(certificateBytes);
            signature.f(certificate);
            NE publicKey = Zu.I(certificate);
            Array.Reverse(signatureBytes);
            byte[] signatureValue = uE.d(signatureBytes);
            byte[] decrypted = uE.c(publicKey, signatureValue);
            // Shifting right by 3 divides by eight, so 2048 gives 256.
            byte[] padded = uE.v(decrypted, publicKey.t().I() >> 3);
            signature.A(new byte[16]);
            Array.Copy(padded, padded.Length - 16, signature.SignatureValue, 0, 16);
            vE digest = Zu.b((dE)8);
            digest.vEiFd(signedData, 0, signedData.Length);
            // The time stamp is hashed after the data, low word before high, so reordering these
            // calls changes the hash.
            digest.vEiFd(BitConverter.GetBytes(timeLow), 0, 4);
            digest.vEiFd(BitConverter.GetBytes(timeHigh), 0, 4);
            byte[] hash = new byte[digest.vEiFc()];
            digest.vEiFv(hash, 0);
            isValid = Cr.n(signature.SignatureValue, hash);
        }
        catch
        {
            isValid = false;
        }
        signature.F(isValid);
        return signature;
    }
    private static DateTime ReadFileTime(BinaryReader reader) => DateTime.FromFileTimeUtc((long)reader.ReadUInt32() << 32 | (long)reader.ReadUInt32());
}
