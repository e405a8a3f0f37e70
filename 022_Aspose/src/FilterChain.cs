/*
 * Decodes embedded stream data through a list of named filters, feeding each step's output into
 * the next. One pair of names passes data through unchanged. A second pair inflates the data and
 * may then undo a row predictor chosen by the decode parameters. A third pair turns hexadecimal
 * text into bytes. A null entry or any other name throws NotImplementedException. Decode
 * parameters may be a single object or an array with one entry per filter, matched to a filter by
 * its index.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Applies the decoding filters of an embedded stream.
/// </summary>
internal static class FilterChain
{
    /// <summary>
    /// Decodes the data with the given filters.
    /// </summary>
    /// <param name="data">The encoded data.</param>
    /// <param name="filters">The filter names.</param>
    /// <param name="parameters">The decode parameters.</param>
    /// <returns>The decoded data.</returns>
    public static byte[] ApplyFilters(byte[] data, string[] filters, TextBase parameters)
    {
        byte[] result = data;
        // Filters are walked from the last entry to the first, so with filters {A, B} the step for
        // B runs before the step for A.
        for (int i = filters.Length - 1; i >= 0; i--)
        {
            string filter = filters[i];
            if (filter != null)
            {
                if (filter == StringTable.DecodeString(2109490862) || filter == StringTable.DecodeString(2109490882))
                {
                    continue;
                }

                if (filter == StringTable.DecodeString(2109490888) || filter == StringTable.DecodeString(2109490942))
                {
                    result = Inflate(result);
                    // The index i is passed along so that an array of parameters can supply the
                    // entry that belongs to this filter.
                    result = ApplyDecodeParameters(result, filters[i], i, filters.Length, parameters);
                    continue;
                }

                if (filter == StringTable.DecodeString(2109490919) || filter == StringTable.DecodeString(2109490712))
                {
                    result = DecodeHex(result);
                    continue;
                }
            }

            // Reached for a null entry or an unrecognized name; the message contains that entry.
            throw new NotImplementedException(string.Concat(StringTable.DecodeString(2109490694), filters[i], StringTable.DecodeString(2109490720)));
        }

        return result;
    }

    private static byte[] DecodeHex(byte[] data)
    {
        // The bytes are read as ASCII text, and three separator strings are removed before digits
        // are paired.
        string text = Encoding.ASCII.GetString(data);
        text = text.Replace(StringTable.DecodeString(2109491798), string.Empty).Replace(StringTable.DecodeString(2109502555), string.Empty).Replace(StringTable.DecodeString(2109502531), string.Empty);
        // If the text ends with the terminator string, one character is cut from the end.
        if (text.EndsWith(StringTable.DecodeString(2109490729)))
        {
            text = text.Substring(0, text.Length - 1);
        }

        // An odd digit count cannot be paired and is rejected with ArgumentException.
        if (text.Length % 2 != 0)
        {
            throw new ArgumentException(StringTable.DecodeString(2109490769));
        }

        byte[] result = new byte[text.Length / 2];
        for (int i = 0; i < result.Length; i++)
        {
            // Each pair is parsed in base 16, so "4A3F" yields 0x4A and 0x3F; a non-hex digit
            // makes Convert.ToByte throw FormatException.
            string pair = text.Substring(i * 2, 2);
            result[i] = Convert.ToByte(pair, 16);
        }

        return result;
    }

    private static byte[] Inflate(byte[] data)
    {
        using (MemoryStream output = new MemoryStream())
        {
            using (MemoryStream input = new MemoryStream(data))
            {
                using (ShieldedStream inflater = new ShieldedStream(input, CompressionMode2.Decompress))
                {
                    byte[] buffer = new byte[inflater.GetBufferSize()];
                    // The input skips its first two bytes before the first read, so decompression
                    // starts at offset 2.
                    input.Position = 2L;
                    // Chunks are read until Read returns 0; the zero-length write before the break
                    // adds nothing.
                    while (inflater.CanRead)
                    {
                        int read = inflater.Read(buffer, 0, inflater.GetBufferSize());
                        output.Write(buffer, 0, read);
                        if (read == 0)
                        {
                            break;
                        }
                    }
                }

                output.Position = 0L;
                return output.ToArray();
            }
        }
    }

    private static byte[] ApplyDecodeParameters(byte[] data, string filter, int index, int filterCount, TextBase parameters)
    {
        // Without parameters the inflated data is returned unchanged.
        if (parameters == null)
        {
            return data;
        }

        if (parameters is ArrayObject)
        {
            // An array must hold exactly one entry per filter or a plain Exception is thrown; the
            // entry at this filter's index then replaces the array.
            if (filterCount != ((ArrayObject)parameters).aifi().Length)
            {
                throw new Exception(StringTable.DecodeString(2109490791));
            }

            parameters = ((ArrayObject)parameters).aifi()[index];
        }

        if (filter != null && (filter == StringTable.DecodeString(2109490888) || filter == StringTable.DecodeString(2109490942)))
        {
            return ApplyPredictor(data, parameters);
        }

        return null;
    }

    private static byte[] ApplyPredictor(byte[] data, TextBase parameters)
    {
        // Predictor settings must come from a NamedChildren object, otherwise ImageDecodeException
        // is thrown.
        if (!(parameters is NamedChildren))
        {
            throw new ImageDecodeException(StringTable.DecodeString(2109490640));
        }

        ColorSpaceType2 columnsValue = ((NamedChildren)parameters).GetChild(StringTable.DecodeString(2109490456)) as ColorSpaceType2;
        ColorSpaceType2 predictorValue = ((NamedChildren)parameters).GetChild(StringTable.DecodeString(2109490442)) as ColorSpaceType2;
        // A missing column count defaults to 0 and a missing predictor to 1.
        int columns;
        if (columnsValue != null)
        {
            columns = columnsValue.oog();
        }
        else
        {
            columns = 0;
        }

        int predictor;
        if (predictorValue != null)
        {
            predictor = predictorValue.oog();
        }
        else
        {
            predictor = 1;
        }

        // Predictor 12 unfilters scanlines of the given column count through ScanlineDecoder; 1
        // and every other value return the data as inflated.
        switch (predictor)
        {
            case 1:
                return data;
            case 12:
                return ScanlineDecoder.UnfilterScanlines(data, columns);
            default:
                return data;
        }
    }
}
