/*
 * Reads and writes the EMF header record. ReadRecord passes the stream, already past the record's
 * 8-byte type and size, to ReadMetafileHeader. That method reads the 88-byte base header and
 * decides from the description offset whether the first and second header extensions follow. It
 * wraps the result in the matching EmfMetafileHeader subclass, decodes the UTF-16 description and
 * leaves the stream at the record's end. ReadEnhancedHeader walks the same layout but only checks
 * the signature and version and keeps the description location. WriteRecord writes the fields back
 * in the order they are read, without type and size.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using System;
using System.IO;
using System.Text;

internal sealed class EmfHeaderCodec : EmfRecordHandlerBase
{
    /// <summary>
    /// Parses the data from the stream at the current position
    /// </summary>
    /// <param name="record">Parsed data storage</param>
    /// <param name="binaryReader">Stream to read from</param>
    /// <param name="context">Read context</param>
    /// <returns>True if the parsing was successful</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader binaryReader, ReadContext context)
    {
        // On failure the caller's record is left unchanged and false is returned. On success it is
        // replaced by the parsed header, which may be one of the extension subclasses.
        EmfMetafileHeader parsedrecord = ReadMetafileHeader(record, binaryReader);
        if (parsedrecord != null)
        {
            record = parsedrecord;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Parses the data from the stream at the current position
    /// </summary>
    /// <param name="record">Parsed data storage</param>
    /// <param name="binaryReader">Stream to read from</param>
    /// <returns>The parsed header, or null if the parsing failed</returns>
    public static EmfMetafileHeader ReadMetafileHeader(EmfRecord record, BinaryReader binaryReader)
    {
        try
        {
            // 88 bytes is the base header counted from the record start: 8 type and size, 32
            // bounds and frame, 16 signature, version, bytes and records, 4 handles and reserved,
            // 12 description count, offset and palette count, 16 device and millimeter sizes.
            // Smaller records give null.
            if (record.Size >= 88)
            {
                // Until the description offset proves usable, the header fields are taken to run
                // to the end of the record.
                int endMarkerOffset = record.Size;
                long start = binaryReader.BaseStream.Position - 8;  //start of the record, before the 8 bytes of type and size
                EmfMetafileHeader result = new EmfMetafileHeader(record);

                Rectangle bounds = new Rectangle { Left = binaryReader.ReadInt32(), Top = binaryReader.ReadInt32(), Right = binaryReader.ReadInt32(), Bottom = binaryReader.ReadInt32() };
                Rectangle frame = new Rectangle { Left = binaryReader.ReadInt32(), Top = binaryReader.ReadInt32(), Right = binaryReader.ReadInt32(), Bottom = binaryReader.ReadInt32() };
                EmfHeaderObject header = new EmfHeaderObject();
                header.Bounds = bounds;
                header.Frame = frame;
                header.RecordSignature = (EmfFormatSignature)binaryReader.ReadInt32();
                header.Version = binaryReader.ReadInt32();
                header.Bytes = binaryReader.ReadInt32();
                header.Records = binaryReader.ReadInt32();
                header.Handles = binaryReader.ReadInt16();
                header.Reserved = binaryReader.ReadInt16();
                header.NDesription = binaryReader.ReadInt32();
                header.OffDescription = binaryReader.ReadInt32();
                header.NPalEntries = binaryReader.ReadInt32();
                header.Device = new Size(binaryReader.ReadInt32(), binaryReader.ReadInt32());
                header.Millimeters = new Size(binaryReader.ReadInt32(), binaryReader.ReadInt32());
                // A description that starts at or after byte 88 and ends inside the record marks
                // where the header fields stop. Example: size 108, offset 100, 4 characters: 100 +
                // 4*2 = 108 fits, so the end becomes 100 and ext1 is read but ext2 is not.
                if (header.OffDescription >= 88)
                {
                    if ((header.OffDescription + header.NDesription * 2) <= record.Size)
                    {
                        endMarkerOffset = header.OffDescription;
                    }
                }

                //size of full header with ext1 + ext2 = 108
                //size of header with ext1 only = 100
                if (endMarkerOffset >= 100)
                {
                    // Each extension wraps the previous result, so a header with ext2 is also an
                    // EmfMetafileHeaderExtension1. The 12 ext1 bytes take the header to 100, and
                    // the 8 ext2 bytes take it to 108.
                    result = new EmfMetafileHeaderExtension1(result);
                    ((EmfMetafileHeaderExtension1)result).EmfHeaderExtension1.CbPixelFormat = binaryReader.ReadInt32();
                    ((EmfMetafileHeaderExtension1)result).EmfHeaderExtension1.OffPixelFormat = binaryReader.ReadInt32();
                    ((EmfMetafileHeaderExtension1)result).EmfHeaderExtension1.BOpenGl = binaryReader.ReadInt32();

                    // Header ext2
                    if (endMarkerOffset >= 108)
                    {
                        result = new EmfMetafileHeaderExtension2((EmfMetafileHeaderExtension1)result);
                        ((EmfMetafileHeaderExtension2)result).EmfHeaderExtension2.MicrometersX = binaryReader.ReadInt32();
                        ((EmfMetafileHeaderExtension2)result).EmfHeaderExtension2.MicrometersY = binaryReader.ReadInt32();
                    }

                    //description
                    if (header.NDesription > 0)
                    {
                        // The description is read only when ext1 was present. It is located from
                        // the record start, not from the current position, and holds NDesription
                        // two-byte UTF-16 characters.
                        binaryReader.BaseStream.Seek(start + header.OffDescription, SeekOrigin.Begin);
                        byte[] descriptionBytes = binaryReader.ReadBytes(header.NDesription * 2);
                        result.EmfDescription = Encoding.Unicode.GetString(descriptionBytes);
                    }
                }

                //skip the remaining header data
                int remainingBytes = (int)(start + record.Size - binaryReader.BaseStream.Position);
                // Skips padding or unread data so the next record starts at start + Size. A
                // position past the record end throws, and the catch below turns that into null.
                if (remainingBytes > 0)
                {
                    binaryReader.BaseStream.Seek(remainingBytes, SeekOrigin.Current);
                }
                else
                {
                    if (remainingBytes < 0)
                    {
                        throw new EmfException("EMF Header is damaged, reading outside the record");
                    }
                }

                result.EmfHeader = header;
                return result;
            }
            else
            {
                return null;
            }
        }
        catch (Exception)
        {
            // Every failure comes back as null rather than an exception, whether a short stream or
            // the damaged-header EmfException.
            return null;
        }
    }

    /// <summary>
    /// Parses the data from the stream at the current position (only signature, version and description location)
    /// </summary>
    /// <param name="record">Parsed data storage</param>
    /// <param name="binaryReader">Stream to read from</param>
    /// <returns>The parsed header, or null if the parsing failed</returns>
    public static EmfMetafileHeader ReadEnhancedHeader(EmfRecord record, BinaryReader binaryReader)
    {
        try
        {
            if (record.Size >= 88)
            {
                int endMarkerOffset = record.Size;
                long start = binaryReader.BaseStream.Position - 8;  //start of the record, before the 8 bytes of type and size
                EmfMetafileHeader result = new EmfMetafileHeader(record);

                EmfHeaderObject header = new EmfHeaderObject();
                // Skips the 32 bytes of bounds and frame.
                binaryReader.BaseStream.Seek(32, SeekOrigin.Current);
                header.RecordSignature = (EmfFormatSignature)binaryReader.ReadInt32();

                // The file must be EMF
                if (header.RecordSignature != EmfFormatSignature.ENHMETA_SIGNATURE)
                {
                    return null;
                }

                // Any version other than 0x00010000 rejects the header.
                if (binaryReader.ReadInt32() != 0x00010000)
                {
                    return null;
                }

                // Skips Bytes, Records, Handles and Reserved (4 + 4 + 2 + 2 bytes).
                binaryReader.BaseStream.Seek(12, SeekOrigin.Current);
                header.NDesription = binaryReader.ReadInt32();
                header.OffDescription = binaryReader.ReadInt32();
                // Skips NPalEntries, Device and Millimeters (4 + 8 + 8 bytes), which leaves the
                // stream at byte 88 of the record.
                binaryReader.BaseStream.Seek(20, SeekOrigin.Current);

                // Same rule as ReadMetafileHeader for deciding where the header fields end.
                if (header.OffDescription >= 88)
                {
                    if ((header.OffDescription + header.NDesription * 2) <= record.Size)
                    {
                        endMarkerOffset = header.OffDescription;
                    }
                }

                //size of full header with ext1 + ext2 = 108
                //size of header with ext1 only = 100
                if (endMarkerOffset >= 100)
                {
                    // Ext1 is 12 bytes and ext2 is 8, skipped rather than read.
                    binaryReader.BaseStream.Seek(12, SeekOrigin.Current); // Header ext1
                    // Header ext2
                    if (endMarkerOffset >= 108)
                    {
                        binaryReader.BaseStream.Seek(8, SeekOrigin.Current);
                    }

                    //description
                    if (header.NDesription > 0)
                    {
                        // Seeks to the description and then past it, so only its location is used
                        // and its text is not decoded.
                        binaryReader.BaseStream.Seek(start + header.OffDescription, SeekOrigin.Begin);
                        binaryReader.BaseStream.Seek(header.NDesription * 2, SeekOrigin.Current);
                    }
                }

                // A positive remainder is not skipped here. The stream stays after the last field
                // or the description, and only a position past the record end gives null.
                int remainingBytes = (int)(start + record.Size - binaryReader.BaseStream.Position);
                if (remainingBytes < 0)
                {
                    return null;
                }

                // Only the signature, description count and description offset are set. Version
                // and the other header fields are not filled in by this method.
                result.EmfHeader = header;
                return result;
            }
            else
            {
                return null;
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Converts the software structures into bytes to be written to a file
    /// </summary>
    /// <param name="record">Current record</param>
    /// <param name="binaryWriter">Stream to write</param>
    /// <param name="config">Write configuration</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter binaryWriter, ConfigHolder config)
    {
        // The record must be an EmfMetafileHeader. Fields are written in exactly the order
        // ReadMetafileHeader reads them.
        EmfMetafileHeader header = record as EmfMetafileHeader;
        EmfHeaderObject headerObject = header.EmfHeader;
        Rectangle rect = headerObject.Bounds;
        binaryWriter.Write(rect.Left);
        binaryWriter.Write(rect.Top);
        binaryWriter.Write(rect.Right);
        binaryWriter.Write(rect.Bottom);
        rect = headerObject.Frame;
        binaryWriter.Write(rect.Left);
        binaryWriter.Write(rect.Top);
        binaryWriter.Write(rect.Right);
        binaryWriter.Write(rect.Bottom);
        binaryWriter.Write((int)headerObject.RecordSignature);
        binaryWriter.Write(headerObject.Version);
        binaryWriter.Write(headerObject.Bytes);
        binaryWriter.Write(headerObject.Records);
        binaryWriter.Write(headerObject.Handles);
        binaryWriter.Write(headerObject.Reserved);
        binaryWriter.Write(headerObject.NDesription);
        binaryWriter.Write(headerObject.OffDescription);
        binaryWriter.Write(headerObject.NPalEntries);
        binaryWriter.Write(headerObject.Device.Width);
        binaryWriter.Write(headerObject.Device.Height);
        binaryWriter.Write(headerObject.Millimeters.Width);
        binaryWriter.Write(headerObject.Millimeters.Height);

        // Extension fields are written only when the object is of an extension subclass, mirroring
        // how the reader chooses the subclass.
        EmfMetafileHeaderExtension1 headerExt1 = header as EmfMetafileHeaderExtension1;
        if (headerExt1 != null)
        {
            binaryWriter.Write(headerExt1.EmfHeaderExtension1.CbPixelFormat);
            binaryWriter.Write(headerExt1.EmfHeaderExtension1.OffPixelFormat);
            binaryWriter.Write(headerExt1.EmfHeaderExtension1.BOpenGl);
            EmfMetafileHeaderExtension2 headerExt2 = headerExt1 as EmfMetafileHeaderExtension2;
            if (headerExt2 != null)
            {
                binaryWriter.Write(headerExt2.EmfHeaderExtension2.MicrometersX);
                binaryWriter.Write(headerExt2.EmfHeaderExtension2.MicrometersY);
            }

            // The description is written right after the extension fields, not seeked to
            // OffDescription, and only for extension headers. Its byte count is two per UTF-16
            // char of EmfDescription, not taken from NDesription.
            if (headerObject.NDesription > 0)
            {
                byte[] description = Encoding.Unicode.GetBytes(header.EmfDescription);
                binaryWriter.Write(description);
            }
        }
    }
}
