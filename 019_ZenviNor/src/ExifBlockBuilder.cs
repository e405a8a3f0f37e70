/*
 * Builds an Exif block as a TIFF-structured byte array from tag values kept in the ExifData base,
 * plus an optional thumbnail image. The typed getters and setters each read or write one tag
 * through base helpers under a fixed tag number. BuildExifBytes copies the common and Exif tag
 * lists and adds defaults for missing tags through FillWhoMatters. It then writes a header and the
 * main directory. When a thumbnail is set, it also writes a second directory whose
 * interchange-format offset and length entries are filled in only after the thumbnail has been
 * saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.Exif;
using ZenviNor.Exif.Enums;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

internal sealed class ExifBlockBuilder : ExifData
{
    private const ushort ImageWidthTag = 256;
    private const ushort ImageLengthTag = 257;
    private const ushort BitsPerSampleTag = 258;
    private const ushort CompressionTag = 259;
    private const ushort PhotometricInterpretationTag = 262;
    private const ushort ImageDescriptionTag = 270;
    private const ushort ModelTag = 272;
    private const ushort OrientationTag = 274;
    private const ushort SamplesPerPixelTag = 277;
    private const ushort XResolutionTag = 282;
    private const ushort YResolutionTag = 283;
    private const ushort PlanarConfigurationTag = 284;
    private const ushort ResolutionUnitTag = 296;
    private const ushort TransferFunctionTag = 301;
    private const ushort SoftwareTag = 305;
    private const ushort DateTimeTag = 306;
    private const ushort ArtistTag = 315;
    private const ushort PrimaryChromaticitiesTag = 319;
    private const ushort JpegInterchangeFormatTag = 513;
    private const ushort JpegInterchangeFormatLengthTag = 514;
    private const ushort YCbCrCoefficientsTag = 529;
    private const ushort YCbCrSubSamplingTag = 530;
    private const ushort YCbCrPositioningTag = 531;
    private const ushort ReferenceBlackWhiteTag = 532;
    private const ushort CopyrightTag = 33432;
    private const ushort ExifVersionTag = 36864;
    private const ushort ComponentsConfigurationTag = 37121;
    private const ushort ColorSpaceTag = 40961;

    /// <summary>
    /// Thumbnail owned by this builder. SetThumbnail disposes the old one, and a null value makes
    /// BuildExifBytes skip the second directory entirely.
    /// </summary>
    private RasterCanvas thumbnail;

    #region Base tags
    public string GetArtist()
    {
        return GetTiffStringValue(ArtistTag);
    }

    public void SetArtist(string value)
    {
        SetTiffStringValue(ArtistTag, value);
    }

    public ushort[] GetBitsPerSample()
    {
        return GetTiffShortArray(BitsPerSampleTag);
    }

    public void SetBitsPerSample(ushort[] value)
    {
        SetTiffShortArray(BitsPerSampleTag, value);
    }

    public ushort GetCompression()
    {
        return GetTiffShortValue(CompressionTag, 0);
    }

    public void SetCompression(ushort value)
    {
        SetTiffShortValue(CompressionTag, value);
    }

    public string GetCopyright()
    {
        return GetTiffStringValue(CopyrightTag);
    }

    public void SetCopyright(string value)
    {
        SetTiffStringValue(CopyrightTag, value);
    }

    public string GetDateTime()
    {
        return GetTiffStringValue(DateTimeTag);
    }

    public void SetDateTime(string value)
    {
        SetTiffStringValue(DateTimeTag, value);
    }

    public string GetImageDescription()
    {
        return GetTiffStringValue(ImageDescriptionTag);
    }

    public void SetImageDescription(string value)
    {
        SetTiffStringValue(ImageDescriptionTag, value);
    }

    public uint GetImageHeight()
    {
        // Unlike the other numeric tags, height and width use the GetShortOrLong helpers and a
        // uint, not the ushort helpers.
        return GetShortOrLong(ImageLengthTag);
    }

    public void SetImageHeight(uint value)
    {
        SetShortOrLong(ImageLengthTag, value);
    }

    public uint GetImageWidth()
    {
        return GetShortOrLong(ImageWidthTag);
    }

    public void SetImageWidth(uint value)
    {
        SetShortOrLong(ImageWidthTag, value);
    }

    public string GetModel()
    {
        return GetTiffStringValue(ModelTag);
    }

    public void SetModel(string value)
    {
        SetTiffStringValue(ModelTag, value);
    }

    public ExifOrientation GetOrientation()
    {
        // The stored short is cast straight to ExifOrientation, so a number with no named enum
        // member still comes back as that number rather than failing.
        return (ExifOrientation)GetTiffShortValue(OrientationTag, 1);
    }

    public void SetOrientation(ExifOrientation value)
    {
        SetTiffShortValue(OrientationTag, (ushort)value);
    }

    public ushort GetPhotometricInterpretation()
    {
        return GetTiffShortValue(PhotometricInterpretationTag, 0);
    }

    public void SetPhotometricInterpretation(ushort value)
    {
        SetTiffShortValue(PhotometricInterpretationTag, value);
    }

    public ushort GetPlanarConfiguration()
    {
        return GetTiffShortValue(PlanarConfigurationTag, 0);
    }

    public void SetPlanarConfiguration(ushort value)
    {
        SetTiffShortValue(PlanarConfigurationTag, value);
    }

    public TiffRational[] GetPrimaryChromaticities()
    {
        return GetTiffRationalArray(PrimaryChromaticitiesTag);
    }

    public void SetPrimaryChromaticities(TiffRational[] value)
    {
        SetTiffRationalArray(PrimaryChromaticitiesTag, value);
    }

    public TiffRational[] GetReferenceBlackWhite()
    {
        return GetTiffRationalArray(ReferenceBlackWhiteTag);
    }

    public void SetReferenceBlackWhite(TiffRational[] value)
    {
        SetTiffRationalArray(ReferenceBlackWhiteTag, value);
    }

    public ExifUnit GetResolutionUnit()
    {
        // Passes 2 as the second argument to GetTiffShortValue, the same value FillWhoMatters
        // writes when the tag is missing.
        return (ExifUnit)GetTiffShortValue(ResolutionUnitTag, 2);
    }

    public void SetResolutionUnit(ExifUnit value)
    {
        SetTiffShortValue(ResolutionUnitTag, (ushort)value);
    }

    public ushort GetSamplesPerPixel()
    {
        return GetTiffShortValue(SamplesPerPixelTag, 0);
    }

    public void SetSamplesPerPixel(ushort value)
    {
        SetTiffShortValue(SamplesPerPixelTag, value);
    }

    public string GetSoftware()
    {
        return GetTiffStringValue(SoftwareTag);
    }

    public void SetSoftware(string value)
    {
        SetTiffStringValue(SoftwareTag, value);
    }

    public RasterCanvas GetThumbnail()
    {
        // Returns the held instance itself, not a copy, so disposing it outside would leave the
        // builder holding a disposed canvas.
        return this.thumbnail;
    }

    public void SetThumbnail(RasterCanvas value)
    {
        // Disposes the thumbnail held until now before storing the new one. A canvas handed in
        // earlier must therefore not be used by the caller after it has been replaced.
        IDisposable previous = thumbnail;
        if (previous != null)
        {
            previous.Dispose();
        }

        thumbnail = value;
    }

    public ushort[] GetTransferFunction()
    {
        return GetTiffShortArray(TransferFunctionTag);
    }

    public void SetTransferFunction(ushort[] value)
    {
        SetTiffShortArray(TransferFunctionTag, value);
    }

    public TiffRational GetXResolution()
    {
        return GetTiffRationalValue(XResolutionTag);
    }

    public void SetXResolution(TiffRational value)
    {
        SetTiffRational(XResolutionTag, value);
    }

    public TiffRational[] GetYCbCrCoefficients()
    {
        return GetTiffRationalArray(YCbCrCoefficientsTag);
    }

    public void SetYCbCrCoefficients(TiffRational[] value)
    {
        SetTiffRationalArray(YCbCrCoefficientsTag, value);
    }

    public ExifYCbCrPositioning GetYCbCrPositioning()
    {
        return (ExifYCbCrPositioning)GetTiffShortValue(YCbCrPositioningTag, 1);
    }

    public void SetYCbCrPositioning(ExifYCbCrPositioning value)
    {
        SetTiffShortValue(YCbCrPositioningTag, (ushort)value);
    }

    public ushort[] GetYCbCrSubSampling()
    {
        return GetTiffShortArray(YCbCrSubSamplingTag);
    }

    public void SetYCbCrSubSampling(ushort[] value)
    {
        SetTiffShortArray(YCbCrSubSamplingTag, value);
    }

    public TiffRational GetYResolution()
    {
        return GetTiffRationalValue(YResolutionTag);
    }

    public void SetYResolution(TiffRational value)
    {
        SetTiffRational(YResolutionTag, value);
    }
    #endregion

    #region Raw data
    /// <summary>
    /// Serializes everything into a fresh memory stream and returns its bytes. Each call rebuilds
    /// the output from the current tags.
    /// </summary>
    public byte[] BuildExifBytes()
    {
        // write into a memory stream
        using (var stream = new StreamContainer(new MemoryStream(), true))
        {
            // writes out the tag infos
            var tiffStreamWriter = new TiffStreamWriter(stream);

            // Copies the base tag lists, so the defaults added below stay local to this call and
            // never pile up across repeated builds.
            var tagsWithValues = new List<TiffDataType>(CommonTags);
            var tagsWithoutValues = new List<TiffDataType>(ExifTags);

            var gpsTags = GPSTags;
            // Must run before the TiffDirectory is built, because the directory receives arrays
            // made from these lists when it is constructed.
            FillWhoMatters(tagsWithValues, tagsWithoutValues);
            // prepare the data
            var ifdExtra = new TiffDirectory(tagsWithValues.ToArray(), tagsWithoutValues.ToArray(), gpsTags, null, false);

            // The header comes first, and the main directory follows directly after it.
            TiffDirectory.WriteTiffHeader(tiffStreamWriter);

            // Offset handed to WriteDirectory for the data that follows the directory. It is the
            // writer position after the header plus the directory size; for example, position 8
            // and size 150 give 158.
            var extraDataOffsetRef = tiffStreamWriter.Position + ifdExtra.GetDirectorySize();

            // The last argument is true only when no thumbnail directory will follow.
            ifdExtra.WriteDirectory(tiffStreamWriter, extraDataOffsetRef, this.thumbnail == null);

            if (this.thumbnail != null)
            {
                TiffLongType idfPointerOffsetValue1;
                TiffLongType idfPointerOffsetValue2;

                // Second directory with exactly six fixed entries: compression 6, X and Y
                // resolution 72/1, unit 2, and two LONG entries whose single values stay 0 until
                // the thumbnail has been written.
                var ifdSub2 = new TiffDataType[6];
                ifdSub2[0] = new TiffShortType(CompressionTag) { Values = new ushort[] { 6 } };
                ifdSub2[1] = new TiffRationalType(XResolutionTag) { Values = new[] { new TiffRational(72, 1) } };
                ifdSub2[2] = new TiffRationalType(YResolutionTag) { Values = new[] { new TiffRational(72, 1) } };
                ifdSub2[3] = new TiffShortType(ResolutionUnitTag) { Values = new ushort[] { 2 } };
                // Keeps references to the two LONG entries so their values can be replaced once
                // the thumbnail's position and size are known.
                ifdSub2[4] = idfPointerOffsetValue1 = new TiffLongType(JpegInterchangeFormatTag) { Values = new uint[1] };
                ifdSub2[5] = idfPointerOffsetValue2 = new TiffLongType(JpegInterchangeFormatLengthTag) { Values = new uint[1] };

                var ifdSub = new TiffDirectory(ifdSub2, null, null, null, false);

                // Size of the second directory, used to place the thumbnail bytes right after it.
                var exifIFDOffset = ifdSub.GetDirectorySize();

                // Records where the second directory will start, right after the main directory.
                // The writer must come back to this spot later.
                var directoryPosition = tiffStreamWriter.Position;

                // the thumbnail is written after the directory
                var dataOffset = directoryPosition + exifIFDOffset;
                // Rounds the thumbnail start up to a multiple of 4. For example, 198 % 4 = 2 gives
                // padding 2 and a start of 200. When the start is already aligned the remainder is
                // 0, padding becomes 4, and nothing is added.
                var padding = 4 - (dataOffset % 4);
                if (padding != 4)
                {
                    dataOffset += padding;
                }

                // Saves the thumbnail straight into the underlying stream at the aligned start,
                // before the directory that points to it is written.
                stream.Position = dataOffset;
                thumbnail.Save(stream.Stream);

                // The thumbnail length is how far the stream advanced during Save.
                var subIfdLength = stream.Position - dataOffset;

                // Replaces the zero placeholders with the now known start and length of the
                // thumbnail bytes.
                idfPointerOffsetValue1.Values = new uint[] { (uint)dataOffset };
                idfPointerOffsetValue2.Values = new uint[] { (uint)subIfdLength };

                // Moves the extra-data offset past the thumbnail, so nothing the directory writes
                // afterwards overlaps it.
                dataOffset += subIfdLength;

                // Moves the writer back to the gap left before the thumbnail, where the second
                // directory belongs.
                tiffStreamWriter.Position = directoryPosition;

                // Written last because its entries only now carry the real offset and length. It
                // passes true, as the main directory does when nothing follows it.
                ifdSub.WriteDirectory(tiffStreamWriter, dataOffset, true);
            }

            // Returns the whole stream content, from header through thumbnail, while still inside
            // the using block, before the stream is disposed.
            return stream.ToBytes();
        }
    }


    /// <summary>
    /// Adds a default entry only for each tag the stored data lacks, so a stored value always wins
    /// over these defaults. Resolution, unit and positioning defaults go to the common list;
    /// version, components configuration and color space go to the Exif list.
    /// </summary>
    private void FillWhoMatters(List<TiffDataType> tagsWithValues, List<TiffDataType> tagsWithoutValues)
    {
        if (!this.Exists(XResolutionTag))
        {
            // Default X and Y resolution is 96 when unset, while the thumbnail directory always
            // uses its own 72/1.
            var temp1 = new TiffRationalType(XResolutionTag) { Values = new[] { new TiffRational(96) } };
            tagsWithValues.Add(temp1);
        }

        if (!this.Exists(YResolutionTag))
        {
            var temp2 = new TiffRationalType(YResolutionTag) { Values = new[] { new TiffRational(96) } };
            tagsWithValues.Add(temp2);
        }

        if (!this.Exists(ResolutionUnitTag))
        {
            var temp3 = new TiffShortType(ResolutionUnitTag) { Values = new ushort[] { 2 } };
            tagsWithValues.Add(temp3);
        }

        if (!this.Exists(YCbCrPositioningTag))
        {
            // Positioning defaults to 1, the same value GetYCbCrPositioning passes to
            // GetTiffShortValue.
            var temp4 = new TiffShortType(YCbCrPositioningTag) { Values = new ushort[] { 1 } };
            tagsWithValues.Add(temp4);
        }

        if (!this.Exists(ExifVersionTag))
        {
            // Four ASCII digit bytes "0230", stored as undefined data rather than a string.
            var temp5 = new TiffUndefinedType(ExifVersionTag) { Data = new byte[] { (byte)'0', (byte)'2', (byte)'3', (byte)'0' } };
            tagsWithoutValues.Add(temp5);
        }

        if (!this.Exists(ComponentsConfigurationTag))
        {
            // Fixed four-byte value stored as undefined data, in the same way as the version entry
            // above.
            var temp6 = new TiffUndefinedType(ComponentsConfigurationTag) { Data = new byte[] { 1, 2, 3, 0 } };
            tagsWithoutValues.Add(temp6);
        }

        if (!this.Exists(ColorSpaceTag))
        {
            // Color space 1 goes into the Exif list, not the common one.
            var temp7 = new TiffShortType(ColorSpaceTag) { Values = new ushort[] { 1 } };
            tagsWithoutValues.Add(temp7);
        }
    }

    #endregion
}
