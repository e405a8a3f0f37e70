/*
 * Reads sequence entries from a shared string table by a running index, and writes entries by
 * appending them to that table.
 */
namespace ZenviNor.FileFormats.Cad.DwgEntityReaders
{
    using ZenviNor.Internal.Coders;
    using ZenviNor.Internal.Eexx;
    using ZenviNor.Internal.Ffgi;

    internal sealed class StringListField : SequenceFieldBase
    {
        private StringTable strings;

        private int position;

        public StringListField(ByteBuffer buffer, long offset, StringTable strings, int position, FieldSettings settings) : base(buffer, offset, settings)
        {
            this.strings = strings;
            this.position = position;
        }

        public override int Position
        {
            get
            {
                return this.position;
            }
        }

        protected override string ReadEntry()
        {
            StringTable keys = this.strings;
            int index;
            // The current index serves this read and the position then moves up by one, so
            // successive reads walk the table in order from the constructor's position.
            this.position = (index = this.position) + 1;
            return keys[index];
        }

        protected override void WriteEntry(string text)
        {
            this.strings.Add(text);
        }
    }
}
