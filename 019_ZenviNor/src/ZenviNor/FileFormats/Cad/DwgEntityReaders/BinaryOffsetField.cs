/*
 * Specializes the base binary field with fixed choices. Offsets are measured from start, less 16.
 * The count is read through the base helper and written as a 16-bit short. Padding is zero on read
 * and nothing on write.
 */
namespace ZenviNor.FileFormats.Cad.DwgEntityReaders
{
    using ZenviNor.Internal.Bisa;
    using ZenviNor.Internal.Coders;
    using ZenviNor.Internal.Eexx;
    using ZenviNor.Internal.Ffgi;

    internal sealed class BinaryOffsetField : BinaryFieldBase
    {
        public BinaryOffsetField(ByteBuffer buffer, ReaderContext readerContext, FieldContext fieldContext, ObjectContext objectContext, FieldSettings settings)
        : base(buffer, readerContext, fieldContext, objectContext, settings)
        {
        }

        protected override long ComputeOffset(long offset, long start, int size, long end)
        {
            // Only offset and start matter, so offset 100 with start 20 gives 100 - 20 - 16 = 64,
            // whatever size and end are.
            return offset - start - 16L;
        }

        protected override int ReadCount()
        {
            return this.ReadCountValue();
        }

        protected override void WriteCount(int count)
        {
            // The cast keeps only the low 16 bits of the count.
            this.ValueWriter.WriteShort((short)count);
        }

        protected override long ReadOffset()
        {
            return this.ReadOffsetValue();
        }

        protected override int ReadPadding()
        {
            return 0;
        }

        protected override void WritePadding(int padding)
        {
        }
    }
}
