/*
 * Undoes PNG per-row filtering: each row in the input is one filter-type byte followed by m_nBPP
 * data bytes. Unfilter rewinds the stream, restores each row byte by byte through GetPngFilter,
 * then copies the row into m_previousLine and appends it to a memory stream that it returns. The
 * reverse helpers read the left neighbour from m_currLine and the upper neighbours from
 * m_previousLine, so bytes must be restored left to right and rows in order. The class only
 * decodes: IsReversible returns false and CreateWriter throws.
 */
using System;
using System.IO;

/// <summary>
/// Represents "Portable Network Graphics" image stream.
/// </summary>
internal sealed class ScanlineUnfilter : FilterBase4
{
    private int m_iBpx;
    private int m_nBPP;
    private byte[] m_previousLine;
    private byte[] m_currLine;
    private FilterType m_filterType;

    /// <summary>
    /// Initializes a new instance of the ScanlineUnfilter class.
    /// </summary>
    internal ScanlineUnfilter(NamedItemCollection items, DocumentLoader loader) : base(items, loader)
    {
    }

    /// <summary>
    /// Returns false.
    /// </summary>
    internal override bool IsReversible()
    {
        return false;
    }

    /// <summary>
    /// Generates InvalidOperationException.
    /// </summary>
    internal override NamedItemCollection CreateWriter()
    {
        throw new InvalidOperationException(StringTable2.Lookup(-2076713223));
    }

    internal override Stream Unfilter(Stream s)
    {
        int i, j, k;

        Stream output = new MemoryStream();

        // The left neighbour is taken this many bytes back: the bytes of one whole pixel, at least
        // one byte.
        m_iBpx = Math.Max(1, (this.GetColors() * this.GetBitsPerComponent() + 7) / 8);
        // Row length in bytes, rounded up: 3 colours × 8 bits × 100 columns = 2400 bits = 300
        // bytes; 1 colour × 1 bit × 10 columns = 10 bits = 2 bytes.
        m_nBPP = (int)Math.Ceiling((this.GetColors() * this.GetBitsPerComponent() * this.GetColumns() * 1.0) / 8);

        // The stream must be seekable because it is rewound to the start.
        s.Position = 0;
        m_previousLine = new byte[m_nBPP];
        m_currLine = new byte[m_nBPP];
        // The first row sees an all-zero row above it.
        for (j = 0; j < m_nBPP; j++)
        {
            m_previousLine[j] = 0;
        }

        while (s.Position < s.Length)
        {
            int filter = s.ReadByte();
            if (filter == -1)
            {
                break;
            }
            m_filterType = (FilterType)filter;
            for (k = 0; k < m_nBPP; k++)
            {
                var z = s.ReadByte();
                // On a truncated last row the unread bytes of m_currLine keep the previous row's
                // values, and all m_nBPP bytes are still written.
                if (z == -1)
                {
                    break;
                }

                m_currLine[k] = GetPngFilter((byte)z, k);
            }

            // The restored row becomes the upper neighbour for the next row's Up, Average and
            // Paeth steps.
            for (i = 0; i < m_nBPP; i++)
            {
                m_previousLine[i] = m_currLine[i];
            }
            output.Write(m_currLine, 0, m_nBPP);
        }
        return output;
    }

    private byte GetPngFilter(byte decodeByte, int indexByte)
    {
        byte ret ;
        switch (m_filterType)
        {
            case FilterType.PNG_NONE:
                ret = decodeByte;
                break;
            case FilterType.PNG_PAETH:
                ret = ReverseFilterPaeth(decodeByte, indexByte);
                break;
            case FilterType.PNG_SUB:
                ret = ReverseFilterSub(decodeByte, indexByte);
                break;
            case FilterType.PNG_UP:
                ret = ReverseFilterUp(decodeByte, indexByte);
                break;
            case FilterType.PNG_AVERAGE:
                ret = ReverseFilterAverage(decodeByte, indexByte);
                break;
            default:
                // An unknown filter byte throws and stops the whole decode.
                throw (new InvalidOperationException(string.Format(StringTable2.Lookup(-2077086543), m_filterType)));
        }

        return ret;
    }


    private byte ReverseFilterSub(byte decodeByte, int indexByte)
    {
        // With m_iBpx 3, index 5 uses restored index 2; the first pixel's bytes use 0.
        int a = indexByte - m_iBpx >= 0 ? m_currLine[indexByte - m_iBpx] : 0;

        // The sum wraps modulo 256, so 200 + 100 gives 44.
        return (byte)((decodeByte + a) % 256);
    }

    private byte ReverseFilterUp(byte decodeByte, int indexByte)
    {
        int b = m_previousLine[indexByte];

        return (byte)((decodeByte + b) % 256);
    }

    private byte ReverseFilterAverage(byte decodeByte, int indexByte)
    {
        int a = indexByte - m_iBpx >= 0 ? m_currLine[indexByte - m_iBpx] : 0;
        int b = m_previousLine[indexByte];

        // Integer division floors the mean, so a = 5 and b = 8 give 6.
        a = (a + b) / 2;

        return (byte)(Math.Floor((double)(decodeByte + a)) % 256);
    }

    private byte ReverseFilterPaeth(byte decodeByte, int indexByte)
    {
        var a = indexByte - m_iBpx >= 0 ? m_currLine[indexByte - m_iBpx] : (byte)0;
        // The upper-left neighbour c, like a, is 0 for the first pixel's bytes.
        var c = indexByte - m_iBpx >= 0 ? m_previousLine[indexByte - m_iBpx] : (byte)0;
        var b = m_previousLine[indexByte];

        return (byte)((decodeByte + ReverseFilterPaeth(a, b, c)) % 256);
    }

    private int ReverseFilterPaeth(byte a, byte b, byte c)
    {
        // The predictor picks the neighbour closest to a + b − c, with ties going to a, then b: a
        // = 10, b = 20, c = 15 gives p = 15 and picks c.
        int p = a + b - c;
        int pa = Math.Abs(p - a);
        int pb = Math.Abs(p - b);
        int pc = Math.Abs(p - c);

        int retVal;
        if (pa <= pb && pa <= pc)
        {
            retVal = a;
        }
        else if (pb <= pc)
        {
            retVal = b;
        }
        else
        {
            retVal = c;
        }

        return retVal;
    }
}
