internal sealed partial class ExifCodec : TiffReader
{
    public static byte[] ToBytes(GalnoRas.Metadata.Standards.Exif.ExifPackage package, GalnoRas.Metadata.Common.ByteOrder byteOrder)
    {
        // Uses a stream start offset of zero.
        byte[] result = ToBytes(package, byteOrder, 0L);
        return result;
    }

    /// <summary>
    /// Writes into a memory stream through a new codec that receives streamStartOffset, and returns
    /// the bytes. The stream is disposed even when writing throws.
    /// </summary>
    public static byte[] ToBytes(GalnoRas.Metadata.Standards.Exif.ExifPackage package, GalnoRas.Metadata.Common.ByteOrder byteOrder, long streamStartOffset)
    {
        byte[] result = default(byte[]);
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        try
        {
            new ExifCodec(memoryStream, streamStartOffset, byteOrder).WritePackage(package, byteOrder);
            byte[] array = memoryStream.ToArray();
            result = array;
        }
        finally
        {
            memoryStream.Dispose();
        }
        return result;
    }

    public GalnoRas.Metadata.Standards.Exif.ExifPackage ReadPackage()
    {
        GalnoRas.Metadata.Standards.Exif.ExifIfdPackage exifIfdPackage = null;
        GalnoRas.Metadata.Standards.Exif.ExifGpsPackage exifGpsPackage = null;
        // In the TIFF/Exif standard, tag 34665 points to the Exif sub-directory. bzbt looks up the
        // directory that owns the found record.
        ParsedRecord exifRecord = FindTagValue((GalnoRas.Metadata.Formats.Image.TiffTagID)34665, true);
        if (exifRecord != null)
        {
            exifIfdPackage = new GalnoRas.Metadata.Standards.Exif.ExifIfdPackage(GetDirectories().bzbt(exifRecord.Owner().xze()));
        }
        // Tag 34853 is the standard pointer to the GPS sub-directory, found the same way as the
        // Exif one.
        ParsedRecord gpsRecord = FindTagValue((GalnoRas.Metadata.Formats.Image.TiffTagID)34853, true);
        if (gpsRecord != null)
        {
            exifGpsPackage = new GalnoRas.Metadata.Standards.Exif.ExifGpsPackage(GetDirectories().bzbt(gpsRecord.Owner().xze()));
        }
        // The first root directory holds the main tags. ComputeMaxEnd runs on it before the
        // package is built from its entries.
        TreeNode4 rootDirectory = GetRootDirectories()[0];
        ComputeMaxEnd((IRecordVisitor)rootDirectory);
        // A missing Exif or GPS pointer gives an empty sub-package instead of null, so the package
        // always has both.
        GalnoRas.Metadata.Standards.Exif.ExifPackage exifPackage = new GalnoRas.Metadata.Standards.Exif.ExifPackage(exifGpsPackage ?? new GalnoRas.Metadata.Standards.Exif.ExifGpsPackage(), exifIfdPackage ?? new GalnoRas.Metadata.Standards.Exif.ExifIfdPackage());
        exifPackage.AddTags(GetDirectories().bzbt(rootDirectory.Owner().xze()));
        return exifPackage;
    }

    private void WritePackage(GalnoRas.Metadata.Standards.Exif.ExifPackage package, GalnoRas.Metadata.Common.ByteOrder byteOrder)
    {
        // The directory writer works from the layout that iof.bcmb builds for the package, and
        // writes through the active stream and converter.
        TiffDirectoryWriter writer = new TiffDirectoryWriter(iof.bcmb(package, byteOrder, ActiveStream(), GetConverter(), GetDirectories()), ActiveStream(), GetConverter());
        writer.WriteAllEntries();
        // Entries whose data is written outside the directory are handled after all entries: each
        // tag with external data is written at the offset stored as its integer value, found by an
        // absolute seek.
        foreach (ParsedRecord item in writer.GetDeferredEntries())
        {
            foreach (TiffTag2 item2 in item.Owner().xze())
            {
                if (item2.HasExternalData())
                {
                    ActiveStream().Seek((long)TiffTagUtils.GetIntegerValue(item2, GetConverter()), System.IO.SeekOrigin.Begin);
                    ActiveStream().Write(item2.GetData(), 0, (int)item2.GetDataLength());
                }
            }
        }
    }
}
