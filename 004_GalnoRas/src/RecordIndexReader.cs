/// <summary>
/// Walks a serialized term index held in a byte buffer and reports matching documents to a
/// SearchOperation. A header gives the number of field entries, and each entry points to a block of
/// documents. For every document it reads an index, a position count and, depending on the
/// operation, the delta-encoded positions, then maps the index through documentMap and calls the
/// operation. One cursor, position, is shared by ReadIndex, SkipPositions and ReadPositions, so
/// they must be called in stream order.
/// </summary>
internal sealed class RecordIndexReader {
    private readonly SearchOperation operation;

    private readonly byte[] data;

    private readonly int offset;

    /// <summary>
    /// When set, only table entries whose id equals fieldId are read.
    /// </summary>
    private readonly bool filterByField;

    private readonly short fieldId;

    /// <summary>
    /// Largest document index; it decides how many bytes ReadIndex reads per index.
    /// </summary>
    private readonly int maxIndex;

    private readonly bool hasPositions;

    private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.KeyValuePair<int, int>> documentMap;

    /// <summary>
    /// A value below -1 turns off value filtering; otherwise only documents whose mapped value
    /// equals it are reported.
    /// </summary>
    private readonly int filterValue;

    private readonly SearchLog log;

    private readonly string term;

    /// <summary>
    /// Read cursor into data, advanced by every read helper.
    /// </summary>
    private int position;

    public RecordIndexReader(SearchOperation operation, byte[] data, int offset, bool filterByField, short fieldId, int maxIndex, bool hasPositions, System.Collections.Generic.Dictionary<int, System.Collections.Generic.KeyValuePair<int, int>> documentMap, int filterValue, SearchLog log, string term)
    {
        this.operation = operation;
        this.data = data;
        this.offset = offset;
        this.filterByField = filterByField;
        this.fieldId = fieldId;
        this.maxIndex = maxIndex;
        this.hasPositions = hasPositions;
        this.documentMap = documentMap;
        this.filterValue = filterValue;
        this.log = log;
        this.term = term;
    }

    public void ReadEntries()
    {
        long positionCount;
        long fieldCount;
        int entryOffset;
        int i;
        int j;
        int field;
        int entry;
        int countLength;
        // An empty operation receives full position arrays through TryMatchTextSpans; otherwise it
        // only gets the count through TryMatchText.
        bool isEmpty = operation.IsEmpty();
        fieldCount = data[offset];
        // Variable-length count: the low three bits of the first byte give the number of extra
        // bytes, read little-endian, and the remaining bits hold the value. Example: bytes 0x29
        // 0x01 give 1 extra byte and 297 in total, and 297 >> 3 = 37 fields.
        int headerLength = (int)(fieldCount & 7) + 1;
        for (i = 1; i < headerLength; i++)
        {
            fieldCount |= data[offset + i] << 8 * i;
        }

        fieldCount >>= 3;
        int tableStart = offset + headerLength;
        // Each table entry is six bytes: a two-byte big-endian id and a four-byte big-endian
        // offset relative to the end of the table. The count therefore may not exceed the
        // remaining bytes divided by six.
        if (fieldCount < 0 || fieldCount > (data.Length - tableStart) / 6)
        {
            throw new System.IO.InvalidDataException();
        }

        int dataStart = tableStart + (int)fieldCount * 6;
        for (field = 0; field < fieldCount; field++)
        {
            entryOffset = tableStart + field * 6;
            short id = (short)((data[entryOffset] << 8) | data[entryOffset + 1]);
            if (!filterByField || id == fieldId)
            {
                int relativeOffset = (data[entryOffset + 2] << 24) | (data[entryOffset + 3] << 16) | (data[entryOffset + 4] << 8) | data[entryOffset + 5];
                position = dataStart + relativeOffset;
                int entryCount = ReadIndex();
                for (entry = 0; entry < entryCount; entry++)
                {
                    int documentIndex = ReadIndex();
                    positionCount = data[position];
                    countLength = (int)(positionCount & 7) + 1;
                    for (j = 1; j < countLength; j++)
                    {
                        positionCount |= data[position + j] << 8 * j;
                    }

                    positionCount >>= 3;
                    position += countLength;
                    int[] positions;
                    // Positions are consumed before the filter check so that the cursor reaches
                    // the next entry even when this document is rejected.
                    if (isEmpty)
                    {
                        positions = ReadPositions(positionCount);
                    }
                    else if (hasPositions)
                    {
                        positions = null;
                        SkipPositions(positionCount);
                    }
                    else
                    {
                        positions = null;
                    }

                    // The dictionary indexer throws KeyNotFoundException if documentIndex is not
                    // in the map.
                    System.Collections.Generic.KeyValuePair<int, int> document = documentMap[documentIndex];
                    int documentId = document.Key;
                    int value = document.Value;
                    if (filterValue < -1 || filterValue == value)
                    {
                        if (isEmpty)
                        {
                            // A false result ends the whole scan, not just this field.
                            if (!operation.TryMatchTextSpans(log, documentId, value, term, positions))
                            {
                                return;
                            }
                        }
                        else if (!operation.TryMatchText(log, documentId, value, term, (int)positionCount))
                        {
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A position ends at the first byte whose high bit is clear; bytes with the high bit set
    /// continue it.
    /// </summary>
    private void SkipPositions(long count)
    {
        int skipped = 0;
        while (skipped < count)
        {
            int value;
            do
            {
                value = (sbyte)data[position];
                position++;
            }
            while (value < 0);

            skipped++;
        }
    }

    private int[] ReadPositions(long count)
    {
        int current;
        int high;
        int i;
        // Each position takes at least one byte, so a count larger than the remaining bytes is
        // rejected.
        if (count < 0 || count > data.Length - position)
        {
            throw new System.IO.InvalidDataException();
        }

        int[] positions = new int[count];
        int previous = 0;

        for (i = 0; i < count; i++)
        {
            current = (sbyte)data[position];
            position++;
            high = 0;
            if (current < 0)
            {
                // A continuation byte b contributes -1 - b, which is its low seven bits inverted,
                // scaled by 128 for each earlier byte. Example: 0xFE then 0x05 gives 1 * 128 + 5 =
                // 133, which is added to the previous position.
                high += (-1 - current) * 128;
                current = (sbyte)data[position];
                position++;
                if (current < 0)
                {
                    high += (-1 - current) * 16384;
                    current = (sbyte)data[position];
                    position++;
                    if (current < 0)
                    {
                        high += (-1 - current) * 2097152;
                        current = (sbyte)data[position];
                        position++;
                        if (current < 0)
                        {
                            high += (-1 - current) * 268435456;
                            // The fifth byte is read unsigned.
                            current = data[position];
                            position++;
                        }
                    }
                }
            }

            // Positions are stored as gaps, so each one is the running sum.
            int next = previous + high + current;
            positions[i] = next;
            previous = next;
        }

        return positions;
    }

    private int ReadIndex()
    {
        int value = data[position];
        position++;
        // Index width grows with maxIndex: 1 byte below 255, then 2, 3 or 4 bytes little-endian.
        // Example: maxIndex 300 reads two bytes.
        if (maxIndex >= 255)
        {
            value |= data[position] << 8;
            position++;
            if (maxIndex >= 65535)
            {
                value |= data[position] << 16;
                position++;
                if (maxIndex >= 16777215)
                {
                    value |= data[position] << 24;
                    position++;
                }
            }
        }

        return value;
    }
}
