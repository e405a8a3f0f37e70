/*
 * Recognizes a record by one of three ASCII signatures at the given offset. If one matches, it
 * reads a TIFF directory that starts just after that signature's header and appends the
 * directory's entries to the list.
 */
using System;
using System.Collections.Generic;

namespace Aspose.Drawing
{
    internal sealed class FileTypeDetector : IRecordReader
    {
        public bool ReadRecord(ArrayReader reader, long offset, List<IfdEntry> entries)
        {
            try
            {
                // At most 20 characters are read, and fewer near the end of the data.
                string header = reader.ReadAscii(offset, Math.Min(20L, reader.Length() - offset));
                int headerSize;
                if (header.StartsWith(ResourceStrings.GetString(-1405866680)))
                {
                    // The first signature implies an 8-byte header, and the other two imply a
                    // 12-byte header.
                    headerSize = 8;
                }
                else if (header.StartsWith(ResourceStrings.GetString(-1405866659)))
                {
                    headerSize = 12;
                }
                else
                {
                    if (!header.StartsWith(ResourceStrings.GetString(-1405866642)))
                    {
                        return false;
                    }

                    headerSize = 12;
                }
                entries.AddRange(TiffReader.ReadDirectory(reader, offset + headerSize));
                return true;
            }
            catch (Exception)
            {
                // Any failure, whether in reading the header or the directory, returns false and
                // adds no entries.
                return false;
            }
        }
    }
}
