/*
 * BoolFormatter handles `bool` values: plain values go straight through the reader and writer,
 * while keys are parsed as UTF-8 text and must match exactly.
 */
using System;
using System.Buffers.Text;

namespace Azw.TextCore.Serialization
{
    internal sealed class BoolFormatter : ClassFormatter<bool>
    {
        public BoolFormatter()
        {
        }

        public override bool Deserialize(ref Reader reader, Type type, Context context)
        {
            return reader.ReadBoolean();
        }

        public override void Serialize(Writer writer, bool value, Context context)
        {
            writer.Write(value);
        }

        internal override bool ReadAsKey(
            ref Reader reader,
            Type type,
            Context context)
        {
            ReadOnlySpan<byte> span = PooledSpan.GetSpan(ref reader);
            bool value;
            int consumed;
            // The whole span must be consumed, not just parsed. For example, "trueX" yields true
            // with 4 bytes consumed of 5, so it throws a format exception.
            if (!Utf8Parser.TryParse(span, out value, out consumed) || span.Length != consumed)
            {
                ThrowHelper.ThrowFormatException(DataKind.Boolean);
            }

            return value;
        }

        internal override void WriteAsKey(
            Writer writer,
            bool value,
            Context context,
            bool isExtension)
        {
            // The `isExtension` flag is ignored, so booleans are written the same way in every key
            // context.
            writer.WriteUnsafe(value);
        }

        internal override FieldFormatter DiscoverDefaultFormatter(
            SchemaOptions options)
        {
            // Each call returns a fresh `FieldFormatter` set up for the Boolean field kind, and no
            // instance is cached here.
            FieldFormatter nfc = new FieldFormatter();
            nfc.Setup(FieldKind.Boolean);
            return nfc;
        }
    }
}
