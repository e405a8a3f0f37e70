/*
 * Fills a CmxFillStyle from a nested stream. The plain and header entry points share ReadColor,
 * and the header one reads only when bitsPerComponent is 1. The tag entry point reads nothing: it
 * marks the fill uniform and hands the style to the reader's options.
 */
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxFillStyleReader4 : IRecordWriter<CmxFillStyle>
    {
        public void Write(NestedStreamContext reader, CmxFillStyle value) { ReadColor(reader, value); }

        public void WriteWithHeader(NestedStreamContext reader, CmxFillStyle value, byte bitsPerComponent, int componentCount)
        {
            if (bitsPerComponent == 1)
            {
                ReadColor(reader, value);
            }
        }

        public void WriteWithTag(NestedStreamContext reader, CmxFillStyle value, ushort entriesCount)
        {
            value.FillType = FillTypes.Uniform;

            reader.GetOptions().SetFillStyle(value);
        }

        private void ReadColor(NestedStreamContext reader, CmxFillStyle value)
        {
            var index = reader.GetActiveWriter().ReadUInt16();
            // The palette index takes two bytes and two more are skipped, so each colour reference
            // consumes four bytes of the stream.
            reader.GetActiveStream().Seek(2, SeekOrigin.Current);

            value.Color1 = reader.GetBuffer().GetPalette()[index];
        }
    }
