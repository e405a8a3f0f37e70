/*
 * Copies a source stream to the output unchanged, except for its first bitmap-data segment, whose
 * content is replaced by a filtered and encrypted copy of the document's bytes. Process reads the
 * input fully and writes it out byte by byte until the segment start marker. It then filters the
 * document bytes: dictionary entries without a file are kept only when their id contains a name
 * from the bitmap's queue. The result is stored back on the document, encrypted byte by byte and
 * written behind a small header, and copying resumes at the segment end. Sources other than
 * ThreadSafeProxy produce no output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ImageDataWriter5 : EntityHandler3
{
    private const byte COMPRESS_RDICT_FLAG = 0x80;
    private const byte ENCODING_TYPE_FLAG = 2;
    /// <summary>
    /// Distance back from the segment end marker at which the two startNextSegment bytes are looked
    /// for.
    /// </summary>
    private const int END_SEGMENT_START_MARKER_OFFSET = 6;

    public override void Process()
    {
        if (source is ThreadSafeProxy)
        {
            ThreadSafeProxy bitmap = (ThreadSafeProxy)source;
            if (!bitmap.GetSurface().euac(StringToken.bmme))
            {
                bitmap.GetSurface().etzy(StringToken.bmme);
            }

            // Reads the first settings entry's stream to its end; disposing the BinaryReader also
            // closes that stream.
            var temp = source.GetSettings().cqbe()[0].dlrf().__n467b788f4357872af2855ae3();

            byte[] data;
            using (var reader = new BinaryReader(temp))
                data = reader.ReadBytes((int)temp.Length);
            MemoryStream deflatedStream = new MemoryStream();

            // Disposing this writer also closes the inherited output stream, so all output must be
            // written inside this block.
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                byte[] segBitmapDataStart = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709825));
                byte[] segXMLData = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709865));
                byte[] rdictStart = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330462));
                byte[] rdictEnd = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330412));
                byte[] rdictDefinition = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923331336));
                byte[] rdictDefinitionEnd = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923331336));
                byte[] rdictDefinitionWithoutFile = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923309299));
                byte[] xmlRootStart = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709916));
                byte[] xmlNameStart = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709909));
                byte[] xmlNameEnd = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709902));
                byte[] xmlVersionStart = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709896));
                byte[] xmlVersionEnd = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709938));
                byte[] xmlClassNameStart = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709932));
                byte[] segBitmapDataEnd = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709926));
                // Two-byte sequence checked just before the segment end marker, so that the
                // opening bytes of a following segment are copied rather than skipped.
                byte[] startNextSegment = { 0x80, 0x01 };

                //filling new rdict
                byte[] newValuesArray = new byte[65535];
                int j;
                byte[] deflatedValues = ((DocumentAdapter)bitmap.GetParameters()).GetDocument().cyee();

                // The output receives every input byte up to and including the first byte of the
                // segment start marker; the last input byte is never tested as a marker start.
                for (int i = 0; i < data.Length; i++)
                {
                    writer.Write(data[i]);
                    if ((i != data.Length - 1) && (ByteTextHelper.MatchesAt(data, i, segBitmapDataStart)))
                    {
                        // Copies the rest of the marker and moves i just past it, then copies up
                        // to two following bytes that begin rdictStart or rdictEnd.
                        writer.Write(data, i + 1, segBitmapDataStart.Length - 1);
                        i = i + segBitmapDataStart.Length;
                        for (int k = 0; k < 2; k++)
                        {
                            if (ByteTextHelper.MatchesAt(data, i, rdictStart) || ByteTextHelper.MatchesAt(data, i, rdictEnd))
                            {
                                writer.Write(data[i]);
                                ++i;
                            }
                        }

                        // Document bytes are rebuilt into deflatedStream. Disposing this writer
                        // closes that stream, but MemoryStream.ToArray still returns its contents
                        // afterward.
                        using (BinaryWriter deflatedWriter = new BinaryWriter(deflatedStream))
                        {
                            for (int r = 0; r < deflatedValues.Length; r++)
                            {
                                // Bytes outside an XML-data marker are copied as they are. At a
                                // marker, bytes are copied up to the dictionary start, up to two
                                // dictionary marker bytes follow, and the entries after them are
                                // filtered.
                                if (ByteTextHelper.MatchesAt(deflatedValues, r, segXMLData))
                                {
                                    for (; !ByteTextHelper.MatchesAt(deflatedValues, r, rdictStart) && !ByteTextHelper.MatchesAt(deflatedValues, r, rdictEnd); r++)
                                    {
                                        deflatedWriter.Write(deflatedValues[r]);
                                    }

                                    for (int k = 0; k < 2; k++)
                                    {
                                        if (ByteTextHelper.MatchesAt(deflatedValues, r, rdictStart) || ByteTextHelper.MatchesAt(deflatedValues, r, rdictEnd))
                                        {
                                            deflatedWriter.Write(deflatedValues[r]);
                                            r++;
                                        }
                                    }

                                    while (r < deflatedValues.Length)
                                    {
                                        StringBuilder stringBuilder = new StringBuilder();
                                        // A definition marker ends filtering: everything from here
                                        // to the end is copied unchanged, and r reaches the end,
                                        // which stops both loops.
                                        if (ByteTextHelper.MatchesAt(deflatedValues, r, rdictDefinition) || ByteTextHelper.MatchesAt(deflatedValues, r, rdictDefinitionEnd))
                                        {
                                            // Just copy the end
                                            deflatedWriter.Write(deflatedValues, r, deflatedValues.Length - r);
                                            r = r + (deflatedValues.Length - r);
                                            break;
                                        }

                                        // An entry without a file is kept only if its id, read up
                                        // to the name or root marker, contains a queued name.
                                        // Otherwise all of its bytes are skipped.
                                        if (ByteTextHelper.MatchesAt(deflatedValues, r, rdictDefinitionWithoutFile))
                                        {
                                            j = 0;
                                            // Save Id
                                            for (; !ByteTextHelper.MatchesAt(deflatedValues, r, xmlNameStart) && !ByteTextHelper.MatchesAt(deflatedValues, r, xmlRootStart); r++)
                                            {
                                                newValuesArray[j++] = deflatedValues[r];
                                                stringBuilder.Append((char)deflatedValues[r]);
                                            }
                                            bool areValuesInserted = CheckValuesInserted(stringBuilder.ToString(), bitmap.Queue());
                                            // Add Name
                                            for (;
                                                 !ByteTextHelper.MatchesAt(deflatedValues, r, xmlNameEnd) && !ByteTextHelper.MatchesAt(deflatedValues, r, xmlVersionStart) &&
                                                 !ByteTextHelper.MatchesAt(deflatedValues, r, xmlVersionEnd) && !ByteTextHelper.MatchesAt(deflatedValues, r, xmlClassNameStart);
                                                 r++)
                                            {
                                                if (areValuesInserted)
                                                {
                                                    newValuesArray[j++] = deflatedValues[r];
                                                }
                                            }
                                            // The three bytes at the stopping marker go with the
                                            // entry, and r steps past them whether or not the
                                            // entry is kept.
                                            if (areValuesInserted)
                                            {
                                                newValuesArray[j++] = deflatedValues[r];
                                                newValuesArray[j++] = deflatedValues[r + 1];
                                                newValuesArray[j++] = deflatedValues[r + 2];
                                            }
                                            r = r + 3;
                                            // Check end of rdict
                                            for (int k = 0; k < 2; k++)
                                            {
                                                if (ByteTextHelper.MatchesAt(deflatedValues, r, rdictStart) || ByteTextHelper.MatchesAt(deflatedValues, r, rdictEnd))
                                                {
                                                    if (areValuesInserted)
                                                    {
                                                        newValuesArray[j++] = deflatedValues[r];
                                                    }
                                                    r++;
                                                }
                                            }
                                            if (areValuesInserted)
                                            {
                                                deflatedWriter.Write(newValuesArray, 0, j);
                                            }
                                        }
                                        else
                                        {
                                            // Bytes that start neither kind of definition are
                                            // dropped.
                                            r++;
                                        }
                                    }
                                }
                                else
                                {
                                    deflatedWriter.Write(deflatedValues[r]);
                                }
                            }
                        }
                        // cyef receives the filtered bytes, and cyee, read back right after,
                        // supplies the bytes to encrypt and the encrypted length.
                        bitmap.GetDocument().cyef(deflatedStream.ToArray());
                        var encryptor = new StreamCipher(StreamCipher.actg.Default);
                        var encryptedData = new byte[bitmap.GetDocument().cyee().Length];
                        for (int index = 0; index < bitmap.GetDocument().cyee().Length; index++)
                            encryptedData[index] = encryptor.Encrypt(bitmap.GetDocument().cyee()[index]);
                        // Header before the encrypted bytes: flag 0x80, encoding type 2, then the
                        // length as four little-endian bytes. For example, a length of 300 (0x12C)
                        // is written as 2C 01 00 00.
                        writer.Write(COMPRESS_RDICT_FLAG);
                        writer.Write(ENCODING_TYPE_FLAG);
                        writer.Write((byte)encryptedData.Length);
                        writer.Write((byte)(encryptedData.Length >> 8));
                        writer.Write((byte)(encryptedData.Length >> 16));
                        writer.Write((byte)(encryptedData.Length >> 24));
                        writer.Write(encryptedData);
                        // Skips the original segment content up to the end marker, or to the last
                        // byte if no marker is found.
                        for (; i != data.Length - 1; ++i)
                        {
                            if (ByteTextHelper.MatchesAt(data, i, segBitmapDataEnd))
                                break;
                        }
                        // If the two bytes six positions back are 0x80 0x01, copying restarts
                        // there, so those bytes are kept in the output.
                        if (ByteTextHelper.MatchesAt(data, i - END_SEGMENT_START_MARKER_OFFSET, startNextSegment))
                            i -= END_SEGMENT_START_MARKER_OFFSET;
                        writer.Write(data, i, data.Length - i);
                        // Only the first segment start marker is processed; this break ends the
                        // copy loop once the remainder has been written.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true at the first collection value found anywhere inside id, and false if none is
    /// found or the collection is empty. IndexOf(string) compares culture-sensitively.
    /// </summary>
    private static bool CheckValuesInserted(string id, NameSet collection)
    {
        foreach (string value in collection)
        {
            if (id.IndexOf(value) == -1)
            {
                continue;
            }
            return true;
        }
        return false;
    }
}
