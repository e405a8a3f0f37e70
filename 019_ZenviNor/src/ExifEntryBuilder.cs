/*
 * Converts image metadata in both directions: TIFF and JPEG Exif objects and GIF container state
 * on one side, and a flat list of ItemData tags on the other; it can also merge two such tag
 * lists. Extraction walks the metadata object and appends one ItemData for each populated
 * property. Each value is stored as a tag id (FirstIndex), a type code (Flags), a byte length
 * (SecondIndex) and a raw byte payload. Application walks the list in order and assigns each
 * recognised tag back, so a later tag with the same id overrides an earlier one. Each AddTag
 * overload is paired with a Get* reader, and each reader accepts only the type code its writer
 * produces. JPEG handling does the frame-level fields first and then the Exif fields shared with
 * TIFF.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenviNor.Exif;
using ZenviNor.Exif.Enums;
using ZenviNor.FileFormats.Tiff;

/// <summary>
/// Converts image metadata to and from lists of TIFF tags
/// </summary>
static class ExifEntryBuilder
{
    /// <summary>
    /// Tag ids for GIF-only values that have no ExifProperties member. The writers cast them to
    /// ExifProperties so they can use the shared AddTag overloads, and ReadGifTags matches them as
    /// raw ushort ids. Only FrameDelayTag and LoopCountTag are applied back to an image; the other
    /// three are only emitted.
    /// </summary>
    private const ushort FrameDelayTag = 20736;
    private const ushort LoopCountTag = 20737;
    /// <summary>
    /// Emitted by WriteGifTags as a byte tag of consecutive R, G, B triples taken from the
    /// container palette.
    /// </summary>
    private const ushort GlobalPaletteTag = 20738;
    /// <summary>
    /// Emitted as a one-byte tag holding the container's background index.
    /// </summary>
    private const ushort BackgroundIndexTag = 20739;
    /// <summary>
    /// Emitted as a one-byte tag holding the active frame's transparent colour index, and only
    /// under the condition checked in WriteGifTags.
    /// </summary>
    private const ushort TransparentIndexTag = 20740;

    /// <summary> 
    /// Applies the tags to the metadata of the image 
    /// </summary> 
    /// <param name="tags">The tags to apply.</param> 
    /// <param name="rasterImage">The image to update.</param> 
    public static void AppendImageExif(System.Collections.Generic.List<ItemData> tags, RasterCanvas rasterImage)
	{
		// The master format picks the metadata holder. Formats other than TIFF, JPEG and GIF fall
		// through the switch, so the tags are not read and the image is left unchanged.
		switch (rasterImage.GetMasterFormat())
		{
            case ImageFormat5.Tiff:
                {
                    // The direct cast assumes that a TIFF master format means the object is a
                    // TiffImage. If it is not, the cast throws InvalidCastException instead of
                    // skipping the image.
                    var tiffImage = (TiffImage)rasterImage;
                    var exif = tiffImage.GetExif();
                    // A TIFF with no Exif block gets a new ExifData attached before reading. This
                    // makes ReadExifTags write into an object the image keeps, not a temporary
                    // one.
                    if (exif == null)
                        tiffImage.SetExif(exif = new ExifData());
                    ReadExifTags(tags, exif);
                    break;
                }
			case ImageFormat5.Jpeg:
				{
                    JpegSettings framesContainer = ((JpegImage)rasterImage).GetRawImage();
                    // A JPEG with no raw image has nowhere to hold metadata, so all tags are
                    // dropped for it without error.
                    if (framesContainer != null)
                    {
                        // GetProgressHandler returns the ExifBlockBuilder that carries the JPEG's
                        // metadata. If it is missing, a new one is created and attached, as for
                        // TIFF, so the assignments in ReadJpegExifTags persist.
                        var exif = framesContainer.GetProgressHandler();
                        if (exif == null)
                        {
                            exif = new ExifBlockBuilder();
                            framesContainer.SetProgressHandler(exif);
                        }
                        // Unlike the TIFF path, this reads the frame-level fields (dimensions,
                        // compression, strings, resolutions) as well as the Exif ones.
                        ReadJpegExifTags(tags, exif);
                    }

                    break;
                }
            case ImageFormat5.Gif:
                // The as-cast yields null for a non-GifImage2 object, and ReadGifTags returns at
                // once in that case.
                ReadGifTags(tags, rasterImage as GifImage2);
                break;
        }
	}

    /// <summary> 
    /// Adds the metadata of the image to the tags
    /// </summary> 
    /// <param name="rasterImage">The image to read.</param> 
    /// <param name="tags">The tags to fill.</param> 
    public static void ExtractImageExif(RasterCanvas rasterImage, System.Collections.Generic.List<ItemData> tags)
	{
		// Mirrors AppendImageExif but creates nothing. An image without metadata adds no tags, and
		// entries already in the list are kept ahead of the new ones.
		switch (rasterImage.GetMasterFormat())
		{
            case ImageFormat5.Tiff:
                {
                    // The Exif block is read as it is; if it is null, the TIFF contributes no
                    // tags.
                    var exif = ((TiffImage)rasterImage).GetExif();
                    if (exif != null)
                        WriteExifTags(exif, tags);
                    break;
                }
			case ImageFormat5.Jpeg:
				{
                    JpegSettings framesContainer = ((JpegImage)rasterImage).GetRawImage();
                    ExifBlockBuilder exif;
                    // Short-circuit evaluation makes sure GetProgressHandler is only called when a
                    // raw image exists, and the assignment inside the condition captures the
                    // builder for the call below.
                    if ((framesContainer != null) && ((exif = framesContainer.GetProgressHandler()) != null))
                        WriteJpegExifTags(exif, tags);
                    break;
                }
            case ImageFormat5.Gif:
                // GIF extraction uses the private tag ids, so it is the only branch that emits
                // tags outside ExifProperties.
                WriteGifTags(rasterImage as GifImage2, tags);
                break;
        }
	}

    /// <summary>
    /// Returns a new list with every entry of dataTags, followed by those entries of originalTags
    /// whose tag id (GetFirstIndex) is not yet present, so dataTags wins on conflicts. For example,
    /// data ids {1, 2} and original ids {2, 3} give ids {1, 2, 3}, where id 2 is the data entry.
    /// Neither input list is changed. The ItemData objects themselves are shared, not cloned.
    /// </summary>
    public static System.Collections.Generic.List<ItemData> MergeEntries(System.Collections.Generic.List<ItemData> dataTags,
        System.Collections.Generic.List<ItemData> originalTags)
	{
		var tags = new System.Collections.Generic.List<ItemData>(dataTags);

		// A null originalTags simply yields a copy of dataTags.
		if (originalTags != null)
		{
			foreach (var originalTag in originalTags)
			{
				// The search runs over the growing result list. If originalTags repeats an id,
				// only its first entry is added. Repeats already inside dataTags are all kept.
				// Each lookup is linear, so merging n and m entries takes about n·m comparisons.
				if (tags.FindIndex(tag => tag.GetFirstIndex() == originalTag.GetFirstIndex()) == -1)
					tags.Add(originalTag);
			}
		}

		return tags;
	}

    /// <summary>
    /// Writes GIF properties to the list of tags
    /// </summary>
    /// <param name="gifContainer"></param>
    /// <param name="tags"></param>
    private static void WriteGifTags(GifImage2 gifContainer, System.Collections.Generic.List<ItemData> tags)
    {
        // A null container, for example from a failed as-cast in ExtractImageExif, adds nothing to
        // the list.
        if (gifContainer == null)
            return;

        #region Source Tags
        // Gathers GetX()/10 for each GifImage block, in block order, to store as the FrameDelayTag
        // array. The fraction is lost either by the division or by the uint cast, so 57 is stored
        // as 5 and ReadGifTags restores it as 50.
        var imageWidth = new System.Collections.Generic.List<uint>();
        string documentName = null;

        // One pass over the blocks fills both the delay list and the text, so the block order here
        // defines the array index order that ReadGifTags relies on.
        foreach (var block in gifContainer.GetBlockArray())
        {
            var logicalScreenDescriptor = block as GifImage;
            if (logicalScreenDescriptor != null)
            {
                imageWidth.Add((uint)(logicalScreenDescriptor.GetX() / 10));
            }
            // Only the first AsciiTextBlock's text is kept. Once documentName is set, later text
            // blocks are no longer tested.
            if (documentName == null)
            {
                var netscapeApplicationExtensionBlock = block as AsciiTextBlock;
                if (netscapeApplicationExtensionBlock != null)
                {
                    documentName = netscapeApplicationExtensionBlock.GetText();
                }
            }
        }
        #endregion

        #region Writing Tags
        // With no GifImage blocks no FrameDelayTag is written, so applying the list later leaves
        // frame delays untouched.
        if (imageWidth.Count >= 1)
            AddTag(tags, (ExifProperties)FrameDelayTag, imageWidth.ToArray());

        if (documentName != null)
        {
            var enc = new ASCIIEncoding();
            // The buffer is one byte longer than the encoded text, and that last byte stays zero,
            // so the payload ends with a terminator. For example, "Hi" becomes the 3 bytes 'H',
            // 'i', 0. ASCIIEncoding writes one byte per character, replacing non-ASCII characters
            // with '?', so the byte count equals the string length.
            var cBuff = new byte[enc.GetByteCount(documentName) + 1];
            enc.GetBytes(documentName, 0, documentName.Length, cBuff, 0);
            // The text goes through the byte[] overload, so it is tagged with the byte type code 1
            // under the UserComment id, not with the ASCII code 2.
            AddTag(tags, ExifProperties.UserComment, cBuff);
        }

        // The ushort overload drops zero, so a loop count of 0 produces no LoopCountTag.
        AddTag(tags, (ExifProperties)LoopCountTag, (ushort)gifContainer.GetLoopCount());
        {
            // Write Global Color Table
            if (gifContainer.GetPalette() != null)
            {
                // The palette is flattened to three bytes per entry in R, G, B order. Two entries
                // give six bytes: R0, G0, B0, R1, G1, B1.
                var globalColorTableArr = new byte[gifContainer.GetPalette().EntriesCount * 3];
                for (var i = 0; i < gifContainer.GetPalette().EntriesCount; i++)
                {
                    globalColorTableArr[i * 3] = gifContainer.GetPalette().Entries[i].R;
                    globalColorTableArr[i * 3 + 1] = gifContainer.GetPalette().Entries[i].G;
                    globalColorTableArr[i * 3 + 2] = gifContainer.GetPalette().Entries[i].B;
                }
                // Written with the byte type code; nothing in ReadGifTags reads this id back.
                AddTag(tags, (ExifProperties)GlobalPaletteTag, globalColorTableArr);
            }

            // Write background color index
            AddTag(tags, (ExifProperties)BackgroundIndexTag, new byte[] { gifContainer.GetBackgroundIndex() });
            // Write transparent color index
            if (gifContainer.HasBackgroundColor() && gifContainer.GetActiveFrame() != null && gifContainer.GetActiveFrame().GetDescriptor() != null)
            {
                // A one-byte array keeps a zero index, unlike the ushort overload, which would
                // drop it.
                AddTag(tags, (ExifProperties)TransparentIndexTag, new byte[] { gifContainer.GetActiveFrame().GetDescriptor().GetTransparentColorIndex() });
            }
        }
        #endregion
    }

    /// <summary>
    /// Applies the list of tags to the GIF image
    /// </summary>
    /// <param name="tags"></param>
    /// <param name="gifContainer"></param>
    private static void ReadGifTags(System.Collections.Generic.List<ItemData> tags, GifImage2 gifContainer)
    {
        // A null container means nothing can be applied; the tags are ignored.
        if (gifContainer == null)
            return;

        // Tags are applied in list order, so a second FrameDelayTag or LoopCountTag replaces what
        // the first one set. All other ids are ignored, including the palette, background and
        // transparent index tags that WriteGifTags emits.
        foreach (var tag in tags)
        {
            switch (tag.GetFirstIndex())
            {
                case FrameDelayTag:
                    // GetLongArray accepts only type code 4 payloads, which is what the uint[]
                    // overload used by WriteGifTags produces. A tag with any other code is
                    // skipped.
                    var imageWidth = GetLongArray(tag);
                    if (imageWidth == null)
                        continue;

                    // Collects the GifImage blocks in the same order WriteGifTags walked them, so
                    // array element i belongs to the i-th such block.
                    var netscapeApplicationExtensionBlocks = new System.Collections.Generic.List<GifImage>();
                    foreach (var block in gifContainer.GetBlockArray())
                    {
                        var logicalScreenDescriptor = block as GifImage;
                        if (logicalScreenDescriptor != null)
                            netscapeApplicationExtensionBlocks.Add(logicalScreenDescriptor);
                    }

                    for (var i = 0; i < netscapeApplicationExtensionBlocks.Count; i++)
                    {
                        int index;
                        // When the array is shorter than the block list, the last delay is reused
                        // for the remaining blocks. For example, delays {5, 8} on four blocks give
                        // 5, 8, 8, 8. A longer array simply has its extra entries ignored.
                        if (i < imageWidth.Length)
                        {
                            index = i;
                        }
                        else
                        {
                            index = imageWidth.Length - 1;
                        }
                        // Stored values are scaled back up by 10, so 5 becomes 50. The ushort cast
                        // keeps only the low 16 bits of the product, so stored values above 6553
                        // wrap.
                        var width = (ushort)(imageWidth[index] * 10);
                        netscapeApplicationExtensionBlocks[i].SetFrameDelay(width);
                    }
                    break;
                case LoopCountTag:
                    // GetShortValue needs type code 3, which the ushort overload writes for any
                    // nonzero loop count.
                    var gifVersion = GetShortValue(tag);
                    if (gifVersion != null)
                        gifContainer.SetLoopCount(gifVersion.Value);
                    break;
            }
        }
    }

    /// <summary>
    /// Emits the frame-level fields of the JPEG metadata first and then the shared Exif fields
    /// through WriteExifTags, which accepts the same object as ExifData. The result is one flat
    /// list in that order. Null strings and arrays, and zero-valued fields cast to ushort, are left
    /// out by the AddTag overloads.
    /// </summary>
    private static void WriteJpegExifTags(ExifBlockBuilder tiffFrame, System.Collections.Generic.List<ItemData> tags)
	{		
		AddTag(tags, ExifProperties.Artist, tiffFrame.GetArtist());
		AddTag(tags, ExifProperties.BitsPerSample, tiffFrame.GetBitsPerSample());
		AddTag(tags, ExifProperties.Compression, tiffFrame.GetCompression());
		AddTag(tags, ExifProperties.Copyright, tiffFrame.GetCopyright());
		AddTag(tags, ExifProperties.DateTime, tiffFrame.GetDateTime());
		AddTag(tags, ExifProperties.ImageDescription, tiffFrame.GetImageDescription());
		// Dimensions use the ushortType overload. A height of 4000 is written as one 16-bit value
		// with code 3, while 70000 needs a 32-bit value with code 4. ReadJpegExifTags reads them
		// with range set to true, so both encodings come back.
		AddTag(tags, ExifProperties.ImageLength, tiffFrame.GetImageHeight(), true);
		AddTag(tags, ExifProperties.ImageWidth, tiffFrame.GetImageWidth(), true);
		// Make is a property, while the other fields use getter methods; either way a null string
		// adds no tag.
		AddTag(tags, ExifProperties.Make, tiffFrame.Make);
		AddTag(tags, ExifProperties.Model, tiffFrame.GetModel());
		// Enum fields are cast to ushort for the ushort overload, so a zero value produces no tag.
		// Reading the list back then leaves that field as it already was.
		AddTag(tags, ExifProperties.Orientation, (ushort)tiffFrame.GetOrientation());
		AddTag(tags, ExifProperties.PhotometricInterpretation, tiffFrame.GetPhotometricInterpretation());
		AddTag(tags, ExifProperties.PlanarConfiguration, tiffFrame.GetPlanarConfiguration());
		AddTag(tags, ExifProperties.PrimaryChromaticities, tiffFrame.GetPrimaryChromaticities());
		AddTag(tags, ExifProperties.ReferenceBlackWhite, tiffFrame.GetReferenceBlackWhite());
		AddTag(tags, ExifProperties.ResolutionUnit, (ushort)tiffFrame.GetResolutionUnit());
		AddTag(tags, ExifProperties.SamplesPerPixel, tiffFrame.GetSamplesPerPixel());
		AddTag(tags, ExifProperties.Software, tiffFrame.GetSoftware());
		AddTag(tags, ExifProperties.TransferFunction, tiffFrame.GetTransferFunction());
		AddTag(tags, ExifProperties.XResolution, tiffFrame.GetXResolution());
		AddTag(tags, ExifProperties.YCbCrCoefficients, tiffFrame.GetYCbCrCoefficients());
		AddTag(tags, ExifProperties.YCbCrPositioning, (ushort)tiffFrame.GetYCbCrPositioning());
		AddTag(tags, ExifProperties.YCbCrSubSampling, tiffFrame.GetYCbCrSubSampling());
		AddTag(tags, ExifProperties.YResolution, tiffFrame.GetYResolution());

        // Adds the Exif-level tags after the frame-level ones; the same object is read back by
        // ReadExifTags at the end of ReadJpegExifTags.
        WriteExifTags(tiffFrame, tags);
	}

    /// <summary>
    /// Applies the frame-level tags and then passes the same list to ReadExifTags for the shared
    /// Exif fields, so each tag goes through both switches. An id neither switch knows is ignored.
    /// For a repeated id, the last tag in the list with a readable value wins.
    /// </summary>
    private static void ReadJpegExifTags(System.Collections.Generic.List<ItemData> tags, ExifBlockBuilder tiffFrame)
	{
		foreach (var tag in tags)
		{
            // The raw 16-bit id is cast straight to the enum, so any id with no case below, such
            // as the private GIF ids, reaches the default branch.
            var key = (ExifProperties) tag.GetFirstIndex();
			switch (key)
			{
				case ExifProperties.ImageLength:
					// Setting range to true accepts either the 16-bit or the 32-bit encoding that
					// the ushortType writer may have chosen for this dimension.
					var imageLength = GetLongValue(tag, true);
					// The continue moves to the next tag. A tag whose type code or payload does
					// not fit therefore leaves the current field unchanged instead of clearing it.
					if (imageLength == null)
						continue;
					tiffFrame.SetImageHeight(imageLength.Value);
					break;
				case ExifProperties.ImageWidth:
					var imageWidth = GetLongValue(tag, true);
					if (imageWidth == null)
						continue;
					tiffFrame.SetImageWidth(imageWidth.Value);
					break;
				case ExifProperties.BitsPerSample:
                    {
                        // The whole 16-bit array is kept, one entry per element, so a
                        // three-element tag yields three values.
                        ushort[] bitsPerSample = GetShortArray(tag);
                        if (bitsPerSample == null)
                            continue;
                        tiffFrame.SetBitsPerSample(bitsPerSample);
                        break;
                    }
                case ExifProperties.Compression:
                    {
                        // Only the first 16-bit element is used; any further elements in the tag
                        // are ignored.
                        System.Nullable<ushort> value = GetShortValue(tag);
                        if (value == null)
                            continue;
                        tiffFrame.SetCompression(value.Value);
                        break;
                    }
				case ExifProperties.PhotometricInterpretation:
					var photometricInterpretation = GetShortValue(tag);
					if (photometricInterpretation == null)
						continue;
					tiffFrame.SetPhotometricInterpretation(photometricInterpretation.Value);
					break;
				case ExifProperties.ImageDescription:
					// GetAsciiValue strips the terminator that the string overload of AddTag
					// appended, so the value here matches the string that was written.
					var imageDescription = GetAsciiValue(tag);
					if (imageDescription == null)
						continue;
					tiffFrame.SetImageDescription(imageDescription);
					break;
				case ExifProperties.Make:
					var make = GetAsciiValue(tag);
					if (make == null)
						continue;
					tiffFrame.Make = make;
					break;
				case ExifProperties.Model:
					var model = GetAsciiValue(tag);
					if (model == null)
						continue;
					tiffFrame.SetModel(model);
					break;
				case ExifProperties.Orientation:
					var orientation = GetShortValue(tag);
					if (orientation == null)
						continue;
					// The numeric code is cast to the enum without a range check, so a code with
					// no named member is stored as it is.
					tiffFrame.SetOrientation((ExifOrientation)orientation.Value);
					break;
				case ExifProperties.SamplesPerPixel:
					var value2 = GetShortValue(tag);
					if (value2 == null)
						continue;
					tiffFrame.SetSamplesPerPixel(value2.Value);
					break;
				case ExifProperties.PlanarConfiguration:
					var planarConfiguration = GetShortValue(tag);
					if (planarConfiguration == null)
						continue;
					tiffFrame.SetPlanarConfiguration(planarConfiguration.Value);
					break;
				case ExifProperties.ResolutionUnit:
					var resolutionUnit = GetShortValue(tag);
					if (resolutionUnit == null)
						continue;
					tiffFrame.SetResolutionUnit((ExifUnit)resolutionUnit.Value);
					break;
				case ExifProperties.Software:
					var software = GetAsciiValue(tag);
					if (software == null)
						continue;
					tiffFrame.SetSoftware(software);
					break;
				case ExifProperties.XResolution:
					// GetRationalValue returns only the first pair of a rational array, so this
					// field takes the first value of a multi-value tag.
					var xResolution = GetRationalValue(tag);
					if (xResolution == null)
						continue;
					tiffFrame.SetXResolution(xResolution);
					break;
				case ExifProperties.YResolution:
					var yResolution = GetRationalValue(tag);
					if (yResolution == null)
						continue;
					tiffFrame.SetYResolution(yResolution);
					break;
				case ExifProperties.TransferFunction:
					var transferFunction = GetShortArray(tag);
					if (transferFunction == null)
						continue;
					tiffFrame.SetTransferFunction(transferFunction);
					break;
				case ExifProperties.Artist:
					var artistValue = GetAsciiValue(tag);
					if (artistValue == null)
						continue;
					tiffFrame.SetArtist(artistValue);
					break;
				case ExifProperties.Copyright:
					var copyrightValue = GetAsciiValue(tag);
					if (copyrightValue == null)
						continue;
					tiffFrame.SetCopyright(copyrightValue);
					break;
				case ExifProperties.DateTime:
					var value3 = GetAsciiValue(tag);
					if (value3 == null)
						continue;
					tiffFrame.SetDateTime(value3);
					break;
				case ExifProperties.PrimaryChromaticities:
					// Array-valued rationals keep every complete pair. For example, 48 payload
					// bytes give 12 uints, which give 6 rationals.
					var value4 = GetRationalArray(tag);
					if (value4 == null)
						continue;
					tiffFrame.SetPrimaryChromaticities(value4);
					break;
				case ExifProperties.ReferenceBlackWhite:
					var value5 = GetRationalArray(tag);
					if (value5 == null)
						continue;
					tiffFrame.SetReferenceBlackWhite(value5);
					break;
				case ExifProperties.YCbCrCoefficients:
					var value7 = GetRationalArray(tag);
					if (value7 == null)
						continue;
					tiffFrame.SetYCbCrCoefficients(value7);
					break;
				case ExifProperties.YCbCrPositioning:
					var positioning = GetShortValue(tag);
					if (positioning == null)
						continue;
					tiffFrame.SetYCbCrPositioning((ExifYCbCrPositioning)positioning.Value);
					break;
				case ExifProperties.YCbCrSubSampling:
					var value8 = GetShortArray(tag);
					if (value8 == null)
						continue;
					tiffFrame.SetYCbCrSubSampling(value8);
					break;
				default:
					break;
			}
		}

        // The Exif pass runs after the frame-level pass. Both only assign fields named by tags, so
        // the order does not change which values land where.
        ReadExifTags(tags, tiffFrame);
	}

    /// <summary>
    /// Emits one tag for each populated Exif property of exifData, with the encoding chosen by the
    /// overload that the property's type selects. Null references and zero values cast to ushort
    /// are skipped, so the list holds only fields that are set. Opaque byte fields go through
    /// AddUndefinedTag, which marks them with code 7 instead of the byte code 1. ReadExifTags uses
    /// that code to tell them apart.
    /// </summary>
    private static void WriteExifTags(ExifData exifData, System.Collections.Generic.List<ItemData> tags)
    {
        AddTag(tags, ExifProperties.ApertureValue, exifData.ApertureValue);
        AddTag(tags, ExifProperties.BodySerialNumber, exifData.BodySerialNumber);
        AddTag(tags, ExifProperties.BrightnessValue, exifData.BrightnessValue);
        AddUndefinedTag(tags, ExifProperties.CFAPattern, exifData.CFAPattern);
        AddTag(tags, ExifProperties.CameraOwnerName, exifData.CameraOwnerName);
        // Enum properties are cast to ushort so that a zero (the enum default) produces no tag.
        AddTag(tags, ExifProperties.ColorSpace, (ushort)exifData.ColorSpace);
        AddUndefinedTag(tags, ExifProperties.ComponentsConfiguration, exifData.ComponentsConfiguration);
        AddTag(tags, ExifProperties.CompressedBitsPerPixel, exifData.CompressedBitsPerPixel);
        AddTag(tags, ExifProperties.Contrast, (ushort)exifData.Contrast);
        AddTag(tags, ExifProperties.CustomRendered, (ushort)exifData.CustomRendered);
        AddTag(tags, ExifProperties.DateTimeDigitized, exifData.DateTimeDigitized);
        AddTag(tags, ExifProperties.DateTimeOriginal, exifData.DateTimeOriginal);
        AddUndefinedTag(tags, ExifProperties.DeviceSettingDescription, exifData.DeviceSettingDescription);
        AddTag(tags, ExifProperties.DigitalZoomRatio, exifData.DigitalZoomRatio);
        AddUndefinedTag(tags, ExifProperties.ExifVersion, exifData.ExifVersion);
        AddTag(tags, ExifProperties.ExposureBiasValue, exifData.ExposureBiasValue);
        AddTag(tags, ExifProperties.ExposureIndex, exifData.ExposureIndex);
        AddTag(tags, ExifProperties.ExposureMode, (ushort)exifData.ExposureMode);
        AddTag(tags, ExifProperties.ExposureProgram, (ushort)exifData.ExposureProgram);
        AddTag(tags, ExifProperties.ExposureTime, exifData.ExposureTime);
        AddTag(tags, ExifProperties.FNumber, exifData.FNumber);
        // FileSource is wrapped in a one-byte array, so it is written even when zero, unlike the
        // enums cast to ushort.
        AddUndefinedTag(tags, ExifProperties.FileSource, new[] { (byte)exifData.FileSource });
        AddTag(tags, ExifProperties.Flash, (ushort)exifData.Flash);
        AddTag(tags, ExifProperties.FlashEnergy, exifData.FlashEnergy);
        AddUndefinedTag(tags, ExifProperties.FlashpixVersion, exifData.FlashpixVersion);
        AddTag(tags, ExifProperties.FocalLength, exifData.FocalLength);
        AddTag(tags, ExifProperties.FocalLengthIn35MmFilm, exifData.FocalLengthIn35MmFilm);
        AddTag(tags, ExifProperties.FocalPlaneResolutionUnit, (ushort)exifData.FocalPlaneResolutionUnit);
        AddTag(tags, ExifProperties.FocalPlaneXResolution, exifData.FocalPlaneXResolution);
        AddTag(tags, ExifProperties.FocalPlaneYResolution, exifData.FocalPlaneYResolution);
        AddTag(tags, ExifProperties.GPSAltitude, exifData.GPSAltitude);
        // The byte[] overload would write a zero as well, so a zero GPSAltitudeRef is filtered
        // here explicitly and produces no tag.
        if (exifData.GPSAltitudeRef != 0)
            AddTag(tags, ExifProperties.GPSAltitudeRef, new[] { (byte)exifData.GPSAltitudeRef });
        AddUndefinedTag(tags, ExifProperties.GPSAreaInformation, exifData.GPSAreaInformation);
        AddTag(tags, ExifProperties.GPSDOP, exifData.GPSDOP);
        AddTag(tags, ExifProperties.GPSDestBearing, exifData.GPSDestBearing);
        AddTag(tags, ExifProperties.GPSDestBearingRef, exifData.GPSDestBearingRef);
        AddTag(tags, ExifProperties.GPSDestDistance, exifData.GPSDestDistance);
        AddTag(tags, ExifProperties.GPSDestDistanceRef, exifData.GPSDestDistanceRef);
        AddTag(tags, ExifProperties.GPSDestLatitude, exifData.GPSDestLatitude);
        AddTag(tags, ExifProperties.GPSDestLatitudeRef, exifData.GPSDestLatitudeRef);
        AddTag(tags, ExifProperties.GPSDestLongitude, exifData.GPSDestLongitude);
        AddTag(tags, ExifProperties.GPSDestLongitudeRef, exifData.GPSDestLongitudeRef);
        AddTag(tags, ExifProperties.GPSDifferential, exifData.GPSDifferential);
        AddTag(tags, ExifProperties.GPSImgDirection, exifData.GPSImgDirection);
        AddTag(tags, ExifProperties.GPSImgDirectionRef, exifData.GPSImgDirectionRef);
        AddTag(tags, ExifProperties.GPSDateStamp, exifData.GPSDateStamp);
        AddTag(tags, ExifProperties.GPSLatitude, exifData.GPSLatitude);
        AddTag(tags, ExifProperties.GPSLatitudeRef, exifData.GPSLatitudeRef);
        AddTag(tags, ExifProperties.GPSLongitude, exifData.GPSLongitude);
        AddTag(tags, ExifProperties.GPSLongitudeRef, exifData.GPSLongitudeRef);
        AddTag(tags, ExifProperties.GPSMapDatum, exifData.GPSMapDatum);
        AddTag(tags, ExifProperties.GPSMeasureMode, exifData.GPSMeasureMode);
        AddUndefinedTag(tags, ExifProperties.GPSProcessingMethod, exifData.GPSProcessingMethod);
        AddTag(tags, ExifProperties.GPSSatellites, exifData.GPSSatellites);
        AddTag(tags, ExifProperties.GPSSpeed, exifData.GPSSpeed);
        AddTag(tags, ExifProperties.GPSSpeedRef, exifData.GPSSpeedRef);
        AddTag(tags, ExifProperties.GPSStatus, exifData.GPSStatus);
        AddTag(tags, ExifProperties.GPSTimestamp, exifData.GPSTimestamp);
        AddTag(tags, ExifProperties.GPSTrack, exifData.GPSTrack);
        AddTag(tags, ExifProperties.GPSTrackRef, exifData.GPSTrackRef);
        AddTag(tags, ExifProperties.GPSVersionID, exifData.GPSVersionID);
        AddTag(tags, ExifProperties.GainControl, (ushort)exifData.GainControl);
        AddTag(tags, ExifProperties.Gamma, exifData.Gamma);
        // Setting ushortType to false forces the 32-bit code 4 encoding whatever the size of the
        // value. This matters because ReadExifTags reads these sensitivity fields with range set
        // to false, which accepts only code 4. Changing it to true would make small values
        // unreadable on the way back.
        AddTag(tags, ExifProperties.ISOSpeed, exifData.ISOSpeed, false);
        AddTag(tags, ExifProperties.ISOSpeedLatitudeYYY, exifData.ISOSpeedLatitudeYYY, false);
        AddTag(tags, ExifProperties.ISOSpeedLatitudeZZZ, exifData.ISOSpeedLatitudeZZZ, false);
        AddTag(tags, ExifProperties.PhotographicSensitivity, exifData.PhotographicSensitivity, false);
        AddTag(tags, ExifProperties.ImageUniqueID, exifData.ImageUniqueID);
        AddTag(tags, ExifProperties.LensMake, exifData.LensMake);
        AddTag(tags, ExifProperties.LensModel, exifData.LensModel);
        AddTag(tags, ExifProperties.LensSerialNumber, exifData.LensSerialNumber);
        AddTag(tags, ExifProperties.LensSpecification, exifData.LensSpecification);
        AddTag(tags, ExifProperties.LightSource, (ushort)exifData.LightSource);
        AddUndefinedTag(tags, ExifProperties.MakerNote, exifData.MakerNoteRawData);
        AddTag(tags, ExifProperties.MaxApertureValue, exifData.MaxApertureValue);
        AddTag(tags, ExifProperties.MeteringMode, (ushort)exifData.MeteringMode);
        AddUndefinedTag(tags, ExifProperties.OECF, exifData.OECF);
        // Pixel dimensions use the compact 16-bit encoding below 65535, which matches range set to
        // true in ReadExifTags.
        AddTag(tags, ExifProperties.PixelXDimension, exifData.PixelXDimension, true);
        AddTag(tags, ExifProperties.PixelYDimension, exifData.PixelYDimension, true);
        AddTag(tags, ExifProperties.RecommendedExposureIndex, exifData.RecommendedExposureIndex, false);
        AddTag(tags, ExifProperties.RelatedSoundFile, exifData.RelatedSoundFile);
        AddTag(tags, ExifProperties.Saturation, (ushort)exifData.Saturation);
        AddTag(tags, ExifProperties.SceneCaptureType, (ushort)exifData.SceneCaptureType);
        // SceneType is wrapped like FileSource, so a zero value is still written as a one-byte
        // undefined tag.
        AddUndefinedTag(tags, ExifProperties.SceneType, new[] { exifData.SceneType });
        AddTag(tags, ExifProperties.SensingMethod, (ushort)exifData.SensingMethod);
        AddTag(tags, ExifProperties.SensitivityType, exifData.SensitivityType);
        AddTag(tags, ExifProperties.Sharpness, exifData.Sharpness);
        AddTag(tags, ExifProperties.ShutterSpeedValue, exifData.ShutterSpeedValue);
        AddUndefinedTag(tags, ExifProperties.SpatialFrequencyResponse, exifData.SpatialFrequencyResponse);
        AddTag(tags, ExifProperties.SpectralSensitivity, exifData.SpectralSensitivity);
        AddTag(tags, ExifProperties.StandardOutputSensitivity, exifData.StandardOutputSensitivity, false);
        AddTag(tags, ExifProperties.SubjectArea, exifData.SubjectArea);
        AddTag(tags, ExifProperties.SubjectDistance, exifData.SubjectDistance);
        AddTag(tags, ExifProperties.SubjectDistanceRange, (ushort)exifData.SubjectDistanceRange);
        AddTag(tags, ExifProperties.SubjectLocation, exifData.SubjectLocation);
        AddTag(tags, ExifProperties.SubsecTime, exifData.SubsecTime);
        AddTag(tags, ExifProperties.SubsecTimeDigitized, exifData.SubsecTimeDigitized);
        AddTag(tags, ExifProperties.SubsecTimeOriginal, exifData.SubsecTimeOriginal);
        // UserComment is stored as ASCII bytes with no terminator under code 7. Encoding.ASCII
        // replaces non-ASCII characters with '?', so such characters do not survive a round trip.
        AddUndefinedTag(tags, ExifProperties.UserComment, exifData.UserComment != null ? Encoding.ASCII.GetBytes(exifData.UserComment) : null);
        AddTag(tags, ExifProperties.WhiteBalance, (ushort)exifData.WhiteBalance);
        AddTag(tags, ExifProperties.WhitePoint, exifData.WhitePoint);
    }

    /// <summary>
    /// Walks the tags in order and assigns each recognised Exif id to its property on exifData. For
    /// a repeated id the last readable tag wins. A tag whose type code differs from what its getter
    /// expects is skipped, and the property keeps its earlier value.
    /// </summary>
    private static void ReadExifTags(System.Collections.Generic.List<ItemData> tags, ExifData exifData)
	{
		foreach (var tag in tags)
		{
            var key = (ExifProperties)tag.GetFirstIndex();
			switch (key)
			{
				case ExifProperties.GPSAltitude:
					var gPSAltitudeValue = GetRationalValue(tag);
					if (gPSAltitudeValue == null)
						continue;
					exifData.GPSAltitude = gPSAltitudeValue;
					break;
				case ExifProperties.GPSAltitudeRef:
					// GetByteValue does not check SecondIndex, so an empty payload gives an empty
					// array. The length test below keeps index 0 from being read in that case.
					var gPSAltitudeRefValue = GetByteValue(tag);
					if ((gPSAltitudeRefValue == null) || (gPSAltitudeRefValue.Length == 0))
						continue;
					// Only the first byte is used, cast to the enum without a range check.
					exifData.GPSAltitudeRef = (ExifGPSAltitudeRef)gPSAltitudeRefValue[0];
					break;
				case ExifProperties.GPSAreaInformation:
					// Undefined-type fields are stored as copies of the whole payload, so later
					// changes to the tag do not reach exifData.
					var gPsAreaInfo = GetUndefinedValue(tag);
					if (gPsAreaInfo == null)
						continue;
					exifData.GPSAreaInformation = gPsAreaInfo;
					break;
				case ExifProperties.GPSDOP:
					var gPsDopValue = GetRationalValue(tag);
					if (gPsDopValue == null)
						continue;
					exifData.GPSDOP = gPsDopValue;
					break;
				case ExifProperties.GPSDestBearing:
					var gPSDestBearingValue = GetRationalValue(tag);
					if (gPSDestBearingValue == null)
						continue;
					exifData.GPSDestBearing = gPSDestBearingValue;
					break;
				case ExifProperties.GPSDestBearingRef:
					var gPSDestBearingRefValue = GetAsciiValue(tag);
					if (gPSDestBearingRefValue == null)
						continue;
					exifData.GPSDestBearingRef = gPSDestBearingRefValue;
					break;
				case ExifProperties.GPSDestDistance:
					var gPSDestDistanceValue = GetRationalValue(tag);
					if (gPSDestDistanceValue == null)
						continue;
					exifData.GPSDestDistance = gPSDestDistanceValue;
					break;
				case ExifProperties.GPSDestDistanceRef:
					var gPSDestDistanceRefValue = GetAsciiValue(tag);
					if (gPSDestDistanceRefValue == null)
						continue;
					exifData.GPSDestDistanceRef = gPSDestDistanceRefValue;
					break;
				case ExifProperties.GPSDestLatitude:
					var gPSDestLatitudeValue = GetRationalArray(tag);
					if (gPSDestLatitudeValue == null)
						continue;
					exifData.GPSDestLatitude = gPSDestLatitudeValue;
					break;
				case ExifProperties.GPSDestLatitudeRef:
					var gPSDestLatitudeRefValue = GetAsciiValue(tag);
					if (gPSDestLatitudeRefValue == null)
						continue;
					exifData.GPSDestLatitudeRef = gPSDestLatitudeRefValue;
					break;
				case ExifProperties.GPSDestLongitude:
					var gPSDestLongitudeValue = GetRationalArray(tag);
					if (gPSDestLongitudeValue == null)
						continue;
					exifData.GPSDestLongitude = gPSDestLongitudeValue;
					break;
				case ExifProperties.GPSDestLongitudeRef:
					var gPSDestLongitudeRefValue = GetAsciiValue(tag);
					if (gPSDestLongitudeRefValue == null)
						continue;
					exifData.GPSDestLongitudeRef = gPSDestLongitudeRefValue;
					break;
				case ExifProperties.GPSDifferential:
					var gPSDifferentialValue = GetShortValue(tag);
					if (gPSDifferentialValue == null)
						continue;
					// The 16-bit value is unwrapped from the nullable only after the null check
					// above, so a mismatched tag never reaches this assignment.
					exifData.GPSDifferential = gPSDifferentialValue.Value;
					break;
				case ExifProperties.GPSImgDirection:
					var gPSImgDirectionValue = GetRationalValue(tag);
					if (gPSImgDirectionValue == null)
						continue;
					exifData.GPSImgDirection = gPSImgDirectionValue;
					break;
				case ExifProperties.GPSImgDirectionRef:
					var gPSImgDirectionRefValue = GetAsciiValue(tag);
					if (gPSImgDirectionRefValue == null)
						continue;
					exifData.GPSImgDirectionRef = gPSImgDirectionRefValue;
					break;
				case ExifProperties.GPSDateStamp:
					var gPSDatestampValue = GetAsciiValue(tag);
					if (gPSDatestampValue == null)
						continue;
					exifData.GPSDateStamp = gPSDatestampValue;
					break;
				case ExifProperties.GPSLatitude:
					var gPSLatitudeValue = GetRationalArray(tag);
					if (gPSLatitudeValue == null)
						continue;
					exifData.GPSLatitude = gPSLatitudeValue;
					break;
				case ExifProperties.GPSLatitudeRef:
					var gPSLatitudeRefValue = GetAsciiValue(tag);
					if (gPSLatitudeRefValue == null)
						continue;
					exifData.GPSLatitudeRef = gPSLatitudeRefValue;
					break;
				case ExifProperties.GPSLongitude:
					var gPSLongitudeValue = GetRationalArray(tag);
					if (gPSLongitudeValue == null)
						continue;
					exifData.GPSLongitude = gPSLongitudeValue;
					break;
				case ExifProperties.GPSLongitudeRef:
					var gPSLatitudeRef1Value = GetAsciiValue(tag);
					if (gPSLatitudeRef1Value == null)
						continue;
					exifData.GPSLongitudeRef = gPSLatitudeRef1Value;
					break;
				case ExifProperties.GPSMapDatum:
					var gPSMapDatumValue = GetAsciiValue(tag);
					if (gPSMapDatumValue == null)
						continue;
					exifData.GPSMapDatum = gPSMapDatumValue;
					break;
				case ExifProperties.GPSMeasureMode:
					var gPSMeasureModeValue = GetAsciiValue(tag);
					if (gPSMeasureModeValue == null)
						continue;
					exifData.GPSMeasureMode = gPSMeasureModeValue;
					break;
				case ExifProperties.GPSProcessingMethod:
					var gPSProcessingMethodValue = GetUndefinedValue(tag);
					if (gPSProcessingMethodValue == null)
						continue;
					exifData.GPSProcessingMethod = gPSProcessingMethodValue;
					break;
				case ExifProperties.GPSSatellites:
					var gPSSatellitesValue = GetAsciiValue(tag);
					if (gPSSatellitesValue == null)
						continue;
					exifData.GPSSatellites = gPSSatellitesValue;
					break;
				case ExifProperties.GPSSpeed:
					var gPSSpeedValue = GetRationalValue(tag);
					if (gPSSpeedValue == null)
						continue;
					exifData.GPSSpeed = gPSSpeedValue;
					break;
				case ExifProperties.GPSSpeedRef:
					var gPSSpeedRefValue = GetAsciiValue(tag);
					if (gPSSpeedRefValue == null)
						continue;
					exifData.GPSSpeedRef = gPSSpeedRefValue;
					break;
				case ExifProperties.GPSStatus:
					var gPSStatusValue = GetAsciiValue(tag);
					if (gPSStatusValue == null)
						continue;
					exifData.GPSStatus = gPSStatusValue;
					break;
				case ExifProperties.GPSTimestamp:
					var gPSTimestampValue = GetRationalArray(tag);
					if (gPSTimestampValue == null)
						continue;
					exifData.GPSTimestamp = gPSTimestampValue;
					break;
				case ExifProperties.GPSTrack:
					var gPSTrackValue = GetAsciiValue(tag);
					if (gPSTrackValue == null)
						continue;
					exifData.GPSTrack = gPSTrackValue;
					break;
				case ExifProperties.GPSTrackRef:
					var gPSTrackRefValue = GetAsciiValue(tag);
					if (gPSTrackRefValue == null)
						continue;
					exifData.GPSTrackRef = gPSTrackRefValue;
					break;
				case ExifProperties.GPSVersionID:
					var gPSVersionIDValue = GetByteValue(tag);
					if (gPSVersionIDValue == null)
						continue;
					exifData.GPSVersionID = gPSVersionIDValue;
					break;
				case ExifProperties.WhitePoint:
					var whitePointValue = GetRationalArray(tag);
					if (whitePointValue == null)
						continue;
					exifData.WhitePoint = whitePointValue;
					break;
                case ExifProperties.ExposureProgram:
                    var exposureProgram = GetShortValue(tag);
                    if (exposureProgram == null)
                        continue;
                    exifData.ExposureProgram = (ExifExposureProgram)exposureProgram.Value;
				    break;
                case ExifProperties.ExposureTime:
                    var exposureTime = GetRationalValue(tag);
                    if (exposureTime == null)
                        continue;
                    exifData.ExposureTime = exposureTime;
                    break;
                case ExifProperties.FNumber:
                    var fNumber = GetRationalValue(tag);
                    if (fNumber == null)
                        continue;
                    exifData.FNumber = fNumber;
                    break;
                case ExifProperties.PhotographicSensitivity:
                    // Setting range to false accepts only code 4, which is the encoding
                    // WriteExifTags forces for this and the other sensitivity fields.
                    var photographicSensitivity = GetLongValue(tag, false);
                    if (photographicSensitivity == null)
                        continue;
                    exifData.PhotographicSensitivity = photographicSensitivity.Value;
				    break;
                case ExifProperties.OECF:
                    var oecfValue = GetUndefinedValue(tag);
                    if (oecfValue == null)
                        continue;
                    exifData.OECF = oecfValue;
				    break;
                case ExifProperties.SpectralSensitivity:
                    var spectralSensitivity = GetAsciiValue(tag);
                    if (spectralSensitivity == null)
                        continue;
                    exifData.SpectralSensitivity = spectralSensitivity;
				    break;
                case ExifProperties.ApertureValue:
                    var apertureValue = GetRationalValue(tag);
                    if (apertureValue == null)
                        continue;
                    exifData.ApertureValue = apertureValue;
                    break;
                case ExifProperties.BrightnessValue:
                    // Signed rationals need code 10. A tag written with the unsigned rational code
                    // 5 is skipped here.
                    var brightnessValue = GetSRationalValue(tag);
                    if (brightnessValue == null)
                        continue;
                    exifData.BrightnessValue = brightnessValue;
                    break;
                case ExifProperties.ComponentsConfiguration:
                    var componentsConfiguration = GetUndefinedValue(tag);
                    if (componentsConfiguration == null)
                        continue;
                    exifData.ComponentsConfiguration = componentsConfiguration;
                    break;
                case ExifProperties.CompressedBitsPerPixel:
                    var compressedBitsPerPixel = GetRationalValue(tag);
                    if (compressedBitsPerPixel == null)
                        continue;
                    exifData.CompressedBitsPerPixel = compressedBitsPerPixel;
                    break;
                case ExifProperties.DateTimeDigitized:
                    var dateTimeDigitized = GetAsciiValue(tag);
                    if (dateTimeDigitized == null)
                        continue;
                    exifData.DateTimeDigitized = dateTimeDigitized;
                    break;
                case ExifProperties.DateTimeOriginal:
                    var dateTimeOriginal = GetAsciiValue(tag);
                    if (dateTimeOriginal == null)
                        continue;
                    exifData.DateTimeOriginal = dateTimeOriginal;
                    break;
                case ExifProperties.ExifVersion:
                    var exifVersion = GetUndefinedValue(tag);
                    if (exifVersion == null)
                        continue;
                    exifData.ExifVersion = exifVersion;
                    break;
                case ExifProperties.ExposureBiasValue:
                    var exposureBiasValue = GetSRationalValue(tag);
                    if (exposureBiasValue == null)
                        continue;
                    exifData.ExposureBiasValue = exposureBiasValue;
                    break;
                case ExifProperties.Flash:
                    var flash = GetShortValue(tag);
                    if (flash == null)
                        continue;
                    exifData.Flash = (ExifFlash)flash.Value;
                    break;
                case ExifProperties.FocalLength:
                    var focalLength = GetRationalValue(tag);
                    if (focalLength == null)
                        continue;
                    exifData.FocalLength = focalLength;
                    break;
                case ExifProperties.ISOSpeed:
                    var isoSpeed = GetLongValue(tag, false);
                    if (isoSpeed == null)
                        continue;
                    exifData.ISOSpeed = isoSpeed.Value;
                    break;
                case ExifProperties.ISOSpeedLatitudeYYY:
                    var isoSpeedLatitudeYyy = GetLongValue(tag, false);
                    if (isoSpeedLatitudeYyy == null)
                        continue;
                    exifData.ISOSpeedLatitudeYYY = isoSpeedLatitudeYyy.Value;
                    break;
                case ExifProperties.ISOSpeedLatitudeZZZ:
                    var isoSpeedLatitudeZzz = GetLongValue(tag, false);
                    if (isoSpeedLatitudeZzz == null)
                        continue;
                    exifData.ISOSpeedLatitudeZZZ = isoSpeedLatitudeZzz.Value;
                    break;
                case ExifProperties.LightSource:
                    var lightSource = GetShortValue(tag);
                    if (lightSource == null)
                        continue;
                    exifData.LightSource = (ExifLightSource)lightSource.Value;
                    break;
                case ExifProperties.MaxApertureValue:
                    var maxApertureValue = GetRationalValue(tag);
                    if (maxApertureValue == null)
                        continue;
                    exifData.MaxApertureValue = maxApertureValue;
                    break;
                case ExifProperties.MeteringMode:
                    var meteringMode = GetShortValue(tag);
                    if (meteringMode == null)
                        continue;
                    exifData.MeteringMode = (ExifMeteringMode)meteringMode.Value;
                    break;
                case ExifProperties.RecommendedExposureIndex:
                    var recommendedExposureIndex = GetLongValue(tag, false);
                    if (recommendedExposureIndex == null)
                        continue;
                    exifData.RecommendedExposureIndex = recommendedExposureIndex.Value;
                    break;
                case ExifProperties.SensitivityType:
                    var sensitivityType = GetShortValue(tag);
                    if (sensitivityType == null)
                        continue;
                    exifData.SensitivityType = sensitivityType.Value;
                    break;
                case ExifProperties.ShutterSpeedValue:
                    var shutterSpeedValue = GetSRationalValue(tag);
                    if (shutterSpeedValue == null)
                        continue;
                    exifData.ShutterSpeedValue = shutterSpeedValue;
                    break;
                case ExifProperties.StandardOutputSensitivity:
                    var standardOutputSensitivity = GetLongValue(tag, false);
                    if (standardOutputSensitivity == null)
                        continue;
                    exifData.StandardOutputSensitivity = standardOutputSensitivity.Value;
                    break;
                case ExifProperties.SubjectArea:
                    // Keeps every 16-bit element of the tag, so a subject area given as two, three
                    // or four numbers arrives with the same count.
                    var subjectArea = GetShortArray(tag);
                    if (subjectArea == null)
                        continue;
                    exifData.SubjectArea = subjectArea;
                    break;
                case ExifProperties.SubjectDistance:
                    var subjectDistance = GetRationalValue(tag);
                    if (subjectDistance == null)
                        continue;
                    exifData.SubjectDistance = subjectDistance;
                    break;
                case ExifProperties.BodySerialNumber:
                    var bodySerialNumber = GetAsciiValue(tag);
                    if (bodySerialNumber == null)
                        continue;
                    exifData.BodySerialNumber = bodySerialNumber;
                    break;
                case ExifProperties.CFAPattern:
                    var cfaPattern = GetUndefinedValue(tag);
                    if (cfaPattern == null)
                        continue;
                    exifData.CFAPattern = cfaPattern;
                    break;
                case ExifProperties.CameraOwnerName:
                    var cameraOwnerName = GetAsciiValue(tag);
                    if (cameraOwnerName == null)
                        continue;
                    exifData.CameraOwnerName = cameraOwnerName;
                    break;
                case ExifProperties.ColorSpace:
                    var colorSpace = GetShortValue(tag);
                    if (colorSpace == null)
                        continue;
                    exifData.ColorSpace = (ExifColorSpace)colorSpace.Value;
                    break;
                case ExifProperties.Contrast:
                    var contrast = GetShortValue(tag);
                    if (contrast == null)
                        continue;
                    exifData.Contrast = (ExifContrast)contrast.Value;
                    break;
                case ExifProperties.CustomRendered:
                    var customRendered = GetShortValue(tag);
                    if (customRendered == null)
                        continue;
                    exifData.CustomRendered = (ExifCustomRendered)customRendered.Value;
                    break;
                case ExifProperties.DeviceSettingDescription:
                    var deviceSettingDescription = GetUndefinedValue(tag);
                    if (deviceSettingDescription == null)
                        continue;
                    exifData.DeviceSettingDescription = deviceSettingDescription;
                    break;
                case ExifProperties.DigitalZoomRatio:
                    var digitalZoomRatio = GetRationalValue(tag);
                    if (digitalZoomRatio == null)
                        continue;
                    exifData.DigitalZoomRatio = digitalZoomRatio;
                    break;
                case ExifProperties.ExposureIndex:
                    var exposureIndex = GetRationalValue(tag);
                    if (exposureIndex == null)
                        continue;
                    exifData.ExposureIndex = exposureIndex;
                    break;
                case ExifProperties.ExposureMode:
                    var exposureMode = GetShortValue(tag);
                    if (exposureMode == null)
                        continue;
                    exifData.ExposureMode = (ExifExposureMode)exposureMode.Value;
                    break;
                case ExifProperties.FileSource:
                    var fileSource = GetUndefinedValue(tag);
                    // Like GPSAltitudeRef, only the first byte is used, and an empty payload is
                    // skipped before indexing.
                    if ((fileSource == null) || (fileSource.Length == 0))
                        continue;
                    exifData.FileSource = (ExifFileSource)fileSource[0];
                    break;
                case ExifProperties.FlashEnergy:
                    var flashEnergy = GetRationalValue(tag);
                    if (flashEnergy == null)
                        continue;
                    exifData.FlashEnergy = flashEnergy;
                    break;
                case ExifProperties.FlashpixVersion:
                    var flashpixVersion = GetUndefinedValue(tag);
                    if (flashpixVersion == null)
                        continue;
                    exifData.FlashpixVersion = flashpixVersion;
                    break;
                case ExifProperties.FocalLengthIn35MmFilm:
                    var focalLengthIn35MmFilm = GetShortValue(tag);
                    if (focalLengthIn35MmFilm == null)
                        continue;
                    exifData.FocalLengthIn35MmFilm = focalLengthIn35MmFilm.Value;
                    break;
                case ExifProperties.FocalPlaneResolutionUnit:
                    var focalPlaneResolutionUnit = GetShortValue(tag);
                    if (focalPlaneResolutionUnit == null)
                        continue;
                    exifData.FocalPlaneResolutionUnit = (ExifUnit)focalPlaneResolutionUnit.Value;
                    break;
                case ExifProperties.FocalPlaneXResolution:
                    var focalPlaneXResolution = GetRationalValue(tag);
                    if (focalPlaneXResolution == null)
                        continue;
                    exifData.FocalPlaneXResolution = focalPlaneXResolution;
                    break;
                case ExifProperties.FocalPlaneYResolution:
                    var focalPlaneYResolution = GetRationalValue(tag);
                    if (focalPlaneYResolution == null)
                        continue;
                    exifData.FocalPlaneYResolution = focalPlaneYResolution;
                    break;
                case ExifProperties.GainControl:
                    var gainControl = GetShortValue(tag);
                    if (gainControl == null)
                        continue;
                    exifData.GainControl = (ExifGainControl)gainControl.Value;
                    break;
                case ExifProperties.Gamma:
                    var gamma = GetRationalValue(tag);
                    if (gamma == null)
                        continue;
                    exifData.Gamma = gamma;
                    break;
                case ExifProperties.ImageUniqueID:
                    var imageUniqueId = GetAsciiValue(tag);
                    if (imageUniqueId == null)
                        continue;
                    exifData.ImageUniqueID = imageUniqueId;
                    break;
                case ExifProperties.LensMake:
                    var lensMake = GetAsciiValue(tag);
                    if (lensMake == null)
                        continue;
                    exifData.LensMake = lensMake;
                    break;
                case ExifProperties.LensModel:
                    var lensModel = GetAsciiValue(tag);
                    if (lensModel == null)
                        continue;
                    exifData.LensModel = lensModel;
                    break;
                case ExifProperties.LensSerialNumber:
                    var lensSerialNumber = GetAsciiValue(tag);
                    if (lensSerialNumber == null)
                        continue;
                    exifData.LensSerialNumber = lensSerialNumber;
                    break;
                case ExifProperties.LensSpecification:
                    var lensSpecification = GetRationalArray(tag);
                    if (lensSpecification == null)
                        continue;
                    exifData.LensSpecification = lensSpecification;
                    break;
                case ExifProperties.MakerNote:
                    var makerNote = GetUndefinedValue(tag);
                    if (makerNote == null)
                        continue;
                    exifData.MakerNoteRawData = makerNote;
                    break;
                case ExifProperties.PixelXDimension:
                    // Setting range to true accepts the 16-bit form that WriteExifTags uses below
                    // 65535 as well as the 32-bit form.
                    var pixelXDimension = GetLongValue(tag, true);
                    if (pixelXDimension == null)
                        continue;
                    exifData.PixelXDimension = pixelXDimension.Value;
                    break;
                case ExifProperties.PixelYDimension:
                    var pixelYDimension = GetLongValue(tag, true);
                    if (pixelYDimension == null)
                        continue;
                    exifData.PixelYDimension = pixelYDimension.Value;
                    break;
                case ExifProperties.RelatedSoundFile:
                    var relatedSoundFile = GetAsciiValue(tag);
                    if (relatedSoundFile == null)
                        continue;
                    exifData.RelatedSoundFile = relatedSoundFile;
                    break;
                case ExifProperties.Saturation:
                    var saturation = GetShortValue(tag);
                    if (saturation == null)
                        continue;
                    exifData.Saturation = (ExifSaturation)saturation.Value;
                    break;
                case ExifProperties.SceneCaptureType:
                    var sceneCaptureType = GetShortValue(tag);
                    if (sceneCaptureType == null)
                        continue;
                    exifData.SceneCaptureType = (ExifSceneCaptureType)sceneCaptureType.Value;
                    break;
                case ExifProperties.SceneType:
                    var sceneType = GetUndefinedValue(tag);
                    // SceneType takes the first byte only; any further bytes are ignored.
                    if ((sceneType == null) || (sceneType.Length == 0))
                        continue;
                    exifData.SceneType = sceneType[0];
                    break;
                case ExifProperties.SensingMethod:
                    var sensingMethod = GetShortValue(tag);
                    if (sensingMethod == null)
                        continue;
                    exifData.SensingMethod = (ExifSensingMethod)sensingMethod.Value;
                    break;
                case ExifProperties.Sharpness:
                    var sharpness = GetShortValue(tag);
                    if (sharpness == null)
                        continue;
                    exifData.Sharpness = sharpness.Value;
                    break;
                case ExifProperties.SpatialFrequencyResponse:
                    var spatialFrequencyResponse = GetUndefinedValue(tag);
                    if (spatialFrequencyResponse == null)
                        continue;
                    exifData.SpatialFrequencyResponse = spatialFrequencyResponse;
                    break;
                case ExifProperties.SubjectDistanceRange:
                    var subjectDistanceRange = GetShortValue(tag);
                    if (subjectDistanceRange == null)
                        continue;
                    exifData.SubjectDistanceRange = (ExifSubjectDistanceRange)subjectDistanceRange.Value;
                    break;
                case ExifProperties.SubjectLocation:
                    var subjectLocation = GetShortArray(tag);
                    if (subjectLocation == null)
                        continue;
                    exifData.SubjectLocation = subjectLocation;
                    break;
                case ExifProperties.SubsecTime:
                    var subsecTime = GetAsciiValue(tag);
                    if (subsecTime == null)
                        continue;
                    exifData.SubsecTime = subsecTime;
                    break;
                case ExifProperties.SubsecTimeDigitized:
                    var subsecTimeDigitized = GetAsciiValue(tag);
                    if (subsecTimeDigitized == null)
                        continue;
                    exifData.SubsecTimeDigitized = subsecTimeDigitized;
                    break;
                case ExifProperties.SubsecTimeOriginal:
                    var subsecTimeOriginal = GetAsciiValue(tag);
                    if (subsecTimeOriginal == null)
                        continue;
                    exifData.SubsecTimeOriginal = subsecTimeOriginal;
                    break;
                case ExifProperties.UserComment:
                    var userComment = GetUndefinedValue(tag);
                    if (userComment == null)
                        continue;
                    // The whole payload is decoded as ASCII, so a trailing zero byte, if present,
                    // stays in the string as a '\0' character.
                    exifData.UserComment = Encoding.ASCII.GetString(userComment);
                    break;
                case ExifProperties.WhiteBalance:
                    var whiteBalance = GetShortValue(tag);
                    if (whiteBalance == null)
                        continue;
                    exifData.WhiteBalance = (ExifWhiteBalance)whiteBalance.Value;
                    break;
				default:
				    break;
			}
		}
	}

    /// <summary>
    /// Encodes the string as ASCII followed by a zero byte, with type code 2. SecondIndex is the
    /// byte count including that zero: "abc" becomes 4 bytes with SecondIndex 4. A null string adds
    /// nothing, while an empty string still adds a one-byte tag.
    /// </summary>
    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, string tiffTagValue)
	{
		if (tiffTagValue != null)
		{
			byte[] value = Encoding.ASCII.GetBytes(tiffTagValue + "\0");
            var tag = new ItemData();
            tag.SetFirstIndex((ushort)tagId);
            tag.SetFlags(2);
            tag.SetSecondIndex(value.Length);
            tag.SetPayload(value);
            tags.Add(tag);
		}
	}

    private static string GetAsciiValue(ItemData tag)
	{
		// Besides the type code, only the payload is checked for null. SecondIndex is not
		// validated before the subtraction below.
		if ((ushort)tag.GetFlags() == 2 && tag.GetPayload() != null)
		{
			// Decodes SecondIndex − 1 bytes, dropping the terminator that AddTag appended.
			// SecondIndex 4 with bytes 'a','b','c',0 yields "abc". The count comes from
			// SecondIndex, not from the payload length.
			var value = Encoding.ASCII.GetString(tag.GetPayload(), 0, tag.GetSecondIndex() - 1);
			return value;
		}

		// no info
		return null;
	}

    /// <summary>
    /// Stores bytes with type code 1. Cloning the input means later changes to the caller's array
    /// do not change the tag. A zero-length array still produces a tag with SecondIndex 0.
    /// </summary>
    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, byte[] tiffTagValue)
	{
		if (tiffTagValue != null)
		{
			byte[] copy = (byte[])tiffTagValue.Clone();
            var tag = new ItemData();
            tag.SetFirstIndex((ushort)tagId);
            tag.SetFlags(1);
            tag.SetSecondIndex(tiffTagValue.Length);
            tag.SetPayload(copy);
            tags.Add(tag);
		}
	}

    private static byte[] GetByteValue(ItemData tag)
	{
		if ((ushort)tag.GetFlags() == 1 && tag.GetPayload() != null)
		{
			// Returns a copy of the whole payload, so callers can keep or change it without
			// affecting the tag.
			var value = (byte[])tag.GetPayload().Clone();
			return value;
		}
		// no info
		return null;
	}

    /// <summary>
    /// Zero is treated as unset and dropped. A nonzero value becomes a one-element ushort array
    /// with code 3, so the enum fields cast to ushort emit nothing at their default.
    /// </summary>
    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, ushort tiffTagValue)
	{
		if (tiffTagValue != 0)
            AddTag(tags, tagId, new[] { tiffTagValue });
	}

    private static System.Nullable<ushort> GetShortValue(ItemData tag)
	{
		// The positive SecondIndex check comes before indexing, so an empty tag returns null
		// instead of reading element 0.
		if ((ushort)tag.GetFlags() == 3 && tag.GetPayload() != null && tag.GetSecondIndex() > 0)
		{
            // Returns the first 16-bit element; any further elements are ignored.
            return new System.Nullable<ushort>(GetShortArray(tag)[0]);
		}
		// no info
		return null;
	}

    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, ushort[] tiffTagValue)
	{			
		if (tiffTagValue != null)
		{
			// Buffer.BlockCopy copies raw memory, so each ushort takes two bytes in the machine's
			// native byte order, and SecondIndex is twice the element count. For example, {3, 8}
			// gives 4 bytes with SecondIndex 4.
			var bytearr = new byte[tiffTagValue.Length * 2];
            Buffer.BlockCopy(tiffTagValue, 0, bytearr, 0, bytearr.Length);
            var tag = new ItemData();
            tag.SetFirstIndex((ushort)tagId);
            tag.SetFlags(3);
            tag.SetSecondIndex(bytearr.Length);
            tag.SetPayload(bytearr);
            tags.Add(tag);
		}
	}

    private static ushort[] GetShortArray(ItemData tag)
	{
		if ((ushort)tag.GetFlags() == 3 && tag.GetPayload() != null && tag.GetSecondIndex() > 0)
		{
			// The element count is SecondIndex/2, rounded down. BlockCopy then copies SecondIndex
			// bytes, so SecondIndex is expected to be even and no larger than the payload;
			// otherwise it throws ArgumentException.
			var value = new ushort[tag.GetSecondIndex() / 2];
            Buffer.BlockCopy(tag.GetPayload(), 0, value, 0, tag.GetSecondIndex());
			return value;
		}
		// no info
		return null;
	}

    /// <summary>
    /// Chooses the encoding for a 32-bit value. With ushortType set, values below 65535 are written
    /// as one 16-bit element with code 3, and larger ones as one 32-bit element with code 4.
    /// Without it, code 4 is always used. Zero is dropped in both cases.
    /// </summary>
    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, uint tiffTagValue, bool ushortType)
	{
		if (tiffTagValue != 0)
		{
			if (ushortType)
			{
				// The test is strictly below 65535, so 65535 itself is written as a 32-bit value
				// even though it would fit in a ushort.
				if (tiffTagValue < 65535)
				{
					AddTag(tags, tagId, new[] { (ushort)tiffTagValue });
					return;
				}
			}

			AddTag(tags, tagId, new[] { tiffTagValue });
		}
	}

    /// <summary>
    /// Reads the first element of a 16-bit or 32-bit tag. When range is true it accepts code 4 or
    /// code 3. When range is false it accepts only code 4. Any other code, a null payload or a zero
    /// SecondIndex gives null.
    /// </summary>
    private static System.Nullable<uint> GetLongValue(ItemData tag, bool range)
	{
		if (tag.GetPayload() != null && tag.GetSecondIndex() > 0)
		{
			if (range)
			{
				if ((ushort)tag.GetFlags() == 4)
				{
                    return new System.Nullable<uint>(GetLongArray(tag)[0]);
				}
				else if ((ushort)tag.GetFlags() == 3)
				{
					// The ushort is widened implicitly to a nullable uint, so a stored 4000
					// returns 4000.
					return GetShortArray(tag)[0];
				}
			}
			else
			{
				if ((ushort)tag.GetFlags() == 4)
				{
                    return new System.Nullable<uint>(GetLongArray(tag)[0]);
				}
			}
		}
		return null;
	}

    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, uint[] tiffTagValue)
	{
		if (tiffTagValue != null)
		{
			// Each uint takes four bytes in native byte order with code 4, so two values give
			// SecondIndex 8.
			var bytearr = new byte[tiffTagValue.Length * 4];
            Buffer.BlockCopy(tiffTagValue, 0, bytearr, 0, bytearr.Length);
            var tag = new ItemData();
            tag.SetFirstIndex((ushort)tagId);
            tag.SetFlags(4);
            tag.SetSecondIndex(bytearr.Length);
            tag.SetPayload(bytearr);
            tags.Add(tag);
		}
	}

    private static uint[] GetLongArray(ItemData tag)
	{
		if ((ushort)tag.GetFlags() == 4 && tag.GetPayload() != null && tag.GetSecondIndex() > 0)
		{
			// As with the 16-bit reader, the count is SecondIndex/4, rounded down, and the full
			// SecondIndex bytes are copied. SecondIndex should therefore be a multiple of four and
			// within the payload.
			uint[] data = new uint[tag.GetSecondIndex() / 4];
            Buffer.BlockCopy(tag.GetPayload(), 0, data, 0, tag.GetSecondIndex());
			return data;
		}
		return null;
	}

    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, TiffRational tiffTagValue)
	{
		if (tiffTagValue != null)
		{
            // A single rational is written as a one-element array, so it shares the array layout
            // and code 5.
            AddTag(tags, tagId, new[] { tiffTagValue });
		}
    }

    private static TiffRational GetRationalValue(ItemData tag)
	{
		if ((ushort)tag.GetFlags() == 5 && tag.GetPayload() != null && tag.GetSecondIndex() > 0)
		{
            // Returns the first rational. If SecondIndex is positive but below 8, the pair array
            // is empty.
            return GetRationalArray(tag)[0];
		}
		// no info
		return null;
	}

    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, TiffRational[] tiffTagValue)
	{
		if (tiffTagValue != null)
		{
			// Each rational becomes its Nominator followed by its Denominator, as two uints of 4
			// bytes each under code 5. For example, {1/3, 72/1} gives uints 1, 3, 72, 1, which is
			// 16 bytes with SecondIndex 16.
			var numbers = new uint[tiffTagValue.Length * 2];
			for (var i = 0; i < tiffTagValue.Length; i++)
			{
				numbers[2 * i] = tiffTagValue[i].Nominator;
				numbers[2 * i + 1] = tiffTagValue[i].Denominator;
			}

			var bytearr = new byte[numbers.Length * 4];

            Buffer.BlockCopy(numbers, 0, bytearr, 0, bytearr.Length);
            var tag = new ItemData();
            tag.SetFirstIndex((ushort)tagId);
            tag.SetFlags(5);
            tag.SetSecondIndex(bytearr.Length);
            tag.SetPayload(bytearr);
            tags.Add(tag);
		}
	}

    private static TiffRational[] GetRationalArray(ItemData tag)
	{
		if ((ushort)tag.GetFlags() == 5 && tag.GetPayload() != null && tag.GetSecondIndex() > 0)
		{
			// Copies only whole uints (SecondIndex/4, rounded down) and then pairs them, so a
			// trailing unpaired uint is dropped. For example, SecondIndex 20 gives 5 uints and 2
			// rationals, and the fifth uint is ignored.
			uint[] data = new uint[tag.GetSecondIndex() / 4];
            Buffer.BlockCopy(tag.GetPayload(), 0, data, 0, data.Length * 4);

			TiffRational[] value = new TiffRational[data.Length / 2];
			for (int i = 0; i < value.Length; i++)
				value[i] = new TiffRational(data[2 * i], data[2 * i + 1]);

			return value;
		}
		return null;
	}

    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, TiffSRational tiffTagValue)
	{
		if (tiffTagValue != null)
		{
            // A single signed rational is wrapped in a one-element array so it shares the code 10
            // layout.
            AddTag(tags, tagId, new[] { tiffTagValue });
		}
	}

    private static TiffSRational GetSRationalValue(ItemData tag)
	{
		// Only code 10 is accepted, so an unsigned rational tag with the same id is ignored.
		if ((ushort)tag.GetFlags() == 10 && tag.GetPayload() != null && tag.GetSecondIndex() > 0)
		{
            return GetSRationalArray(tag)[0];
		}
		// no info
		return null;
	}

    private static void AddTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, TiffSRational[] tiffTagValue)
	{
		if (tiffTagValue != null)
		{
			// Same layout as the unsigned version but with signed ints and code 10, so a value of
			// −1/3 is stored as the ints −1 and 3, 8 bytes in all.
			var numbers = new int[tiffTagValue.Length * 2];
			for (int i = 0; i < tiffTagValue.Length; i++)
			{
				numbers[2 * i] = tiffTagValue[i].Nominator;
				numbers[2 * i + 1] = tiffTagValue[i].Denominator;
			}

			var bytearr = new byte[numbers.Length * 4];

            Buffer.BlockCopy(numbers, 0, bytearr, 0, bytearr.Length);

            var tag = new ItemData();
            tag.SetFirstIndex((ushort)tagId);
            tag.SetFlags(10);
            tag.SetSecondIndex(bytearr.Length);
            tag.SetPayload(bytearr);
            tags.Add(tag);
		}
	}

    private static TiffSRational[] GetSRationalArray(ItemData tag)
	{
		if ((ushort)tag.GetFlags() == 10 && tag.GetPayload() != null && tag.GetSecondIndex() > 0)
		{
			// Whole ints are copied and then paired in the same way as GetRationalArray, with an
			// odd trailing int dropped.
			int[] data = new int[tag.GetSecondIndex() / 4];
            Buffer.BlockCopy(tag.GetPayload(), 0, data, 0, data.Length * 4);

			TiffSRational[] value = new TiffSRational[data.Length / 2];
			for (int i = 0; i < value.Length; i++)
				value[i] = new TiffSRational(data[2 * i], data[2 * i + 1]);

			return value;
		}
		return null;
	}

    /// <summary>
    /// Identical to the byte overload of AddTag except for code 7. The readers rely on that code to
    /// tell opaque Exif fields from plain byte arrays.
    /// </summary>
    private static void AddUndefinedTag(System.Collections.Generic.List<ItemData> tags, ExifProperties tagId, byte[] tiffTagValue)
	{
		if (tiffTagValue != null)
		{
			byte[] copy = (byte[])tiffTagValue.Clone();
            var tag = new ItemData();
            tag.SetFirstIndex((ushort)tagId);
            tag.SetFlags(7);
            tag.SetSecondIndex(tiffTagValue.Length);
            tag.SetPayload(copy);
            tags.Add(tag);
		}
	}

    private static byte[] GetUndefinedValue(ItemData tag)
	{
		// Unlike GetByteValue, this needs a positive SecondIndex. It returns a copy of the whole
		// payload rather than only the first SecondIndex bytes.
		if ((ushort)tag.GetFlags() == 7 && tag.GetPayload() != null && tag.GetSecondIndex() > 0)
		{
            return (byte[])tag.GetPayload().Clone();
		}
		// no info
		return null;
	}
}
