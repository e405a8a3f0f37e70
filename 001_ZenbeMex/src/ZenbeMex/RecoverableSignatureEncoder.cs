/*
 * Signs and verifies messages with a salted, masked hash block. Message bytes go into
 * contentDigest through Update. GenerateSignature builds the block from that hash, a salt, and a
 * mask derived from a second hash, then runs the block through the cipher. VerifySignature runs
 * the signature through the cipher and rechecks every part of the block. Init must run first,
 * because it sizes the block from the key and picks the random source. The mDash and block buffers
 * are reused, so calls on one instance have to be made one at a time.
 */
using System;
using System.Windows;
namespace ZenbeMex
{
    /// <summary>
    /// Generates and verifies signature blocks built from a salted hash, a mask generation function and a trailer byte.
    /// </summary>
    internal sealed class RecoverableSignatureEncoder : AuthenticatorBase
    {
        private readonly ByteBuffer3 contentDigest;
        private readonly ByteBuffer3 digest;
        private readonly ByteBuffer3 mgfDigest;
        private readonly IDigestEngine cipher;
        /// <summary>
        /// Init takes this from a KeyWrapper when one is given; otherwise it takes it from
        /// onl.ddxj() only when signing. It is read only by GenerateSignature, and only when the
        /// salt is not fixed.
        /// </summary>
        private RandomSource random;
        private int hashLength;
        private int mgfHashLength;
        private int saltLength;
        private bool hasFixedSalt;
        /// <summary>
        /// One less than the key size value read in Init. The top block.Length * 8 - emBits bits of
        /// block[0] are forced to zero.
        /// </summary>
        private int emBits;
        private byte[] salt;
        /// <summary>
        /// Holds 8 leading zero bytes, then the message hash at offset 8, then the salt in the last
        /// saltLength bytes, for a length of 8 + saltLength + hashLength.
        /// </summary>
        private byte[] mDash;
        /// <summary>
        /// Init sizes this to (emBits + 7) / 8 bytes. GenerateSignature relies on the bytes before
        /// the 0x01 marker still being zero, which the clearing after each call maintains.
        /// </summary>
        private byte[] block;
        private byte trailer;

        /// <summary>Creates an encoder that uses the digest for hashing and mask generation.</summary>
        /// <param name="cipher">the asymmetric cipher to be used.</param>
        /// <param name="digest">the digest to be used.</param>
        public RecoverableSignatureEncoder(IDigestEngine cipher, ByteBuffer3 digest) : this(cipher, digest, digest.aaop())
        { }

        /// <summary>
        /// Creates an encoder with the given salt length.
        /// </summary>
        public RecoverableSignatureEncoder(IDigestEngine cipher, ByteBuffer3 digest, int saltLength) : this(cipher, digest, saltLength, (byte)0xbc)
        { }

        /// <summary>
        /// Creates an encoder with a fixed salt.
        /// </summary>
        public RecoverableSignatureEncoder(IDigestEngine cipher, ByteBuffer3 digest, byte[] salt) : this(cipher, digest, digest, digest, salt.Length, salt, (byte)0xbc)
        { }

        /// <summary>
        /// Creates an encoder with a separate digest for mask generation.
        /// </summary>
        public RecoverableSignatureEncoder(IDigestEngine cipher, ByteBuffer3 digest, ByteBuffer3 mgfDigest, int saltLength) : this(cipher, digest, mgfDigest, saltLength, (byte)0xbc)
        { }

        /// <summary>
        /// Creates an encoder with a separate digest for mask generation and a fixed salt.
        /// </summary>
        public RecoverableSignatureEncoder(IDigestEngine cipher, ByteBuffer3 digest, ByteBuffer3 mgfDigest, byte[] salt) : this(cipher, digest, digest, mgfDigest, salt.Length, salt, (byte)0xbc)
        { }

        /// <summary>
        /// Creates an encoder with the given salt length and trailer.
        /// </summary>
        public RecoverableSignatureEncoder(IDigestEngine cipher, ByteBuffer3 digest, int saltLength, byte trailer) : this(cipher, digest, digest, saltLength, trailer)
        { }

        /// <summary>
        /// Creates an encoder with a separate digest for mask generation, the given salt length and trailer.
        /// </summary>
        public RecoverableSignatureEncoder(IDigestEngine cipher, ByteBuffer3 digest, ByteBuffer3 mgfDigest, int saltLength, byte trailer) : this(cipher, digest, digest, mgfDigest, saltLength, (byte[])null, trailer)
        { }

        public static RecoverableSignatureEncoder Create(IDigestEngine cipher, ByteBuffer3 digest)
        {
            // The Create variants use a digest obtained from wox.euzo(digest) for the message,
            // while the public constructors pass one digest object for both the message and
            // signature roles.
            ByteBuffer3 contentDigest = (ByteBuffer3)wox.euzo(digest);

            return new RecoverableSignatureEncoder(cipher, contentDigest, digest, digest, digest.aaop(), (byte[])null, (byte)0xbc);
        }

        public static RecoverableSignatureEncoder Create(IDigestEngine cipher, ByteBuffer3 digest, int saltLength)
        {
            ByteBuffer3 contentDigest = (ByteBuffer3)wox.euzo(digest);

            return new RecoverableSignatureEncoder(cipher, contentDigest, digest, digest, saltLength, (byte[])null, (byte)0xbc);
        }

        public static RecoverableSignatureEncoder Create(IDigestEngine cipher, ByteBuffer3 digest, ByteBuffer3 mgfDigest, int saltLength, byte trailer)
        {
            ByteBuffer3 contentDigest = (ByteBuffer3)wox.euzo(digest);

            return new RecoverableSignatureEncoder(cipher, contentDigest, digest, mgfDigest, saltLength, (byte[])null, trailer);
        }

        public static RecoverableSignatureEncoder Create(IDigestEngine cipher, ByteBuffer3 digest, ByteBuffer3 mgfDigest, byte[] salt, byte trailer)
        {
            ByteBuffer3 contentDigest = (ByteBuffer3)wox.euzo(digest);

            return new RecoverableSignatureEncoder(cipher, contentDigest, digest, mgfDigest, salt.Length, salt, trailer);
        }
        // contentDigest - the digest that receives the message.
        // digest        - the digest used in the generation of the signature.
        // mgfDigest     - the digest used by the mask generation function.
        // trailer       - the trailer byte of the signature block.
        private RecoverableSignatureEncoder(IDigestEngine cipher, ByteBuffer3 contentDigest, ByteBuffer3 digest, ByteBuffer3 mgfDigest, int saltLength, byte[] salt, byte trailer)
        {
            this.cipher = cipher;
            this.contentDigest = contentDigest;
            this.digest = digest;
            this.mgfDigest = mgfDigest;

            this.hashLength = digest.aaop();
            this.mgfHashLength = mgfDigest.aaop();
            this.saltLength = saltLength;
            // A null salt means a fresh random salt of saltLength bytes is drawn into the
            // preallocated array for each signature.
            this.hasFixedSalt = (salt != null);

            if (this.hasFixedSalt)
            {
                this.salt = salt;
            }
            else
            {
                this.salt = new byte[saltLength];
            }

            this.mDash = new byte[8 + saltLength + this.hashLength];
            this.trailer = trailer;
        }
        /// <summary>Returns the name of the algorithm.</summary>
        public string AlgorithmName
        {
            get { return this.mgfDigest.aaoo() + StringTable.cgza(1246142261); }
        }

        /// <summary>Initialise the signer for encoding or decoding.</summary>
        public void Init(bool forSigning, BinaryItemBase param)
        {
            KeyWrapper providedRandom = param as KeyWrapper;
            if (providedRandom != null)
            {
                param = providedRandom.ebeu();
                this.random = providedRandom.ebev();
                this.cipher.agjg(forSigning, providedRandom);
            }
            else
            {
                this.random = forSigning ? onl.ddxj() : null;
                this.cipher.agjg(forSigning, param);
            }

            lqk cssp = param as lqk;
            RsaPublicKey rsaKeyParameters = cssp != null ? cssp.cqnt() : (RsaPublicKey)param;

            // The size check needs room for the hash, the salt and nine more bits. A 32-byte hash
            // and a 32-byte salt need at least 521 bits. A key value of 2048 gives emBits 2047 and
            // a 256-byte block.
            this.emBits = rsaKeyParameters.ecla().eugp() - 1;

            if (this.emBits < (8 * this.hashLength) + (8 * this.saltLength) + 9)
            {
                throw new ArgumentException(StringTable.cgza(1246142232));
            }

            this.block = new byte[(this.emBits + 7) / 8];
        }
        private void ClearBlock(byte[] buffer)
        {
            Array.Clear(buffer, 0, buffer.Length);
        }

        public void Update(byte input)
        {
            this.contentDigest.aaoo(input);
        }

        public void Update(byte[] input, int offset, int length)
        {
            this.contentDigest.aaoo(input, offset, length);
        }

        public int GetOutputSize()
        {
            return this.cipher.agji();
        }

        /// <summary>Generates the signature block for the data passed so far.</summary>
        /// <returns>the signature block.</returns>
        public byte[] GenerateSignature()
        {
            // The content digest's output size must match the hash length that the mDash and block
            // offsets are computed from.
            if (this.contentDigest.aaop() != this.hashLength)
                throw new InvalidOperationException();

            // The message hash is written into mDash at offset 8, just after the zero bytes, and
            // the salt follows it.
            this.contentDigest.aaoo(this.mDash, this.mDash.Length - this.hashLength - this.saltLength);

            if (this.saltLength != 0)
            {
                if (!this.hasFixedSalt)
                    this.random.NextBytes(this.salt);

                this.salt.CopyTo(this.mDash, this.mDash.Length - this.saltLength);
            }

            byte[] hash = new byte[this.hashLength];

            // The hash of the whole mDash, including the zeros and salt, is what the block carries
            // and what seeds the mask.
            this.digest.aaoo(this.mDash, 0, this.mDash.Length);
            this.digest.aaoo(hash, 0);

            // Layout for a 256-byte block with a 32-byte hash and a 32-byte salt: zeros at 0 to
            // 189, the 0x01 marker at 190, salt at 191 to 222, hash at 223 to 254, and the trailer
            // at 255.
            this.block[this.block.Length - this.saltLength - 1 - this.hashLength - 1] = 0x01;
            this.salt.CopyTo(this.block, this.block.Length - this.saltLength - this.hashLength - 1);
            // Only the first block.Length - hashLength - 1 bytes (zeros, marker and salt) are
            // masked; the hash and trailer stay unmasked.
            byte[] dbMask = this.GenerateMask(hash, 0, hash.Length, this.block.Length - this.hashLength - 1);
            for (int i = 0; i != dbMask.Length; i++)
            {
                this.block[i] ^= dbMask[i];
            }

            hash.CopyTo(this.block, this.block.Length - this.hashLength - 1);

            // With emBits 2047 and a 256-byte block the shift is 1, so the mask is 0x7F and the
            // top bit of the first byte is cleared.
            uint mask = (uint)(0xFF >> (this.block.Length * 8 - this.emBits));
            this.block[0] &= (byte)mask;

            this.block[this.block.Length - 1] = this.trailer;

            // The block is cleared after the cipher call, so the salt and hash do not stay in the
            // reused buffer.
            byte[] res = this.cipher.agjg(this.block, 0, this.block.Length);

            this.ClearBlock(this.block);

            return res;
        }

        /// <summary>Verifies the passed signature block against the data passed so far.</summary>
        /// <param name="signature">the signature block to be verified.</param>
        /// <returns>true if the signature verifies, false otherwise.</returns>
        public bool VerifySignature(byte[] signature)
        {
            if (this.contentDigest.aaop() != this.hashLength)
                throw new InvalidOperationException();

            this.contentDigest.aaoo(this.mDash, this.mDash.Length - this.hashLength - this.saltLength);

            // The cipher output is copied right-aligned into block because it can be shorter than
            // the block; the bytes before it are first passed to ArrayComparer.bxfu with 0.
            byte[] decoded = this.cipher.agjg(signature, 0, signature.Length);
            ArrayComparer.bxfu(this.block, 0, this.block.Length - decoded.Length, (byte)0);
            decoded.CopyTo(this.block, this.block.Length - decoded.Length);

            uint mask = (uint)(0xFF >> (this.block.Length * 8 - this.emBits));

            // A set bit above emBits or a wrong trailer byte rejects the signature before any
            // unmasking.
            if ((this.block[0] != (this.block[0] & mask)) || this.block[this.block.Length - 1] != this.trailer)
            {
                this.ClearBlock(this.block);

                return false;
            }

            // The mask is regenerated from the unmasked hash and removed from the leading bytes.
            // Those bytes must then be zero up to index block.Length - hashLength - saltLength -
            // 2, which must hold 0x01; that index is 190 in the 256-byte example.
            byte[] hash = this.GenerateMask(this.block, this.block.Length - this.hashLength - 1, this.hashLength, this.block.Length - this.hashLength - 1);

            for (int i = 0; i != hash.Length; i++)
            {
                this.block[i] ^= hash[i];
            }

            this.block[0] &= (byte)mask;

            for (int i = 0; i != this.block.Length - this.hashLength - this.saltLength - 2; i++)
            {
                if (this.block[i] != 0)
                {
                    this.ClearBlock(this.block);

                    return false;
                }
            }

            if (this.block[this.block.Length - this.hashLength - this.saltLength - 2] != 0x01)
            {
                this.ClearBlock(this.block);

                return false;
            }

            // With a fixed salt, the configured salt is used instead of the one in the block, so a
            // signature made with any other salt fails.
            if (this.hasFixedSalt)
            {
                Array.Copy(this.salt, 0, this.mDash, this.mDash.Length - this.saltLength, this.saltLength);
            }
            else
            {
                Array.Copy(
                    this.block,
                    this.block.Length - this.saltLength - this.hashLength - 1,
                    this.mDash,
                    this.mDash.Length - this.saltLength,
                    this.saltLength);
            }

            // The recomputed hash overwrites the last hashLength bytes of mDash and is compared
            // byte by byte with the hash carried in the block.
            this.digest.aaoo(this.mDash, 0, this.mDash.Length);
            this.digest.aaoo(this.mDash, this.mDash.Length - this.hashLength);

            int off = this.block.Length - this.hashLength - 1;
            for (int i = this.mDash.Length - this.hashLength; i != this.mDash.Length; i++)
            {
                if ((this.block[off] ^ this.mDash[i]) != 0)
                {
                    this.ClearBlock(this.mDash);
                    this.ClearBlock(this.block);
                    return false;
                }

                off++;
            }

            this.ClearBlock(this.mDash);
            this.ClearBlock(this.block);

            return true;
        }

        /// <summary>
        /// Only the content digest is reset; the other digests are left as they are.
        /// </summary>
        public void Reset()
        {
            this.contentDigest.aaor();
        }

        /// <summary>
        /// Writes i as four big-endian bytes, so 258 becomes 00 00 01 02.
        /// </summary>
        private void WriteCounter(int i, byte[] sz)
        {
            sz[0] = (byte)((uint)i >> 24);
            sz[1] = (byte)((uint)i >> 16);
            sz[2] = (byte)((uint)i >> 8);
            sz[3] = (byte)((uint)i >> 0);
        }
        private byte[] GenerateMask(byte[] key, int offset, int length, int maskLength)
        {
            // A mask digest that is also a ByteStream produces the whole mask from a single
            // update; any other digest uses the counter construction below.
            ByteStream mgf1 = this.mgfDigest as ByteStream;
            if (mgf1 != null)
            {
                byte[] mask = new byte[maskLength];
                ((ByteBuffer3)mgf1).aaoo(key, offset, length);
                mgf1.adnh(mask, 0, mask.Length);
                return mask;
            }
            return this.GenerateMaskWithDigest(key, offset, length, maskLength);
        }
        private byte[] GenerateMaskWithDigest(byte[] key, int offset, int length, int maskLength)
        {
            byte[] mask = new byte[maskLength];
            byte[] hashResult = new byte[this.mgfHashLength];
            byte[] bBuf = new byte[4];
            int count = 0;

            this.mgfDigest.aaor();

            // The mask is built from hash(key, counter) blocks with the counter starting at 0. A
            // 223-byte mask from 32-byte hashes takes six full blocks for counters 0 to 5, then
            // the first 31 bytes of the block for counter 6.
            for (; count < (maskLength / this.mgfHashLength); count++)
            {
                this.WriteCounter(count, bBuf);

                this.mgfDigest.aaoo(key, offset, length);
                this.mgfDigest.aaoo(bBuf, 0, bBuf.Length);

                this.mgfDigest.aaoo(hashResult, 0);

                hashResult.CopyTo(mask, count * this.mgfHashLength);
            }

            if (count * this.mgfHashLength < maskLength)
            {
                this.WriteCounter(count, bBuf);

                this.mgfDigest.aaoo(key, offset, length);
                this.mgfDigest.aaoo(bBuf, 0, bBuf.Length);

                this.mgfDigest.aaoo(hashResult, 0);

                Array.Copy(hashResult, 0, mask, count * this.mgfHashLength, mask.Length - count * this.mgfHashLength);
            }

            return mask;
        }
    }
}
