/*
 * Derives a 32-byte key by repeatedly reworking a seed hash from the base implementation. Each
 * round builds a buffer from the password, the current hash and the user key, encrypts it with
 * AES-CBC keyed from that hash, then rehashes the ciphertext with SHA-256, SHA-384 or SHA-512,
 * chosen from the ciphertext itself. Only the hash and the last ciphertext carry over between
 * rounds.
 */
using System;

namespace Orphans.Renderer.ComplexScriptItems.Persian;
internal sealed class Aes256KeyHasher : wUL
{
    internal Aes256KeyHasher(yUL context, string value)
        : base(context, value)
    {
    }

    protected override byte[] wULiFd(ReadOnlySpan<byte> password, ReadOnlySpan<byte> salt, ReadOnlySpan<byte> userKey)
    {
        byte[] hash = base.wULiFd(password, salt, userKey);
        byte[] passwordBytes = password.ToArray();
        byte[] userKeyBytes = userKey.ToArray();
        // The size assumes the largest hash (64 bytes, SHA-512), so one rented buffer fits every
        // round; e.g. a 10-byte password and a 48-byte user key give (10 + 64 + 48) * 64 = 7808
        // bytes.
        int bufferSize = (password.Length + 64 + userKey.Length) * 64;
        byte[] encrypted = null;
        byte[] buffer = null;
        byte[] result;
        try
        {
            buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(bufferSize);
            int round;
            // At least 64 rounds run, and encrypted is null only before the first round, where the
            // || short-circuits on round < 64. After that, looping continues while the last
            // ciphertext byte exceeds round - 32: checked at round 64, a last byte of 40 means
            // another round and 20 stops. Because a byte is at most 255, the loop ends by round
            // 287.
            for (round = 0; round < 64 || (encrypted[encrypted.Length - 1] & 0xFF) > round - 32; ++round)
            {
                int inputLength = 64 * (password.Length + hash.Length + userKey.Length);
                FillRoundInput(buffer, passwordBytes, hash, userKeyBytes);
                encrypted = EncryptRound(buffer, inputLength, hash);
                hash = HashRound(encrypted);
            }

            // SHA-384 and SHA-512 results are cut to their first 32 bytes; a SHA-256 result is
            // already 32 bytes and is returned unchanged.
            result = ((hash.Length > 32) ? ((ReadOnlySpan<byte>)hash).Slice(0, 32).ToArray() : hash);
        }
        finally
        {
            if (buffer != null)
            {
                System.Buffers.ArrayPool<byte>.Shared.Return(buffer);
            }
        }

        return result;
    }

    private static void FillRoundInput(byte[] buffer, byte[] password, byte[] hash, byte[] userKey)
    {
        int offset = 0;
        for (int i = 0; i < 64; ++i)
        {
            Array.Copy(password, 0, buffer, offset, password.Length);
            offset += password.Length;
            Array.Copy(hash, 0, buffer, offset, hash.Length);
            offset += hash.Length;
            if (userKey.Length >= 48)
            {
                Array.Copy(userKey, 0, buffer, offset, 48);
                offset += 48;
            }
        }
    }

    private static byte[] EncryptRound(byte[] input, int length, byte[] hash)
    {
        // The first 16 hash bytes are the key and the next 16 the IV, so the hash needs at least
        // 32 bytes. With no padding the length must be a multiple of 16, which 64 times any count
        // always is.
        byte[] key = ((ReadOnlySpan<byte>)hash).Slice(0, 16).ToArray();
        byte[] iv = ((ReadOnlySpan<byte>)hash).Slice(16, 16).ToArray();
        using (System.Security.Cryptography.Aes aes = HUL.v(key, iv, System.Security.Cryptography.CipherMode.CBC, System.Security.Cryptography.PaddingMode.None))
        {
            using (System.Security.Cryptography.ICryptoTransform cryptoTransform = aes.CreateEncryptor())
            {
                return cryptoTransform.TransformFinalBlock(input, 0, length);
            }
        }
    }

    private static byte[] HashRound(byte[] encrypted)
    {
        // The first 16 ciphertext bytes are reversed into a little-endian array with a zero top
        // byte, so BigInteger reads them as an unsigned big-endian number. For example, fifteen
        // zero bytes then 0x05 give 5, and 5 mod 3 = 2 selects SHA-512.
        byte[] number = new byte[17];
        number[16] = 0;
        for (int i = 15; i >= 0; --i)
        {
            number[i] = encrypted[15 - i];
        }

        using (System.Security.Cryptography.HashAlgorithm hashAlgorithm = CreateHashAlgorithm((int)System.Numerics.BigInteger.Remainder(new System.Numerics.BigInteger(number), new System.Numerics.BigInteger(3))))
        {
            return hashAlgorithm.ComputeHash(encrypted);
        }
    }

    private static System.Security.Cryptography.HashAlgorithm CreateHashAlgorithm(int index)
    {
        System.Security.Cryptography.HashAlgorithm result;
        switch (index)
        {
            case 0:
                result = System.Security.Cryptography.SHA256.Create();
                break;
            case 1:
                result = System.Security.Cryptography.SHA384.Create();
                break;
            case 2:
                result = System.Security.Cryptography.SHA512.Create();
                break;
            default:
                throw new Exception(string.Format(YFP.O(-745717523), index));
        }

        return result;
    }
}
