/*
 * Reads the transform matrices of a CdrTransforms object from its record and stores them as a
 * list. The record starts with three integers of width cdrReader.BitDepth: the offset to the next
 * record, the entry count, and the start of the offset table. Each offset points to an entry that
 * yields a Matrix when its 16-bit tag is 8. Offsets and counts are clamped to the record size. On
 * success the stream is left at start plus the next-record offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;
using Matrix = SelneNo.Matrix;

internal class TransformsLoader : RecordProcessorBase
{
    public TransformsLoader()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject obj, int size)
    {
        // Other object types return early and leave the stream untouched.
        if (obj as CdrTransforms == null)
        {
            return;
        }

        long start = reader.GetStream().Position, length = reader.GetStream().Length;

        if (start >= length)
        {
            return;
        }

        // Clamps size to the bytes left in the stream. For example, start 900, length 1000 and
        // size 300 give a size of 100.
        if (size > length || length - size < start)
            size = (int) (length - start);

        int nextOffset = reader.ReadIntByWidthCompat(cdrReader.BitDepth);

        int offsetCount = reader.ReadIntByWidthCompat(cdrReader.BitDepth);
        int offsetsStart = reader.ReadIntByWidthCompat(cdrReader.BitDepth);
        // An offset table outside the record ends processing without setting Transforms and
        // without moving to the next record.
        if (offsetsStart < 0 || offsetsStart >= size)
            return;
        // Caps the count at one 4-byte entry per byte of remaining space divided by 4. For
        // example, size 100 with the table at 20 allows 20 entries.
        if (offsetCount > (size - offsetsStart)/4)
            offsetCount = (size - offsetsStart)/4;
        int[] offsets = new int[offsetCount];
        int i = 0;
        reader.GetStream().Seek(start + offsetsStart, SeekOrigin.Begin);
        while (i < offsetCount)
        {
            offsets[i++] = (reader.ReadIntByWidthCompat(cdrReader.BitDepth));
        }

        List<Matrix> matrices = new List<Matrix>();

        for (i = 0; i < offsets.Length; i++)
        {
            // Skips entries that point outside the record.
            if (offsets[i] < 0 || offsets[i] >= size)
            {
                continue;
            }

            reader.GetStream().Seek(start + offsets[i], SeekOrigin.Begin);
            // From version 1300, 8 bytes come before the tag and are skipped.
            if (cdrReader.Version >= 1300)
            {
                reader.GetStream().Seek(8, SeekOrigin.Current);
            }

            if (reader.ReadInt16() == 8)
            {
                double m11 = 0.0, m12 = 0.0, dx = 0.0, m21 = 0.0, m22 = 0.0, dy = 0.0;

                if (cdrReader.Version >= 600)
                {
                    // From version 600, the 6 bytes after the tag are skipped before the matrix
                    // values.
                    reader.GetStream().Seek(6, SeekOrigin.Current);
                }

                // Versions 500 and above read doubles. Translations are divided by 1000 below
                // version 600 and by 254000 from version 600 on, so a stored 508000 gives dx 2.
                if (cdrReader.Version >= 500)
                {
                    m11 = reader.ReadDouble();
                    m12 = reader.ReadDouble();
                    dx = reader.ReadDouble()/(cdrReader.Version < 600 ? 1000.0 : 254000.0);
                    m21 = reader.ReadDouble();
                    m22 = reader.ReadDouble();
                    dy = reader.ReadDouble()/(cdrReader.Version < 600 ? 1000.0 : 254000.0);
                }
                else
                {
                    // Below version 500, the scale and skew terms come from ReadFixed16 and the
                    // translations from 32-bit integers divided by 1000.
                    m11 = reader.ReadFixed16();
                    m12 = reader.ReadFixed16();
                    dx = reader.ReadInt32()/1000.0;
                    m21 = reader.ReadFixed16();
                    m22 = reader.ReadFixed16();
                    dy = reader.ReadInt32()/1000.0;
                }

                // Matrix arguments are ordered m11, m12, m21, m22, dx, dy, which differs from the
                // order they are read in.
                matrices.Add(new Matrix((float) m11, (float) m12, (float) m21, (float) m22, (float) dx, (float) dy));
            }
        }

        ((CdrTransforms) obj).Transforms = matrices;

        // it's important to get back:
        reader.GetStream().Seek(start + nextOffset, SeekOrigin.Begin);
    }
}
