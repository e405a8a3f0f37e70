/*
 * Checks whether the data at offset begins with an expected ASCII signature. When it does, reads
 * the TIFF directory that follows it into entries. Returns false on a mismatch or on any
 * exception.
 */
using System;
using System.Collections.Generic;

internal sealed class SignatureChunkReader : IRecordReader
{
    public SignatureChunkReader()
    {
    }

    public bool ReadRecord(ArrayReader reader, long offset, List<IfdEntry> entries)
    {
        try
        {
            // Math.Min limits the read to the bytes that remain: with length 100 and offset 95,
            // only 5 characters are read.
            string signature = reader.ReadAscii(offset, Math.Min(12L, reader.Length() - offset));

            if (!signature.Equals(ResourceStrings.GetString(-1405866625)))
            {
                return false;
            }

            // The directory starts right after the 12-character window that was checked.
            entries.AddRange(TiffReader.ReadDirectory(reader, offset + 12L));
            return true;
        }
        catch (global::System.Exception)
        {
            // Any read or parse error, from either step, is reported as a non-match; entries is
            // left unchanged because AddRange never runs.
            return false;
        }
    }
}
