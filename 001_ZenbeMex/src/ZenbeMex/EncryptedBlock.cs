/*
 * Holds a revision number, a header, a descriptor and an array of byte blocks as one value.
 * ReadFrom reads the fields from a BinaryReader in that order. GetPayload writes them back in the
 * same order through ByteBuilder. Equals and GetHashCode compare by content, including every
 * block's bytes, so two separately read instances with the same data are equal.
 */
using System;

namespace ZenbeMex
{
    internal sealed class EncryptedBlock : IPayloadProvider
    {
        /// <summary>
        /// Calculates hash code for the given blocks.
        /// </summary>
        /// <param name="blocks">Blocks array.</param>
        /// <returns>Hash code for given data.</returns>
        private static int ComputeHash(byte[][] blocks)
        {
            if (blocks == null)
                return 0;

            var size = blocks.Length;
            // Seeding with length + 1 gives an empty array a hash of 1, distinct from 0 for null;
            // two blocks hash as ((3 * 257) ^ h0) * 257 ^ h1.
            var hashCode = size + 1;

            for (var i = 0; i < size; i++)
            {
                hashCode *= 257;
                hashCode ^= ByteUtil.bxfu(blocks[i]);
            }
            return hashCode;
        }

        private readonly int revision;
        private readonly BlobHeader header;
        private readonly RecordKind5 descriptor;
        private readonly byte[][] blocks;
        public EncryptedBlock(int revision, BlobHeader header, RecordKind5 descriptor, byte[][] blocks)
        {
            this.revision = revision;
            this.header = header;
            this.descriptor = descriptor;
            this.blocks = blocks;
        }

        internal static EncryptedBlock ReadFrom(System.IO.BinaryReader reader)
        {
            // The field order here (little-endian int, header, descriptor, blocks) must match
            // GetPayload.
            int version = BinaryReaderHelpers.ReadInt32LittleEndian(reader);
            BlobHeader datFontSig = BlobHeader.duop(reader);
            RecordKind5 specFlags = RecordKind5.Read(reader);
            // The descriptor fixes the block count and each block's byte length; for example,
            // GetSlot() 3 and GetBits() 16 read 48 bytes.
            byte[][] usbMasks = new byte[specFlags.GetSlot()][];
            for (var i = 0; i < usbMasks.Length; i++)
            {
                usbMasks[i] = BinaryReaderHelpers.ReadExactBytes(reader, specFlags.GetBits());
            }
            return new EncryptedBlock(version, datFontSig, specFlags, usbMasks);
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if (!(obj is EncryptedBlock))
            {
                return false;
            }
            EncryptedBlock other = (EncryptedBlock)obj;
            // object.Equals handles a null header or descriptor on either side; blocks are
            // compared byte by byte through AreEqual.
            return revision == other.revision && object.Equals(header, other.header) && object.Equals(descriptor, other.descriptor) && AreEqual(blocks, other.blocks);
        }

        public override int GetHashCode()
        {
            // Combines the four fields with the usual multiply-by-31 scheme so that equal
            // instances, as defined by Equals, give equal hashes.
            int result = revision;
            result = 31 * result + ThreadSafeInit.GetHashOrZero(header);
            result = 31 * result + ThreadSafeInit.GetHashOrZero(descriptor);
            result = 31 * result + ComputeHash(blocks);
            return result;
        }

        public byte[] GetPayload()
        {
            // Serialises the header and descriptor through aemh and GetId rather than the objects
            // themselves, so both must be non-null here.
            return ByteBuilder.cnvg()
                .cnvg(revision)
                .cnvg(header.aemh())
                .cnvg(descriptor.GetId())
                .cnvg(blocks)
                .cnvh();
        }

        public BlobHeader Header()
        {
            return header;
        }

        public int Revision()
        {
            return revision;
        }

        public RecordKind5 Descriptor()
        {
            return descriptor;
        }

        public byte[][] Blocks()
        {
            // Returns the stored array itself, so changing its contents changes this object's
            // equality and hash code.
            return blocks;
        }

        /// <summary>
        /// Compares two block arrays for equality.
        /// </summary>
        /// <param name="x">First array.</param>
        /// <param name="y">Second array.</param>
        /// <returns>True if the arrays are equal, false otherwise.</returns>
        private static bool AreEqual(byte[][] x, byte[][] y)
        {
            // A shared reference, including both arrays being null, is equal without further
            // checks.
            if (x == y)
                return true;

            var rows = x.Length;
            if (rows != y.Length)
                return false;

            for (var i = 0; i < rows; i++)
            {
                // Rows are compared in order, and the first mismatching row ends the comparison.
                if (!ByteUtil.bxfu(x[i], y[i]))
                    return false;
            }
            return true;
        }
    }
}
