/*
 * Reads a maker note as a TIFF directory that starts at the stream's current position, converts
 * its entries into tags, and separately parses the entry tagged GpsLatitudeRef into a camera
 * settings package. CreateMakerNotePackage finds that entry, loads its data and hands it to
 * ReadCameraSettings. ReadCameraSettings splits the data into 2-byte values keyed by their index
 * as a string. When no such entry exists, the package is built with null camera settings.
 */
using System;
using System.IO;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Exif.MakerNote;

internal sealed class CanonMakerNoteReader : MakerNoteReaderBase
{
    public override bool GetHasMakerNote()
    {
        return true;
    }

    protected override MakerNotePackage CreateMakerNotePackage()
    {
        // The position is read once and used both as the reader's base offset and as the directory
        // offset, so the stream must already sit at the start of the maker note.
        long offset = GetStream().Position;
        var reader = new TiffReader(GetStream(), offset, GetByteOrder());
        IfdDirectory directory = reader.GetDirectory((uint)offset);
        TiffTag2[] entries = ReadEntries(directory.GetEntries(), reader);
        var converter = new TiffTagConverter(IsBigEndian());
        TiffTag[] tags = converter.ToTiffTags(entries);
        CanonCameraSettingsPackage cameraSettings = null;
        // Only the first entry with this tag is parsed; the loop stops there.
        foreach (TiffTag2 entry in directory.GetEntries())
        {
            if (entry.GetTagId() == TiffTagID.GpsLatitudeRef)
            {
                // Loads the entry's data before ReadCameraSettings reads it through GetDataBytes.
                reader.LoadTagData(entry);
                cameraSettings = ReadCameraSettings(entry);
                break;
            }
        }
        return new CanonMakerNotePackage(tags, cameraSettings);
    }

    private CanonCameraSettingsPackage ReadCameraSettings(TiffTag2 entry)
    {
        // Also rejects entries with any other tag, so it can only be called with the entry found
        // above.
        Guard.ThrowIfNull(entry, "entry");
        if (entry.GetTagId() != TiffTagID.GpsLatitudeRef)
        {
            throw new InvalidOperationException("Invalid ifd entry: CanonCameraSettings");
        }

        var package = new CanonCameraSettingsPackage();
        using (var stream = new MemoryStream(entry.GetDataBytes()))
        {
            int index = 0;
            while (stream.Position < stream.Length)
            {
                // Indices 22 to 24 are read unsigned and all others signed, so a 2-byte pattern
                // with the top bit set gives a large positive number at those indices and a
                // negative one elsewhere.
                bool isUnsigned = index >= 22 && index <= 24;
                int value = isUnsigned
                    ? GetReader().ReadUnsigned(stream, 2)
                    : GetReader().ReadSigned(stream, 2);
                package.SetValue(index.ToString(), value);
                index++;
            }
        }
        return package;
    }
}
