/*
 * Identifies TIFF streams and creates TiffLoader instances. CanLoad checks the 8-byte header, a
 * byte-order mark plus the value 42. Depending on the data-recovery mode, it then inspects the
 * first IFD's tags through HasImageTags. The stream is rewound to 0 first and is not restored
 * afterwards.
 */
using System;
using System.Linq;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Tiff; }
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        // Streams shorter than the 8-byte header are rejected before any read.
        if (stream.Length < 8)
        {
            return false;
        }

        stream.Position = 0;

        byte[] header = new byte[8];

        if (stream.Read(header, 0, header.Length) < header.Length)
        {
            return false;
        }

        // The mark is read in machine order and must be a defined TiffByteOrder value. The
        // signature is decoded big-endian only for the big-endian mark; otherwise it is read with
        // BitConverter, which follows the machine's byte order.
        TiffByteOrder byteOrder = (TiffByteOrder)BitConverter.ToUInt16(header, 0);
        short signature = byteOrder == TiffByteOrder.BigEndian ? BigEndianConverter.ReadBigEndianInt16(header, 2) : BitConverter.ToInt16(header, 2);
        bool isFormatTiff = Enum.IsDefined(typeof(TiffByteOrder), byteOrder) && signature == 42;
        if (!isFormatTiff)
        {
            return false;
        }

        return HasImageTags(stream, loadOptions, byteOrder);
    }

    private static bool HasImageTags(StreamContainer stream, LoadOptions loadOptions, TiffByteOrder byteOrder)
    {
        // Null options, or options without a value, count as MaximalRecovery.
        DataRecoveryMode dataRecoveryMode = loadOptions?.DataRecoveryMode ?? DataRecoveryMode.MaximalRecovery;

        // Modes ordered above ConsistentRecovery skip tag inspection and accept the stream on the
        // header check alone.
        if (dataRecoveryMode <= DataRecoveryMode.ConsistentRecovery)
        {
            TiffStreamReader tiffStreamReader = TiffStreamFactory.GetTiffReader(stream, byteOrder, false);
            // The low 8 bits of InitialOffset go through dnkf, and its result is the offset the
            // tag array is read from.
            long ifdOffset = tiffStreamReader.InitialOffset & 255;
            ifdOffset = tiffStreamReader.dnkf(ifdOffset);

            // Exceptions are switched off only for the tag read; the finally block turns them back
            // on even if the read throws.
            tiffStreamReader.ThrowExceptions = false;

            TiffDataType[] dataTypes;

            try
            {
                dataTypes = TiffExifReader.ReadIfdTagArray(tiffStreamReader, ifdOffset);
            }
            finally
            {
                tiffStreamReader.ThrowExceptions = true;
            }

            if (dataTypes == null || dataTypes.Length == 0)
            {
                return false;
            }

            // The count starts at 1, and each ImageWidth, ImageLength or SubIfd tag adds one. In
            // Disabled mode, each short Compression tag with an unsupported value subtracts one.
            // Width plus length gives 3 and is accepted. Adding an unsupported compression in
            // Disabled mode drops the count to 2 and rejects the stream.
            int imagesCount = 1;

            foreach (TiffDataType dataType in dataTypes)
            {
                TiffTags tag = dataType.TagId;
                if (tag == TiffTags.ImageWidth || tag == TiffTags.ImageLength || tag == TiffTags.SubIfd)
                {
                    imagesCount += 1;

                    continue;
                }

                if (tag != TiffTags.Compression)
                {
                    continue;
                }

                if (dataRecoveryMode != DataRecoveryMode.Disabled)
                {
                    continue;
                }

                var shortTag = dataType as TiffShortType;
                if (shortTag != null)
                {
                    ushort[] values = shortTag.Values;
                    // An empty value array is treated as compression value 1.
                    int index = values.Length == 0 ? 1 : values[0];
                    var tagValue = (TiffCompressions)(ushort)index;
                    if (!TiffExifReader.GetSupportedCompressions().Contains(tagValue))
                    {
                        imagesCount--;
                    }
                }
            }

            return imagesCount >= 3;
        }

        return true;
    }

    public IImageLoader CreateInstance()
    {
        return new TiffLoader();
    }
}
