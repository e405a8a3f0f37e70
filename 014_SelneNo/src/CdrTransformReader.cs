/*
 * Reads a transforms object body: a header of three sized values, then a table of offsets, then
 * one record per offset that may hold a 2D affine matrix. Every offset is relative to the stream
 * position at the start of the body. The layout and units depend on factory.Version. Only records
 * tagged 8 produce a Matrix. The list replaces cdrTransforms.Transforms, and the stream is then
 * moved to position + nextOffset.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

using System.Collections.Generic;
using System.IO;

/// <seealso cref="CdrObjectReader" />
internal sealed class CdrTransformReader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader stream, CdrImageLoader factory, CdrObject obj, int offset)
    {
        var cdrTransforms = obj as CdrTransforms;

        // Other object types are ignored and no bytes are consumed.
        if (cdrTransforms is null)
        {
            return;
        }

        var position = stream.GetStream().Position;
        var isValid = position < stream.GetStream().Length;
        if (!isValid)
        {
            return;
        }

        var bytesCount = stream.GetStream().Length;
        // Clamps the body size to the bytes left in the stream. For example, a length of 100 and a
        // position of 60 with offset 80 gives offset 40.
        if (offset > bytesCount || bytesCount - offset < position)
        {
            offset = (int)(bytesCount - position);
        }

        var nextOffset = stream.ReadSizedValue(factory.Precision);
        var withArrowCount = stream.ReadSizedValue(factory.Precision);
        var offsetsStart = stream.ReadSizedValue(factory.Precision);

        // An offset table starting at or past the body end means there is nothing to read. This
        // return and the one above happen before the final seek, so the stream stays just after
        // the three header values.
        if (offsetsStart >= offset)
        {
            return;
        }

        // Limits the count to the number of 4-byte entries that fit between offsetsStart and the
        // body end. For example, offset 100 and offsetsStart 20 allow at most 20 entries.
        if (withArrowCount > (offset - offsetsStart) / 4)
        {
            withArrowCount = (offset - offsetsStart) / 4;
        }

        var offsets = new int[withArrowCount];
        var index = 0;
        stream.GetStream().Seek(position + offsetsStart, SeekOrigin.Begin);
        while (index < withArrowCount)
        {
            offsets[index++] = stream.ReadSizedValue(factory.Precision);
        }

        var transforms = new List<Matrix>();
        for (index = 0; index < offsets.Length; index++)
        {
            stream.GetStream().Seek(position + offsets[index], SeekOrigin.Begin);
            // Version 1300 and later have 8 extra bytes before the tag.
            if (factory.Version >= 1300)
            {
                stream.GetStream().Seek(8L, SeekOrigin.Current);
            }

            // Records with any other tag are skipped, so the list can be shorter than the offset
            // table.
            if (stream.ReadInt16() == 8)
            {
                double m11 = 0;
                double m21 = 0;
                double m31 = 0;
                double m12 = 0;
                double m22 = 0;
                double m32 = 0;
                if (factory.Version >= 600)
                {
                    stream.GetStream().Seek(6L, SeekOrigin.Current);
                }

                if (factory.Version >= 500)
                {
                    m11 = stream.ReadDouble();
                    m21 = stream.ReadDouble();
                    // The translation is scaled by version: divided by 1000 below version 600 and
                    // by 254000 from 600 on. For example, a stored 254000 becomes 1.0.
                    m31 = stream.ReadDouble() / (factory.Version < 600 ? 1000 : 254000);
                    m12 = stream.ReadDouble();
                    m22 = stream.ReadDouble();
                    m32 = stream.ReadDouble() / (factory.Version < 600 ? 1000 : 254000);
                }
                else
                {
                    // Before version 500 the four linear terms are fixed-point fractions and the
                    // translations are Int32 values divided by 1000.
                    m11 = stream.ReadFixedFraction();
                    m21 = stream.ReadFixedFraction();
                    m31 = stream.ReadInt32() / 1000.0;
                    m12 = stream.ReadFixedFraction();
                    m22 = stream.ReadFixedFraction();
                    m32 = stream.ReadInt32() / 1000.0;
                }

                // The values are narrowed to float and passed in the order m11, m21, m12, m22,
                // m31, m32.
                transforms.Add(new Matrix((float)m11, (float)m21, (float)m12, (float)m22, (float)m31, (float)m32));
            }
        }

        cdrTransforms.Transforms = transforms;
        stream.GetStream().Seek(position + nextOffset, SeekOrigin.Begin);
    }
}
