/*
 * Reads and writes xdata text as a 16-bit character count followed by the text bytes, decoded and
 * encoded with the field's text encoding.
 */
namespace ZenviNor.FileFormats.Cad.DwgEntityReaders
{
    using ZenviNor.FileFormats.Cad.CadObjects;
    using ZenviNor.Internal.Coders;
    using ZenviNor.Internal.Eexx;
    using ZenviNor.Internal.Ffgi;

    internal sealed class XdataStringField : XdataFieldBase
    {
        public XdataStringField(ByteBuffer buffer, long position, CadXdataContainer container, FieldSettings settings) : base(buffer, position, container, settings)
        {
        }

        protected override string ReadText()
        {
            int length = this.ReadInt16();
            // Each character takes two bytes, so a count of 5 reads 10 bytes.
            byte[] bytes = ByteConverter.ReadBytes(this.Data, this.GetByteOffset(), length * 2);
            // The bit position is moved by hand past the bytes just read, 16 bits per character,
            // so a count of 5 advances it 80 bits.
            this.BitPosition += length * 16;
            string str = ByteConverter.GetUnicodeString(bytes, length, this.TextEncodingInfo.GetEncoding());
            return str;
        }

        protected override void WriteText(string text, CodePages codePage)
        {
            // The prefix written here is the character count, as ReadText
            // treats its prefix as a character count.
            short num = (short)text.Length;
            this.WriteInt16(num);
            byte[] bytes = ByteConverter.GetBytes(text, this.TextEncodingInfo.GetEncoding());
            this.GetWriter().Write(new ByteBuffer(bytes, false));
        }
    }
}
