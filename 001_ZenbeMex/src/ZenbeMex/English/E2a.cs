/*
 * Implements ECMA-376 Standard encryption of a package stream. Decryption reads the header and
 * verifier, checks the algorithms and derives a key from the password and the stored salt. It then
 * checks the password and decrypts. Encryption writes a fixed header, derives a 128-bit key from a
 * fresh 16-byte salt, writes a new verifier and encrypts. Both directions share DeriveKey, which
 * hashes salt and password in 50000 rounds and joins two padded hashes, and Transform, which runs
 * one byte array through a cipher. Package data starts with an 8-byte length, and both package
 * methods leave their streams at position 0.
 */
using System;
using System.IO;

namespace ZenbeMex.English
{
    /// <summary>
    /// ECMA-376 Document encryption, Standard encryption.
    /// </summary>
    internal sealed class E2a : C2a
    {
        /// <summary>
        /// One generator per instance; CreateSalt uses it for both the key salt and the verifier
        /// bytes.
        /// </summary>
        private readonly Rg randomGenerator = Kg.n(Lg.Sha256);

        public E2a()
        {
        }

        #region Decryption

        /// <summary>
        /// Decrypts the encrypted package into the output stream after verifying the password.
        /// </summary>
        public void C2a1RIa(Stream encryptionInfo, Stream encryptedPackage, Stream output, string password)
        {
            // Skips the first 8 bytes, which WriteEncryptionHeader fills with the version and
            // flags, so reading starts at the header size.
            encryptionInfo.Position = 8L;
            BinaryReader reader = new BinaryReader(encryptionInfo);
            F2a header = new F2a(reader);
            J2a verifier = new J2a(reader, true);
            // Only the header is checked before key derivation; a wrong password is detected
            // later, in VerifyPassword.
            VerifyHeader(header);

            Cg cipher;
            Mg hash = Kg.g(Lg.Sha1);
            // header.e is passed as the key size in bits and the verifier's stored salt as the
            // salt, matching the encryption path, which stores its salt in the verifier.
            cipher = Dg.b(DeriveKey(header.e, hash, password, verifier.b));

            // The password is checked before DecryptPackage runs, so a wrong password throws
            // before the output stream is touched.
            VerifyPassword(cipher, verifier);
            DecryptPackage(cipher, encryptedPackage, output);
        }

        #endregion

        #region Encryption

        /// <summary>
        /// Encrypts the input stream with AES and writes the encryption information.
        /// </summary>
        public void C2a1RIb(Stream encryptionInfo, Stream input, Stream output, string password)
        {
            BinaryWriter writer = new BinaryWriter(encryptionInfo);
            WriteEncryptionHeader(writer);

            byte[] salt = this.CreateSalt(16);

            // The key size of 128 must agree with the KeySize written by WriteEncryptionHeader,
            // because decryption takes its key size from the header.
            Cg cipher = Dg.c(DeriveKey(128, Kg.g(Lg.Sha1), password, salt));

            J2a verifier = this.CreateVerifier(cipher, salt);
            verifier.f(writer);

            EncryptPackage(cipher, input, output);
        }

        #endregion
        
        /// <summary>
        /// Verifies the header of encrypted document. 
        /// </summary>
        private static void VerifyHeader(F2a header)
        {
            // Each failed check throws InvalidOperationException. The checks cover, in order, the
            // algorithm family, one of three AES key sizes and the hash.
            if (header.a != G2a.CryptoApiAes)
            {
                throw new InvalidOperationException(iEb.i(-612567940));
            }

            if (header.c != w2a.Aes128 && header.c != w2a.Aes192 && header.c != w2a.Aes256)
            {
                throw new InvalidOperationException(iEb.i(-612567983));
            }

            if (header.d != x2a.Sha1)
            {
                throw new InvalidOperationException(iEb.i(-612568149));
            }
        }

        /// <summary>
        /// Verifies that a key is correct for given document.
        /// </summary>
        private static void VerifyPassword(Cg cipher, J2a verifier)
        {
            // Both stored blobs are decrypted with the derived key. The hash of the decrypted
            // verifier is compared with the decrypted hash through Nc.G with verifier.d, and a
            // mismatch throws IncorrectPasswordException.
            byte[] decryptedVerifier = Transform(cipher, verifier.c, 0, verifier.c.Length);
            byte[] decryptedHash = Transform(cipher, verifier.e, 0, verifier.e.Length);

            byte[] expectedHash = Pg.b(Lg.Sha1, decryptedVerifier);

            if (!Nc.G(decryptedHash, expectedHash, verifier.d))
            {
                throw new IncorrectPasswordException(iEb.i(-613367062));
            }
        }

        /// <summary>
        /// Decrypts the stream using prepared encryptor.
        /// </summary>
        private static void DecryptPackage(Cg cipher, Stream input, Stream output)
        {
            // Both streams are rewound; the package starts with an 8-byte length, read as plain
            // data before the cipher data.
            input.Position = 0L;
            output.Position = 0L;

            BinaryReader reader = new BinaryReader(input);
            long length = reader.ReadInt64();

            // The output is sized from Fs.X before decryption and then cut to the stored length,
            // so bytes past the real content are dropped. For example, a stored length of 1000
            // leaves a 1000-byte output.
            output.SetLength(Fs.X(length, 512));
            cipher.g(input, output);
            output.SetLength(length);
            
            // Both streams are left at position 0 for the caller.
            input.Position = 0L;
            output.Position = 0L;
        }

        private J2a CreateVerifier(Cg cipher, byte[] salt)
        {
            byte[] verifier = this.CreateSalt(16);

            byte[] verifierHash = Pg.b(Lg.Sha1, verifier);

            // The 20-byte SHA-1 hash is zero-padded to 32 bytes, a multiple of the 16-byte AES
            // block; the stored size is the 20-byte hash length.
            byte[] paddedHash = new byte[32];
            Array.Copy(verifierHash, paddedHash, verifierHash.Length);

            J2a result = new J2a();

            // The salt is kept in the verifier so that decryption can pass verifier.b back to
            // DeriveKey.
            result.b = salt;
            result.a = 16;
            result.d = 20;
            result.c = Transform(cipher, verifier, 0, verifier.Length);
            result.e = Transform(cipher, paddedHash, 0, paddedHash.Length);

            return result;
        }

        #region Encryption helpers

        /// <summary>
        /// Writes the EncryptionHeader of encrypted document.
        /// </summary>
        private static void WriteEncryptionHeader(BinaryWriter writer)
        {
            // Version
            writer.Write(131076);
            // Flags
            writer.Write(36);
            // Header size
            writer.Write(140);

            // [EncryptionHeader]
            // Flags
            writer.Write(36);
            // SizeExtra
            writer.Write(0);
            // AlgID (CALG_AES_128)
            writer.Write(26126);
            // AlgIDHash (CALG_SHA1)
            writer.Write(32772);
            // KeySize (128-bit)
            writer.Write(128);
            // ProviderType (ProvRsaAes)
            writer.Write(24);
            // Reserved1
            writer.Write(0);
            // Reserved2
            writer.Write(0);
            // CSPName
            O2a.c(iEb.i(-612568072), writer);
        }

        /// <summary>
        /// Does the stream encryption using prepared encryptor.
        /// </summary>
        private static void EncryptPackage(Cg cipher, Stream input, Stream output)
        {
            // Move both streams to their starts.
            input.Position = 0L;
            output.Position = 0L;

            // The original length is written unencrypted; the input is padded to the block size.
            long length = input.Length;
            // The caller's input stream is lengthened in place and is not restored.
            input.SetLength(Fs.X(input.Length, 16));
            BinaryWriter writer = new BinaryWriter(output);
            writer.Write(length);
            // The output length is the adjusted length plus 8 for the Int64 length prefix written
            // just before.
            output.SetLength(Fs.X(length, 16) + 8);

            cipher.g(input, output);

            // Move both streams to their starts.
            input.Position = 0L;
            output.Position = 0L;
        }

        #endregion

        #region Shared encryption/decryption

        private static byte[] DeriveKey(int keySizeInBits, Mg hash, string password, byte[] salt)
        {
            // Hashes the salted password, then hashes two 64-byte blocks built from it with pad
            // bytes 54 and 92. It joins the two results and keeps the first keySizeInBits / 8
            // bytes.
            byte[] passwordHash = HashPassword(hash, password, salt);

            byte[] innerHash = HashWithPad(hash, 54, passwordHash);
            byte[] outerHash = HashWithPad(hash, 92, passwordHash);

            byte[] combined = new byte[innerHash.Length + outerHash.Length];
            innerHash.CopyTo(combined, 0);
            outerHash.CopyTo(combined, innerHash.Length);

            // Example: 128 bits take 16 bytes, all from the first hash when that hash is 20 bytes
            // long. A key longer than both hashes together makes Array.Copy throw.
            byte[] key = new byte[keySizeInBits / 8];
            Array.Copy(combined, 0, key, 0, key.Length);

            return key;
        }

        private static byte[] HashPassword(Mg hash, string password, byte[] salt)
        {
            // A null password is hashed as the empty string.
            if (password == null)
            {
                password = string.Empty;
            }

            // Append salt and password.
            byte[] passwordBytes = System.Text.Encoding.Unicode.GetBytes(password);
            // The password bytes are UTF-16 little-endian, two per character, placed after the
            // salt.
            byte[] saltedPassword = new byte[salt.Length + passwordBytes.Length];
            salt.CopyTo(saltedPassword, 0);
            passwordBytes.CopyTo(saltedPassword, salt.Length);

            byte[] current = Pg.d(hash, saltedPassword);

            byte[] buffer = new byte[4 + current.Length];
            // Each of the 50000 rounds fills buffer with the iteration number at offset 0 and the
            // previous hash at offset 4, then hashes it.
            for (int iteration = 0; iteration < 50000; iteration++)
            {
                Nc.Z(iteration, buffer, 0);
                current.CopyTo(buffer, 4);
                current = Pg.d(hash, buffer);
            }

            // The final step swaps the layout: the hash first, then block number 0 in the last 4
            // bytes.
            current.CopyTo(buffer, 0);
            Nc.Z(0, buffer, current.Length);
            return Pg.d(hash, buffer);
        }

        private static byte[] HashWithPad(Mg hash, byte pad, byte[] data)
        {
            // data must fit in the 64-byte block; bytes past the end of data keep the pad value.
            byte[] buffer = new byte[64];
            for (int index = 0; index < buffer.Length; index++)
            {
                buffer[index] = pad;
            }

            for (int index = 0; index < data.Length; index++)
            {
                buffer[index] = (byte)(buffer[index] ^ data[index]);
            }

            return Pg.d(hash, buffer);
        }

        /// <summary>
        /// Returns new salt.
        /// </summary>
        private byte[] CreateSalt(int length)
        {
            byte[] salt = new byte[length];
            this.randomGenerator.Rg1RIa(salt);
            return salt;
        }

        private static byte[] Transform(Cg cipher, byte[] data, int offset, int count)
        {
            if (data == null)
            {
                throw new ArgumentNullException(iEb.i(-612568124));
            }

            // The result is sized by cipher.h(count). A size of 0 or less returns an empty array
            // after cipher.d().
            int outputSize = cipher.h(count);

            byte[] result = new byte[0];

            if (outputSize > 0)
            {
                result = new byte[outputSize];

                // With count 0 no data is processed, but the final step still runs.
                int written = count > 0 ? cipher.k(data, offset, count, result, 0) : 0;

                try
                {
                    // Any exception from the final step is swallowed, and the bytes written so far
                    // are kept.
                    written += cipher.n(result, written);
                }
                catch (Exception)
                {
                }

                // The array is trimmed to the number of bytes actually written.
                if (written < result.Length)
                {
                    byte[] trimmed = new byte[written];
                    Array.Copy(result, 0, trimmed, 0, written);
                    result = trimmed;
                }
            }
            else
            {
                cipher.d();
            }

            return result;
        }

        #endregion
    }
}
