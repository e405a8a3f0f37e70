/*
 * Writes one record: the byte 33, then the label byte, then the data through a big-endian block
 * writer, or a single zero byte when no data is set.
 */
using System;
using System.IO;
namespace Aspose.PSD
{
    internal sealed class ByteBlockRecord : CommentBlockBase
    {
        private byte label;

        private byte[] data;

        public ByteBlockRecord()
        {
        }

        public ByteBlockRecord(byte shapeEncoding, byte[] noitType)
        {
            label = shapeEncoding;
            data = noitType;
        }

        public override void Save(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1625601074));
            }
            stream.WriteByte(33);
            stream.WriteByte(label);
            if (data != null)
            {
                BlockFactory.Create(BlockKind.BigEndian).Write(data, stream);
            }
            else
            {
                // With a null data array, nothing follows the label except this zero byte.
                stream.WriteByte(0);
            }
        }
    }
}
