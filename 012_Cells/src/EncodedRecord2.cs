/*
 * Builds record 678 from sheet protection: the spin count in bytes 0–3, the flags from byte 4,
 * then the password verifier, in 68 bytes plus the verifier's size.
 */
using System;

internal sealed class EncodedRecord2 : RecordBase3
{
    internal EncodedRecord2(SheetProtection protection)
    {
        RecordType = 678;
        PasswordVerifier2 verifier = protection.GetPasswordHashObject();
        int length = 68;
        length += LengthHelper.GetSize(verifier);
        Data = new byte[length];
        Array.Copy(BitConverter.GetBytes(verifier.SpinCount), 0, Data, 0, 4);
        int offset = PacketBuilder.WriteFlags(protection, Data, 4);
        LengthHelper.Write(verifier, Data, offset);
    }
}
