/*
 * Opens a CR2 file as a TIFF-structured stream and exposes its parsed metadata as a package
 * registered under the "Cr2" key. The constructor registers a factory that rewinds the content
 * stream, reads the two-byte byte order mark, picks a matching reader, checks the magic value 42,
 * reads the first offset and hands it to Cr2RawPackageReader. Save repeats the same header checks,
 * then runs Cr2PackageWriter from the content stream into the target. When the target is the
 * content stream itself, Save goes through a temporary file. Errors in both paths are logged and
 * rethrown as GalnoRasMetadataException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Logging;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    // A root metadata package of a CR2 file
    [ComVisible(false)]
    public class Cr2RootPackage : RootMetadataPackage
    {
        // individual constructors aren't supported
        internal Cr2RootPackage(Stream stream) : base(stream)
        {
            // This delegate builds the "Cr2" package from the content stream. Any failure inside
            // it is logged and rethrown as GalnoRasMetadataException, which carries only the
            // message text.
            AddPropertyFactory("Cr2", new GalnoRas.Metadata.Common.Func<MetadataPackage>(() =>
            {
                try
                {
                    // Rewind so the header is read from byte 0, wherever an earlier save left the position.
                    this.GetContentStream().Position = 0;
                    TextEncodings2 tiffFileReader = new TextEncodings2(this.GetContentStream());
                    // 18761 is 0x4949 and 19789 is 0x4D4D, the TIFF "II" and "MM" byte order
                    // marks. Both bytes of each are equal, so the value reads the same before the
                    // byte order is known. The read starts at byte 0.
                    ushort byteOrder = tiffFileReader.GetConverter().ReadBytesUInt16(this.GetContentStream(), 2);
                    switch (byteOrder)
                    {
                        case 18761:
                            tiffFileReader = new TextEncodings2(this.GetContentStream(), GalnoRas.Metadata.Common.ByteOrder.LittleEndian);
                            break;

                        case 19789:
                            tiffFileReader = new TextEncodings2(this.GetContentStream(), GalnoRas.Metadata.Common.ByteOrder.BigEndian);
                            break;

                        default:
                            // Any other mark fails the parse; the throw is caught below and
                            // rewrapped, so callers see GalnoRasMetadataException rather than
                            // Exception.
                            throw new Exception("Wrong byteOrder: " + byteOrder);
                    }
                    // The stream now sits at byte 2, so this reads the next two bytes with the
                    // byte order just chosen.
                    ushort reader2 = tiffFileReader.GetConverter().ReadBytesUInt16(this.GetContentStream(), 2);
                    if (reader2 != 42)
                        throw new System.Exception("TIFF magic word: " + reader2);
                    // Bytes 4 to 7 give where the first directory begins; the reader is given the
                    // same byte order and starts from that offset.
                    UInt32 offset = tiffFileReader.GetConverter().ReadBytesUInt32(this.GetContentStream(), 4);
                    Cr2RawPackageReader cr2Reader = new Cr2RawPackageReader(tiffFileReader.IsBigEndian(), GetContentStream(), offset, 0);
                    // If the reader yields a package that is not a Cr2Package, the cast throws and
                    // the failure takes the same log-and-wrap path.
                    return (Cr2Package)cr2Reader.GetRawPackage();
                }
                catch (Exception e)
                {
                    Logging.Logging.LogError("Could not load the CR2 file. Exception: ", e);
                    throw new GalnoRasMetadataException("Could not load the CR2 file. Exception: " + e.Message);
                }
            }), true);
        }

        public Cr2Package Cr2Package
        {
            // Reads the entry that the constructor's factory registered under the same "Cr2" key
            // and returns it as Cr2Package.
            get { return GetValue("Cr2").ToClass<Cr2Package>(); }
        }

        internal override GalnoRas.Metadata.Common.FileTypePackage GetFileTypePackage()
        {
            // The byte order reported here is always Unknown, whatever mark the file carries,
            // because GetByteOrder returns a constant.
            return new RawTypePackage(GetFileFormat(), GetFormatPath(), GetFileExtension(), GetByteOrder());
        }

        internal GalnoRas.Metadata.Common.FileFormat GetFileFormat()
        {
            return GalnoRas.Metadata.Common.FileFormat.Cr2;
        }

        internal string GetFormatPath()
        {
            return "raw/cr2";
        }

        internal GalnoRas.Metadata.Common.ByteOrder GetByteOrder()
        {
            return GalnoRas.Metadata.Common.ByteOrder.Unknown;
        }

        internal override void Save(Stream stream)
        {
            try
            {
                GetContentStream().Position = 0;
                TextEncodings2 tiffFileWriter = new TextEncodings2(GetContentStream());
                // Save re-reads and validates the header instead of relying on the earlier load,
                // so it fails the same way on a bad mark or magic value.
                ushort byteOrder = tiffFileWriter.GetConverter().ReadBytesUInt16(this.GetContentStream(), 2);
                switch (byteOrder)
                {
                    case 18761:
                        tiffFileWriter = new TextEncodings2(this.GetContentStream(), GalnoRas.Metadata.Common.ByteOrder.LittleEndian);
                        break;

                    case 19789:
                        tiffFileWriter = new TextEncodings2(this.GetContentStream(), GalnoRas.Metadata.Common.ByteOrder.BigEndian);
                        break;

                    default:
                        throw new Exception("Wrong byteOrder: " + byteOrder);
                }
                ushort reader2 = tiffFileWriter.GetConverter().ReadBytesUInt16(this.GetContentStream(), 2);
                if (reader2 != 42)
                    throw new System.Exception("TIFF magic word: " + reader2);
                // The offset is read only to move past it; after this call the stream is at byte
                // 8, the end of the header.
                tiffFileWriter.GetConverter().ReadBytesUInt32(this.GetContentStream(), 4);
                long position = this.GetContentStream().Position;

                bool flag = false;
                string workFileName = "";

                try
                {
                    // When the target is the content stream itself, the writer would read from and
                    // write to one stream, so the writer's target becomes a file copy instead.
                    if (this.GetContentStream().Equals(stream))
                    {
                        // Temporary work through some file with a new name
                        this.GetContentStream().Position = 0;
                        // The name is relative, so the file lands in the current working
                        // directory; CreateNew throws if a file of that name already exists.
                        workFileName = System.Guid.NewGuid().ToString() + ".CR2";
                        stream = new FileStream(workFileName, FileMode.CreateNew);
                        flag = true;
                        this.GetContentStream().CopyTo(stream);
                        // CopyTo left both streams at their ends, so they are set back to the
                        // position after the header read above.
                        this.GetContentStream().Position = position;
                        stream.Position = position;
                    }

                    Cr2PackageWriter cr2Writer = new Cr2PackageWriter(tiffFileWriter.IsBigEndian(), GetContentStream(), stream,
                        16, 0, this.Cr2Package);
                    // Writes the package's values into the target; in the copy case that target is
                    // the temporary file, not the content stream.
                    cr2Writer.UpdateValues();

                    // Copy the result back over the content stream from byte 0.
                    if (flag)
                    {
                        stream.Position = 0;
                        this.GetContentStream().Position = 0;
                        stream.CopyTo(this.GetContentStream());
                    }
                }
                finally
                {
                    // Close and delete the temporary file.
                    if (flag)
                    {
                        stream.Close();
                        // The file is deleted only after Close, so no open handle holds it, and
                        // this runs even when writing or copying back throws.
                        File.Delete(workFileName);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Logging.LogError("Could not save the CR2 file. Exception: ", e);
                // Failures from the header check, the temporary file and the writer all end here,
                // logged and rewrapped in the same way as load failures.
                throw new GalnoRasMetadataException("Could not save the CR2 file. Exception: " + e.Message);
            }
        }
    }
}
