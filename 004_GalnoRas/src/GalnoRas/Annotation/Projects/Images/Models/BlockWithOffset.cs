/*
 * Copies count bytes from a source array, starting at offset, and remembers that offset;
 * RestoreBytes writes the bytes back at the same offset into a destination, and XmlInclude lets
 * RepeatingBlockWithOffset serialize through this type.
 */
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Projects.Images.Models
{
    [Serializable()]
    [XmlInclude(typeof(RepeatingBlockWithOffset))]
    public class BlockWithOffset
    {
        public BlockWithOffset(byte[] defaultBytes, int offset, int count)
        {
            Block = new byte[count];
            // Throws if offset plus count runs past the end of defaultBytes.
            Buffer.BlockCopy(defaultBytes, offset, Block, 0, count);
            Offset = offset;
        }

        public int GetOffset()
        {
            return Offset;
        }

        public virtual int GetLength()
        {
            return Block.Length;
        }

        public virtual void RestoreBytes(byte[] destination)
        {
            Buffer.BlockCopy(Block, 0, destination, Offset, Block.Length);
        }

        public byte[] GetBlock()
        {
            return Block;
        }

        [XmlElement]
        public byte[] Block;
        [XmlElement]
        public int Offset;
    }
}
