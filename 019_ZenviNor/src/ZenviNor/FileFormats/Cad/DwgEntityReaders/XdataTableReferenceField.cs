/*
 * Handles xdata values that hold names or table references. Name text carries a 16-bit or one-byte
 * length prefix. Unless the text encoding reports one particular version, a one-byte code page
 * index comes before the name bytes. A layer reference is a 16-bit index turned into a handle
 * through the table set assigned via Tables. Handle references are not read or written, and
 * padding shorts read as zero.
 */
namespace ZenviNor.FileFormats.Cad.DwgEntityReaders
{
    using System;

    using ZenviNor;
    using ZenviNor.FileFormats.Cad.CadObjects;
    using ZenviNor.FileFormats.Cad.Dwg.R11R12;
    using ZenviNor.FileFormats.Cad.Dwg.Tables;
    using ZenviNor.Internal.Coders;
    using ZenviNor.Internal.Eexx;
    using ZenviNor.Internal.Ffgi;
    using ZenviNor.Internal.Mudm;

    internal sealed class XdataTableReferenceField : XdataFieldBase
    {
        /// <summary>
        /// Set only through the Tables(TableSet) method, and ReadLayerReference needs it assigned
        /// first, since the constructor leaves it unset.
        /// </summary>
        private TableSet tables;

        public XdataTableReferenceField(ByteBuffer buffer, long position, CadXdataContainer container, FieldSettings settings) : base(buffer, position, container, settings)
        {
        }

        public TableSet Tables()
        {
            return this.tables;
        }

        public void Tables(TableSet tables)
        {
            this.tables = tables;
        }

        protected override string ReadTextOrDefault()
        {
            short index = this.ReadInt16();
            string name = this.ReadName(index);
            // A null or empty name is replaced by a resource string.
            if (name == null || name == string.Empty)
            {
                return ResourceStrings.GetString(1857785983);
            }
            return name;
        }

        protected override void WriteLengthPrefixedText(string text)
        {
            // The 16-bit prefix holds the character count, and the name bytes follow it directly,
            // as ReadTextOrDefault expects.
            this.WriteInt16((short)text.Length);
            this.WriteNameAt(text, CodePages.Default);
        }

        protected override string ReadText()
        {
            // This prefix is a single byte, unlike the 16-bit prefix read by ReadTextOrDefault.
            byte lenght2 = this.ReadByte();
            return this.ReadName((short)lenght2);
        }

        protected override void WriteText(string text, CodePages codePage)
        {
            // The cast keeps only the low 8 bits, so the stored length is correct only for names
            // up to 255 characters.
            byte length = (byte)text.Length;
            this.WriteByte(length);
            this.WriteNameAt(text, codePage);
        }

        protected string ReadName(short length)
        {
            CodePages fileCodePage = CodePages.Default;
            // ReadName reads the code page byte and WriteNameAt writes it under the same version
            // test, which keeps both sides in step.
            if (this.TextEncodingInfo.GetVersion() != ResourceStrings.GetString(1857796434))
            {
                fileCodePage = CodePageMapper.GetCodePage((short)this.ReadByte());
            }
            byte[] bytes1 = ByteConverter.ReadBytes(this.Data, this.GetByteOffset(), length);
            // Here the length counts bytes, so the position moves 8 bits per unit, and a length of
            // 4 advances it 32 bits.
            this.BitPosition += (long)(length * 8);
            return ByteConverter.GetString(bytes1, this.TextEncodingInfo.GetEncoding(), fileCodePage);
        }

        protected void WriteNameAt(string text, CodePages codePage)
        {
            CodePages fileCodePage = CodePages.Default;
            if (this.TextEncodingInfo.GetVersion() != ResourceStrings.GetString(1857796434))
            {
                fileCodePage = codePage;
                this.WriteByte((byte)CodePageMapper.GetIndex(fileCodePage));
            }
            byte[] bytes = ByteConverter.GetBytes(text, this.TextEncodingInfo.GetEncoding(), fileCodePage);
            this.Writer.Write(new ByteBuffer(bytes, false));
        }

        protected override short ReadShortValue()
        {
            return this.ReadInt16();
        }

        protected override void WriteShortValue(short value)
        {
            this.WriteInt16(value);
        }

        protected override short ReadPaddingShort()
        {
            return 0;
        }

        protected override void WritePaddingShort(short value)
        {
        }

        protected override string ReadLayerReference()
        {
            int count = sizeof(short);
            // The index is read as two raw bytes at the current byte offset, and the next line
            // moves the bit position past them by 16.
            byte[] buffer = ByteConverter.ReadBytes(this.Data, this.GetByteOffset(), count);
            this.BitPosition += (long)(count * 8);
            short num1 = ByteConverter.ToInt16(buffer, 0);
            // The index is looked up as a handle within the layer table, and the result is
            // formatted with a format string taken from the resources.
            string str = this.Tables().GetHandle(num1, TableIndexes.LAYER_TABLE).ToString(ResourceStrings.GetString(1857783426));
            return str;
        }

        protected override void WriteNotSupported(string text)
        {
            throw new NotSupportedException();
        }

        protected override HandleReference ReadReference()
        {
            return null;
        }

        protected override void WriteReference(HandleReference reference)
        {
        }
    }
}
