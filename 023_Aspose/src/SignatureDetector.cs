/*
 * Recognises a GIF-style signature at the given offset and, on a match, appends directory entries
 * read 12 bytes further on. Any other text or any failure returns false.
 */
using System;
using System.Collections.Generic;

internal sealed class SignatureDetector : IRecordReader
{
    public SignatureDetector()
    {

    }

    public bool ReadRecord(ArrayReader s, long offset, List<IfdEntry> tagList)
    {
        try
        {
            // Reads at most 15 characters, fewer when offset is near the end of the data.
            string tag = s.ReadAscii(offset, Math.Min(15L, s.Length() - offset));
            int tagOffset;
            if (tag.StartsWith("GIF87a")
                || tag.StartsWith("GIF89a")
                || tag.StartsWith("GIF82a")
                || tag.StartsWith("GIF97a"))
            {
                tagOffset = 12;
            }
            else
            {
                return false;
            }
            tagList.AddRange(TiffReader.ReadDirectory(s, offset + tagOffset));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
