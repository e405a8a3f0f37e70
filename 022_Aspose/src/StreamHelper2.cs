/*
 * Stream utilities over StreamContainer: copying whole streams or byte ranges, reading decoded
 * text in chunks, and scanning forward for string markers. ReadChunks feeds ReadUntil and
 * ReadUntilAny. Those append decoded chunks and, when a marker is found, trim the text and set the
 * container position from the byte count of the re-encoded text. CanReadPastMarkers runs
 * ReadUntilAny and then restores the starting position. SeekToMarker searches raw bytes with a
 * sliding buffer and IndexOfBytes instead of decoding. The DefaultEncoding variants supply an
 * encoding looked up by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.PSD;

internal sealed class StreamHelper2
{
    /// <summary>
    /// Copies the whole source from offset 0 in 1 MiB blocks, seeking before each block. A 2.5 MiB
    /// source is read as 1 MiB, 1 MiB and 0.5 MiB. The source needs a usable Length and Position.
    /// </summary>
    public static void CopyStreamToContainer(Stream param_0, StreamContainer param_1)
    {
        if (param_0 == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109730686));
        if (param_1 == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109730661));
    
        const int bufferSize = 0x100000;
        int num;
        byte[] buffer = new byte[bufferSize];
        long lengthToCopy = param_0.Length;
        int readSize;
        long offset = 0;
        // Copying always starts at the beginning of the source, whatever position the caller left
        // it at.
        param_0.Position = 0;
        while (lengthToCopy > 0)
        {
            readSize = (int)Math.Min(lengthToCopy, bufferSize);
            param_0.Position = offset;
            num = param_0.Read(buffer, 0, readSize);
            // A read that returns fewer bytes than requested is treated as a save failure instead
            // of being retried.
            if (num != readSize)
            {
                throw new Aspose.PSD.CoreExceptions.ImageSaveException(String.Format(StringTable.DecodeString(2109629326), readSize, num));
            }

            param_1.Write(buffer, 0, num);
            lengthToCopy -= num;
            offset += num;
        }
    }
    /// <summary>
    /// This is a lazy iterator: bytes are read only as the caller enumerates. Each step reads up to
    /// max bytes, and max is at least 1. One Decoder is kept across chunks, so a multibyte
    /// character split between two reads is completed on the next step.
    /// </summary>
    public static IEnumerable<string> ReadChunks(StreamContainer param_0, int param_1, Encoding param_2)
    {
        int max = Math.Max(1, param_1);
        Decoder decoder = param_2.GetDecoder();
        // The buffer is sized for the largest number of chars that one chunk of max bytes can
        // decode to.
        char[] chars = new char[param_2.GetMaxCharCount(max)];
        while (param_0.Position < param_0.Length)
        {
            byte[] bytes = PsdStringIO.ReadBytes(param_0, max);
            yield return new string(chars, 0, decoder.GetChars(bytes, 0, bytes.Length, chars, 0));
        }
        // A flushing call with no input emits any characters still held from incomplete trailing
        // bytes.
        int charsLeft = decoder.GetChars(new byte[0], 0, 0, chars, 0, true);
        if (charsLeft > 0)
        {
            yield return new string(chars, 0, charsLeft);
        }
    }

    /// <summary>
    /// Reads chunks of at least 64 chars, or the marker length if that is larger. When param_2 is
    /// true the marker is kept in the result; otherwise the result is cut just before it. The new
    /// position is the start plus the byte count of the re-encoded result. For example, "abcEND"
    /// with marker "END" and param_2 false returns "abc", and an ASCII stream moves 3 bytes. If no
    /// marker is found, all text read is returned.
    /// </summary>
    public static string ReadUntil(StreamContainer param_0, string param_1, bool param_2, Encoding param_3)
    {
        int index;
        StringBuilder sb = new StringBuilder();
        int num2;
        int max = Math.Max(64, param_1.Length);
        long position = param_0.Position;
        foreach (string str in ReadChunks(param_0, max, param_3))
        {
            sb.Append(str);

            int num = Math.Max(str.Length, max);
            // Only the last 2 * num chars are searched, which bounds the cost per chunk. Since num
            // is at least the marker length, a marker split across two chunks is still seen. With
            // 150 chars and num 64, the window starts at 150 - 128 = 22.
            num2 = Math.Max(0, sb.Length - (num * 2));
            string text = sb.ToString(num2, Math.Min(sb.Length, num * 2));
            if ((index = text.IndexOf(param_1, StringComparison.InvariantCulture)) < 0)
                continue;
            
                if (!param_2)
                {
                    sb.Remove(num2 + index, sb.Length - (num2 + index));
                }
                else
                {
                    sb.Remove((num2 + index) + param_1.Length, sb.Length - ((num2 + index) + param_1.Length));
                }

                string result = sb.ToString();
                param_0.Position = position + param_3.GetByteCount(result);
                return result;
            
        }
        return sb.ToString();
    }

    /// <summary>
    /// Encodes the marker and scans raw bytes with a buffer of at least 64 bytes, or twice the
    /// marker's byte length. On a hit, the position is set to the marker start, or just past it
    /// when param_2 is true. It returns false at end of stream, with the position left where
    /// reading stopped.
    /// </summary>
    public static bool SeekToMarker(StreamContainer param_0, string param_1, bool param_2)
    {
        Encoding encoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109730448));
        int bufferSize = 0x40;
        byte[] bytes = encoding.GetBytes(param_1);
        if (bufferSize < (bytes.Length * 2))
        {
            bufferSize = bytes.Length * 2;
        }
        
        byte[] buffer = new byte[bufferSize];
        int offset = bufferSize;
        int num4 = 0;
        long position = param_0.Position;
        while (true)
        {
            int num = param_0.Read(buffer, num4, offset);
            if (num <= 0)
            {
                return false;
            }
            
            // The copy is trimmed after a short read so the search sees only valid bytes: the kept
            // tail plus the new data.
            byte[] dest = new byte[buffer.Length];
            Array.Copy(buffer, dest, buffer.Length);
            if (num < offset)
            {
                byte[] buffer4 = new byte[num4 + num];
                Array.Copy(dest, buffer4, num4 + num);
                dest = buffer4;
            }
            
            int sourceIndex = IndexOfBytes(dest, bytes);
            if (sourceIndex > -1)
            {
                param_0.Position = position + sourceIndex;
                if (param_2)
                {
                    param_0.Position += bytes.Length;
                }
                return true;
            }
            
            // A read shorter than requested is taken as end of stream, so the search stops.
            if (num < offset)
            {
                return false;
            }
            
            // The last marker-length bytes move to the front so a marker split across reads is
            // still found, and position tracks the offset of buffer[0]. With 64 bytes and a 4-byte
            // marker, read 64 at P, then 60 more into buffer[4..], and buffer[0] now sits at P +
            // 60.
            num4 = bytes.Length;
            offset = bufferSize - num4;
            Array.Copy(buffer, buffer.Length - num4, buffer, 0, num4);
            position += bufferSize - num4;
        }
    }

    public static string ReadUntilDefaultEncoding(StreamContainer param_0, string param_1, bool param_2)
    {
        return ReadUntil(param_0, param_1, param_2, EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109730448)));
    }

    /// <summary>
    /// Chunk size is the longest marker length, capped by the bytes remaining. After each chunk,
    /// the whole text is searched for each marker in array order. On a match, the position is set
    /// just past that marker whatever param_2 is, while param_2 decides whether the returned text
    /// keeps the marker. Each further marker found in the trimmed text can only shorten it and pull
    /// the position back. For example, markers {"B","A"} on "xAyB" with param_2 false give "x" and
    /// a position 2 bytes in.
    /// </summary>
    public static string ReadUntilAny(StreamContainer param_0, string[] param_1, bool param_2, Encoding param_3)
    {
        int num2;
        
        long position;
        string str2;
        bool flag;
        int max = GetMaxLength(param_1);
        StringBuilder builder = new StringBuilder();
        // At end of stream this is 0. ReadChunks raises it to 1 but reads nothing, so the result
        // is empty.
        int maxReadCount = (int)Math.Min(param_0.Length - param_0.Position, max);
        position = param_0.Position;
        foreach (string str in ReadChunks(param_0, maxReadCount, param_3))
        {
            builder.Append(str);
            str2 = builder.ToString();
            num2 = -1;
            flag = false;
            foreach (string resultVariable in param_1)
            {
                if ((num2 = str2.IndexOf(resultVariable, StringComparison.InvariantCulture)) >= 0)
                {
                    flag = true;
                    param_0.Position = position + param_3.GetByteCount(str2.Substring(0, num2 + resultVariable.Length));
                    if (!param_2)
                    {
                        builder.Remove(num2, builder.Length - num2);
                    }
                    else
                    {
                        builder.Remove(num2 + resultVariable.Length, builder.Length - (num2 + resultVariable.Length));
                    }

                    // A match at index 0 leaves nothing earlier for other markers to cut, so the
                    // search stops.
                    if (num2 == 0)
                    {
                        break;
                    }
                    
                    str2 = builder.ToString();
                }
            }

            if (flag)
            {
                break;
            }
        }
        return builder.ToString();
    }
    
    /// <summary>
    /// Returns true only if the text read, with the marker kept, ends with one of the markers. The
    /// finally block restores the position even when ReadUntilAny throws, for example on an empty
    /// marker array.
    /// </summary>
    public static bool CanReadPastMarkers(StreamContainer param_0, string[] param_1, Encoding param_2)
    {
        long position = param_0.Position;
        try
        {
            string text = ReadUntilAny(param_0, param_1, true, param_2);
            return param_1.Any(marker => text.EndsWith(marker, StringComparison.InvariantCulture));
        }
        finally
        {
            param_0.Position = position;
        }
    }

    /// <summary>
    /// Copies from the current positions until Read returns 0, 4 KiB at a time. Neither stream is
    /// rewound.
    /// </summary>
    public static void CopyAllBytes(StreamContainer param_0, StreamContainer param_1)
    {
        if (param_0 == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109730439));
        if (param_1 == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109730482));
        byte[] buffer = new byte[0x1000];
        int count;
        while ((count = param_0.Read(buffer, 0, buffer.Length)) > 0)
        {
            param_1.Write(buffer, 0, count);
        }
    }

    /// <summary>
    /// Seeks the source to param_2, then copies up to param_3 bytes in blocks of at most 4096. It
    /// stops early if the source ends. For example, 10000 bytes are read as 4096, 4096 and 1808. A
    /// length of 0 copies nothing, and a negative length makes the buffer allocation throw.
    /// </summary>
    public static void CopyRange(StreamContainer param_0, StreamContainer param_1, long param_2, int param_3)
    {
        if (param_0 == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109730489));
        if (param_1 == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109730468));
        int num = 0x1000;
        int num2 = param_3;
        int num3 = (num2 < num) ? num2 : num;
        param_0.Seek(param_2, Aspose.PSD.SeekOrigin.Begin);
        byte[] buffer = new byte[num3];
        int count;
        while ((num2 > 0) && ((count = param_0.Read(buffer, 0, num3)) > 0))
        {
            param_1.Write(buffer, 0, count);
            num2 -= count;
            num3 = (num2 < num) ? num2 : num;
        }
    }
    
    public static string ReadUntilAnyDefaultEncoding(StreamContainer param_0, string[] param_1, bool param_2)
    {
        return ReadUntilAny(param_0, param_1, param_2, EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109730448)));
    }
    
    /// <summary>
    /// Returns the length of the longest marker; {"ab","xyz"} gives 3. Throws for an empty array or
    /// any empty marker.
    /// </summary>
    private static int GetMaxLength(string[] param_0)
    {
        if (param_0.Length == 0)
            throw new Exception(StringTable.DecodeString(2109730515));
        
        int num = -1;
        foreach (string resultArr in param_0)
        {
            if (resultArr.Length == 0)
                throw new Exception();    
            if (resultArr.Length > num)
                num = resultArr.Length;
        }
        return num;
    }
    
    /// <summary>
    /// A straightforward search that returns the first offset where every byte of param_1 matches.
    /// It returns -1 if there is no match or param_1 is longer than param_0.
    /// </summary>
    private static int IndexOfBytes(byte[] param_0, byte[] param_1)
    {
        for (int i = 0; i <= param_0.Length - param_1.Length; i++)
        {
            if (param_0[i] == param_1[0])
            {
                // The flag becomes true only after the last byte compares equal, so a partial
                // match never counts.
                bool flag = false;
                for (int j = 0; j < param_1.Length; j++)
                {
                    if (param_0[i + j] != param_1[j])
                    {
                        flag = false;
                        break;
                    }
                    flag = true;
                }
                if (flag)
                    return i;
            }
        }
        return -1;
    }
}
