/*
 * Rewrites the metadata of a raw image file into a second, modified stream, while reading
 * positions and entries from the original data stream. CreateStream copies the 16-byte header,
 * then walks the TIFF, EXIF and maker-note directories, each maker-note sub-block, the
 * interoperability and GPS directories, and three further directories whose link fields it
 * rewrites. Directory walks read 12-byte entries, relocate out-of-line value offsets and write the
 * package's current value for each tag they know; sub-block walks write fields at fixed or
 * per-field widths from the block's start. Every edit removes and then inserts bytes at a
 * position, and the mapping table records each change in length so MapOffset can translate later
 * data-stream positions. A shift only affects translations made after it is recorded, so the order
 * of calls in CreateStream matters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Formats.Raw.Cr2;
using GalnoRas.Metadata.Formats.Raw.Tag;

sealed class Cr2PackageWriter : Cr2RawContainer
{
    /// <summary>
    /// Records every change in length made to the modified stream: the key is the data-stream
    /// position where bytes were removed or added, and the value is the signed change. MapOffset
    /// sums these to translate positions, and AddMapping is the only writer, so each key can be
    /// recorded only once. The attribute hides the field from debugger variable windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<uint, long> mapping;

    /// <summary>
    /// The base receives offset minus length, computed in uint, in place of the two separate
    /// values; the other arguments pass straight through.
    /// </summary>
    public Cr2PackageWriter(bool autoDispose, Stream stream, Stream modifiedStream, uint offset, uint length, Cr2Package package)
        : base(autoDispose, stream, modifiedStream, (offset - length), package)
    {
        // Starts empty, so until the first shift is recorded MapOffset returns every position
        // unchanged.
        mapping = new Dictionary<uint, long>();
    }

    /// <summary>
    /// Reports the container as open on every call, without checking either stream.
    /// </summary>
    public override bool GetIsOpen()
    {
        return true;
    }

    /// <summary>
    /// Runs the whole rewrite and returns the modified stream. Each walk translates positions with
    /// the shifts recorded so far, so the GPS removal must come first, and every later walk sees
    /// all shifts added before it, including those from strings that grew.
    /// </summary>
    protected override Stream CreateStream()
    {
        // Position of the first TIFF directory; the header walk and the TIFF directory walk both
        // start here, directly after the 16 copied header bytes.
        long headerSize = 16L;
        // Cr2 file header
        new TiffFile(GetDataStream(), 0L, GetByteOrder());
        int offset = 0;
        int count = 16;

        // Copying the header goes through the translating helpers, but with an empty shift table
        // position 0 stays 0, so bytes 0 to 15 of the modified stream become a copy of the data
        // stream's. The read also leaves the data stream just past those 16 bytes, which is where
        // the header walk reads its entry count.
        GetDataStream().Position = offset;
        byte[] bytes = GetStreamHandler().ReadBytes(GetDataStream(), count);
        RemoveBytes(GetModifiedStream(), offset, count);
        InsertBytes(GetModifiedStream(), offset, bytes);

        GetModifiedStream().Position = offset;
        bytes = GetStreamHandler().ReadBytes(GetModifiedStream(), count);

        // The header walk comes before any directory walk: when the GPS directory is to be
        // dropped, it removes that directory and its pointer entry and records both shifts, so
        // every later translation accounts for them.
        Map(headerSize, GetHeader());
        // The TIFF directory walk sets the data stream back to 16 itself, because the header walk
        // has moved it past the entries it scanned.
        Map((int)headerSize, GetHeader().RawTiffTagPackage);

        // The EXIF and maker-note pointers are data-stream positions taken from the parsed
        // packages; the directory walks read the data stream there and translate only when they
        // write.
        long exif = GetHeader().RawTiffTagPackage.EXIF;

        Map((int)exif, GetHeader().RawTiffTagPackage.RawExifTagPackage);

        long makerNote = GetHeader().RawTiffTagPackage.RawExifTagPackage.MakerNote;

        // The cast throws InvalidCastException when the maker-note package is of another type,
        // before any sub-block is touched.
        Cr2MakerNotePackage package = (Cr2MakerNotePackage)GetHeader().RawTiffTagPackage.RawExifTagPackage.RawMakerNotePackage;
        Map((int)makerNote, package);

        // Each sub-block pointer is translated once here, so every sub-block writer gets a
        // modified-stream position and writes through GetStreamHandler() with no further mapping.
        // The writers return at once on a null package.
        exif = MapOffset(package.CameraSettings);
        Map((int)exif, package.Cr2CameraSettingsPackage);

        exif = MapOffset(package.Cr2FocalLength);
        Map((int)exif, package.Cr2FocalLengthPackage);

        exif = MapOffset(package.Cr2ShotInfo);
        Map((int)exif, package.Cr2ShotInfoPackage);

        exif = MapOffset(package.Cr2Panorama);
        Map((int)exif, package.Cr2PanoramaPackage);

        exif = MapOffset(package.Cr2MovieInfo);
        Map((int)exif, package.Cr2MovieInfoPackage);

        // AF info, Functions2 and VignettingCorr2 come through getter methods instead of
        // properties, but they follow the same translate-then-write pattern as the other
        // sub-blocks.
        exif = MapOffset(package.GetAFInfo());
        Map((int)exif, package.GetAFInfoPackage());

        exif = MapOffset(package.Cr2AFInfo2);
        Map((int)exif, package.Cr2AFInfo2Package);

        exif = MapOffset(package.Cr2WBInfo);
        Map((int)exif, package.Cr2WBInfoPackage);

        exif = MapOffset(package.Cr2TimeInfo);
        Map((int)exif, package.Cr2TimeInfoPackage);

        exif = MapOffset(package.Cr2AFInfo3);
        Map((int)exif, package.Cr2AFInfo3Package);

        exif = MapOffset(package.Cr2Functions1D);
        Map((int)exif, package.Cr2Functions1DPackage);

        exif = MapOffset(package.Cr2PersonalFuncs);
        Map((int)exif, package.Cr2PersonalFuncsPackage);

        exif = MapOffset(package.Cr2PersonalFuncValues);
        Map((int)exif, package.Cr2PersonalFuncValuesPackage);

        exif = MapOffset(package.Cr2FileInfo);
        Map((int)exif, package.Cr2FileInfoPackage);

        exif = MapOffset(package.Cr2CropInfo);
        Map((int)exif, package.Cr2CropInfoPackage);

        exif = MapOffset(package.GetFunctions2());
        Map((int)exif, package.GetFunctions2Package());

        exif = MapOffset(package.Cr2AspectInfo);
        Map((int)exif, package.Cr2AspectInfoPackage);

        exif = MapOffset(package.Cr2Processing);
        Map((int)exif, package.Cr2ProcessingPackage);

        exif = MapOffset(package.Cr2ColorBalance);
        Map((int)exif, package.Cr2ColorBalancePackage);

        exif = MapOffset(package.Cr2ModifiedInfo);
        Map((int)exif, package.Cr2ModifiedInfoPackage);

        exif = MapOffset(package.Cr2SensorInfo);
        Map((int)exif, package.Cr2SensorInfoPackage);

        exif = MapOffset(package.Cr2ColorInfo);
        Map((int)exif, package.Cr2ColorInfoPackage);

        exif = MapOffset(package.Cr2AFMicroAdj);
        Map((int)exif, package.Cr2AFMicroAdjPackage);

        exif = MapOffset(package.GetVignettingCorr2());
        Map((int)exif, package.GetVignettingCorr2Package());

        exif = MapOffset(package.Cr2LightingOpt);
        Map((int)exif, package.Cr2LightingOptPackage);

        exif = MapOffset(package.Cr2MultiExp);
        Map((int)exif, package.Cr2MultiExpPackage);

        exif = MapOffset(package.Cr2LogInfo);
        Map((int)exif, package.Cr2LogInfoPackage);

        exif = MapOffset(package.Cr2AFConfig);
        Map((int)exif, package.Cr2AFConfigPackage);

        // These two walks translate the directory position themselves. When the header walk
        // removed the GPS directory, GpsIfdPackage is null and the GPS call returns at once, so
        // nothing is written into the removed range.
        Map((int)GetHeader().RawTiffTagPackage.RawExifTagPackage.InteroperabilityIFDPointer, GetHeader().RawTiffTagPackage.RawExifTagPackage.InteroperabilityIFDPointerPackage);
        Map((int)GetHeader().RawTiffTagPackage.GpsIfd, GetHeader().RawTiffTagPackage.GpsIfdPackage);

        // IFD1's new position is written into the 4-byte link field found at GetExifOffset(). Both
        // positions are translated here. For example, with IFD1 at 5000 in the data stream and a
        // single shift {800: -40}, the value written is 4960.
        long nextIFDOffset = MapOffset(GetHeader().RawTiffTagPackage.RawIFD1Package.GetCachedValue());
        long nextIFDOffsetOld = MapOffset(GetHeader().RawTiffTagPackage.GetExifOffset());

        // The stream handler is called directly because nextIFDOffsetOld is already a
        // modified-stream position; the RemoveBytes and InsertBytes helpers would translate it a
        // second time.
        GetStreamHandler().RemoveBytes(GetModifiedStream(), nextIFDOffsetOld, 4L);
        // Only the low four bytes of BitConverter's eight-byte encoding are inserted, in the
        // machine's byte order, replacing exactly the four bytes removed, so the stream keeps its
        // length.
        bytes = BitConverter.GetBytes(nextIFDOffset);
        GetStreamHandler().InsertBytes(GetModifiedStream(), nextIFDOffsetOld, new byte[] { bytes[0], bytes[1], bytes[2], bytes[3] });

        // The link above used only the shifts recorded so far; any shift this walk records affects
        // the IFD2 and IFD3 links computed next.
        Map((int)GetHeader().RawTiffTagPackage.RawIFD1Package.GetCachedValue(), GetHeader().RawTiffTagPackage.RawIFD1Package);

        // Same pattern for IFD2, whose translated position goes into the link field at
        // GetGpsOffset().
        nextIFDOffset = MapOffset(GetHeader().RawTiffTagPackage.RawIFD2Package.GetCachedValue());
        nextIFDOffsetOld = MapOffset(GetHeader().RawTiffTagPackage.GetGpsOffset());

        GetStreamHandler().RemoveBytes(GetModifiedStream(), nextIFDOffsetOld, 4L);
        bytes = BitConverter.GetBytes(nextIFDOffset);
        GetStreamHandler().InsertBytes(GetModifiedStream(), nextIFDOffsetOld, new byte[] { bytes[0], bytes[1], bytes[2], bytes[3] });

        Map((int)GetHeader().RawTiffTagPackage.RawIFD2Package.GetCachedValue(), GetHeader().RawTiffTagPackage.RawIFD2Package);

        // Same pattern for IFD3, linked from the field at GetThumbnailOffset().
        nextIFDOffset = MapOffset(GetHeader().RawTiffTagPackage.RawIFD3Package.GetCachedValue());
        nextIFDOffsetOld = MapOffset(GetHeader().RawTiffTagPackage.GetThumbnailOffset());

        GetStreamHandler().RemoveBytes(GetModifiedStream(), nextIFDOffsetOld, 4L);
        bytes = BitConverter.GetBytes(nextIFDOffset);
        GetStreamHandler().InsertBytes(GetModifiedStream(), nextIFDOffsetOld, new byte[] { bytes[0], bytes[1], bytes[2], bytes[3] });

        Map((int)GetHeader().RawTiffTagPackage.RawIFD3Package.GetCachedValue(), GetHeader().RawTiffTagPackage.RawIFD3Package);
        // The result is the container's own modified stream, now holding the rewritten metadata.
        return GetModifiedStream();
    }

    /// <summary>
    /// Drops the GPS directory from the output when the TIFF directory points to one but no GPS
    /// package was parsed. It removes the directory bytes, removes the GPS pointer entry from the
    /// first directory, and lowers that directory's entry count. The entry scan reads the data
    /// stream from its current position, which CreateStream leaves at location.
    /// </summary>
    private void Map(long location, Cr2Package package)
    {
        RawTiffTagPackage tiffTagPackage = package.RawTiffTagPackage;
        // A parsed GPS package is rewritten later by its own walk, and a zero pointer means there
        // is no directory to drop, so both cases leave the stream as it is.
        if (tiffTagPackage.GpsIfdPackage != null || tiffTagPackage.GpsIfd == 0)
        {
            return;
        }

        // The number of bytes removed is whatever GetTiffOffset() returns, and the same amount is
        // recorded as a negative shift keyed at the directory's position. Example: GpsIfd 800 and
        // a length of 40 make MapOffset(900) return 860, while MapOffset(800) stays 800.
        RemoveBytes(GetModifiedStream(), tiffTagPackage.GpsIfd, (long)package.RawTiffTagPackage.GetTiffOffset());
        // The removal happens before the shift is recorded; the strict comparison in MapOffset
        // would leave the directory's own position unmoved either way.
        AddMapping((uint)tiffTagPackage.GpsIfd, -(long)package.RawTiffTagPackage.GetTiffOffset());

        // Reads the first directory's entry count. Each read advances the data stream, so the loop
        // below meets the entries in order, 12 bytes apiece.
        int ifd = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        // look for the GPS entry of the first directory
        for (int i = 0; i < ifd; i++)
        {
            // Each entry is tag, type, count and a 4-byte value. Only the tag is kept; the other
            // reads just move past the rest of the 12 bytes.
            ushort tagID = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
            GetStreamHandler().ReadUInt16(GetDataStream(), 2);
            GetStreamHandler().ReadUInt32(GetDataStream(), 4);
            GetStreamHandler().ReadBytes(GetDataStream(), 4);

            // 34853 is the TIFF tag of the GPS directory pointer; the scan stops at the first one
            // found.
            if (tagID == 34853)
            {
                // The entry began 12 bytes before the current position. It is removed from the
                // modified stream, and a shift of -12 keyed at its start moves every later
                // position back; the entry's own position is not shifted because MapOffset
                // compares strictly.
                RemoveBytes(GetModifiedStream(), GetDataStream().Position - 12L, 12L);
                AddMapping((uint)GetDataStream().Position - 12u, -12L);
                break;
            }
        }

        // The new count replaces the old one at location, two bytes removed and two inserted, so
        // only the value changes. Example: 12 entries become 11.
        ifd -= 1;

        // write the decreased entry count
        RemoveBytes(GetModifiedStream(), location, 2L);
        // BitConverter.GetBytes on an int gives four bytes in machine order; the first two carry
        // the count.
        byte[] bytes = BitConverter.GetBytes(ifd);
        InsertBytes(GetModifiedStream(), location, new byte[] { bytes[0], bytes[1] });
    }
    /// <summary>
    /// Writes the multi-exposure block field by field with a 4-byte stride. Enum members without
    /// their own case fall back to the package indexer, whose tag must be a RawSLongTag.
    /// </summary>
    private void Map(long location, Cr2MultiExpPackage package)
    {
        if (package == null)
        {
            return;
        }
        // All sub-block writers share this start: the modified stream is positioned at the block,
        // whose position CreateStream has already translated, and oldOffset tracks where the
        // current field goes. Writes go through Map(object, long), which does no further
        // translation.
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        // Enum.GetValues returns members sorted by their underlying value, so fields are laid out
        // in value order rather than declaration order.
        Cr2MultiExpIndex[] tagsOrder = (Cr2MultiExpIndex[])Enum.GetValues(typeof(Cr2MultiExpIndex));

        // continue inside a for loop still runs the iterator, so every enum member, whether
        // written by its case or by the fallback, moves the position on by 4.
        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 4)
        {
            Cr2MultiExpIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2MultiExpIndex.MultiExposure:
                    Map(package.MultiExposure, oldOffset);
                    continue;
                case Cr2MultiExpIndex.MultiExposureControl:
                    Map(package.MultiExposureControl, oldOffset);
                    continue;
                case Cr2MultiExpIndex.MultiExposureShots:
                    Map(package.MultiExposureShots, oldOffset);
                    continue;
            }
            // The indexer is keyed by the enum value as a uint; a tag of any other type makes the
            // cast throw InvalidCastException.
            var value = (RawSLongTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }
    /// <summary>
    /// 4-byte stride with a RawSLongTag fallback. Unlike most writers, the walk ends early once the
    /// running position is package.Size bytes past location.
    /// </summary>
    private void Map(long location, Cr2LightingOptPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2LightingOptIndex[] tagsOrder = (Cr2LightingOptIndex[])Enum.GetValues(typeof(Cr2LightingOptIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 4)
        {
            Cr2LightingOptIndex key = tagsOrder[i];
            // The check runs before the write, so a field starting exactly Size bytes in is not
            // written. Example: Size 24 allows fields at 0, 4, 8, 12, 16 and 20; the seventh
            // member, at 24, ends the walk.
            if (oldOffset - location >= package.Size)
            {
                return;
            }

            switch (key)
            {
                case Cr2LightingOptIndex.PeripheralIlluminationCorr:
                    Map(package.PeripheralIlluminationCorr, oldOffset);
                    continue;
                case Cr2LightingOptIndex.AutoLightingOptimizer:
                    Map(package.AutoLightingOptimizer, oldOffset);
                    continue;
                case Cr2LightingOptIndex.HighlightTonePriority:
                    Map(package.HighlightTonePriority, oldOffset);
                    continue;
                case Cr2LightingOptIndex.LongExposureNoiseReduction:
                    Map(package.LongExposureNoiseReduction, oldOffset);
                    continue;
                case Cr2LightingOptIndex.HighISONoiseReduction:
                    Map(package.HighISONoiseReduction, oldOffset);
                    continue;
                case Cr2LightingOptIndex.DigitalLensOptimizer:
                    Map(package.DigitalLensOptimizer, oldOffset);
                    continue;
            }
            // Members past the six named cases but still inside Size are written from the indexer
            // as RawSLongTag values.
            var value = (RawSLongTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }
    /// <summary>
    /// Writes vignetting-correction fields with a 4-byte stride. Members without a case get no
    /// fallback: they are skipped but still take their 4 bytes, so the named fields keep their
    /// slots.
    /// </summary>
    private void Map(long location, Cr2VignettingCorr2Package package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2VignettingCorr2Index[] tagsOrder = (Cr2VignettingCorr2Index[])Enum.GetValues(typeof(Cr2VignettingCorr2Index));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 4)
        {
            Cr2VignettingCorr2Index key = tagsOrder[i];

            switch (key)
            {
                case Cr2VignettingCorr2Index.PeripheralLightingSetting:
                    Map(package.PeripheralLightingSetting, oldOffset);
                    continue;
                case Cr2VignettingCorr2Index.ChromaticAberrationSetting:
                    Map(package.ChromaticAberrationSetting, oldOffset);
                    continue;
                case Cr2VignettingCorr2Index.DistortionCorrectionSetting:
                    Map(package.DistortionCorrectionSetting, oldOffset);
                    continue;
                case Cr2VignettingCorr2Index.DigitalLensOptimizerSetting:
                    Map(package.DigitalLensOptimizerSetting, oldOffset);
                    continue;
            }
        }
    }
    /// <summary>
    /// Writes color-info fields with a 2-byte stride; unnamed members fall back to the indexer as
    /// RawShortTag values.
    /// </summary>
    private void Map(long location, Cr2ColorInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2ColorInfoIndex[] tagsOrder = (Cr2ColorInfoIndex[])Enum.GetValues(typeof(Cr2ColorInfoIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2ColorInfoIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2ColorInfoIndex.Saturation:
                    Map(package.Saturation, oldOffset);
                    continue;
                case Cr2ColorInfoIndex.ColorTone:
                    Map(package.ColorTone, oldOffset);
                    continue;
                case Cr2ColorInfoIndex.ColorSpace:
                    Map(package.ColorSpace, oldOffset);
                    continue;
            }
            var value = (RawShortTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }
    /// <summary>
    /// Writes sensor-geometry fields at 2-byte steps; unnamed members fall back to RawShortTag
    /// values from the indexer. Example: if SensorWidth and SensorHeight hold the two lowest enum
    /// values, they land at location and location + 2.
    /// </summary>
    private void Map(long location, Cr2SensorInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2SensorInfoIndex[] tagsOrder = (Cr2SensorInfoIndex[])Enum.GetValues(typeof(Cr2SensorInfoIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2SensorInfoIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2SensorInfoIndex.SensorWidth:
                    Map(package.SensorWidth, oldOffset);
                    continue;
                case Cr2SensorInfoIndex.SensorHeight:
                    Map(package.SensorHeight, oldOffset);
                    continue;
                case Cr2SensorInfoIndex.SensorLeftBorder:
                    Map(package.SensorLeftBorder, oldOffset);
                    continue;
                case Cr2SensorInfoIndex.SensorTopBorder:
                    Map(package.SensorTopBorder, oldOffset);
                    continue;
                case Cr2SensorInfoIndex.SensorRightBorder:
                    Map(package.SensorRightBorder, oldOffset);
                    continue;
                case Cr2SensorInfoIndex.SensorBottomBorder:
                    Map(package.SensorBottomBorder, oldOffset);
                    continue;
                case Cr2SensorInfoIndex.BlackMaskLeftBorder:
                    Map(package.BlackMaskLeftBorder, oldOffset);
                    continue;
                case Cr2SensorInfoIndex.BlackMaskTopBorder:
                    Map(package.BlackMaskTopBorder, oldOffset);
                    continue;
                case Cr2SensorInfoIndex.BlackMaskRightBorder:
                    Map(package.BlackMaskRightBorder, oldOffset);
                    continue;
                case Cr2SensorInfoIndex.BlackMaskBottomBorder:
                    Map(package.BlackMaskBottomBorder, oldOffset);
                    continue;
            }
            var value = (RawShortTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }

    /// <summary>
    /// Writes modified-processing fields at 2-byte steps; members without a case are skipped but
    /// still advance the position by 2.
    /// </summary>
    private void Map(long location, Cr2ModifiedInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2ModifiedInfoIndex[] tagsOrder = (Cr2ModifiedInfoIndex[])Enum.GetValues(typeof(Cr2ModifiedInfoIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2ModifiedInfoIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2ModifiedInfoIndex.ModifiedToneCurve:
                    Map(package.ModifiedToneCurve, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedSharpness:
                    Map(package.ModifiedSharpness, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedSharpnessFreq:
                    Map(package.ModifiedSharpnessFreq, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedSensorRedLevel:
                    Map(package.ModifiedSensorRedLevel, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedSensorBlueLevel:
                    Map(package.ModifiedSensorBlueLevel, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedWhiteBalanceRed:
                    Map(package.ModifiedWhiteBalanceRed, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedWhiteBalanceBlue:
                    Map(package.ModifiedWhiteBalanceBlue, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedWhiteBalance:
                    Map(package.ModifiedWhiteBalance, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedColorTemp:
                    Map(package.ModifiedColorTemp, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedPictureStyle:
                    Map(package.ModifiedPictureStyle, oldOffset);
                    continue;
                case Cr2ModifiedInfoIndex.ModifiedDigitalGain:
                    Map(package.ModifiedDigitalGain, oldOffset);
                    continue;
            }
        }
    }

    /// <summary>
    /// Writes color-balance fields at 2-byte steps; unnamed members are skipped and still advance
    /// by 2.
    /// </summary>
    private void Map(long location, Cr2ColorBalancePackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2ColorBalanceIndex[] tagsOrder = (Cr2ColorBalanceIndex[])Enum.GetValues(typeof(Cr2ColorBalanceIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2ColorBalanceIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2ColorBalanceIndex.WB_RGGBLevelsAuto:
                    Map(package.WB_RGGBLevelsAuto, oldOffset);
                    continue;
                case Cr2ColorBalanceIndex.WB_RGGBLevelsDaylight:
                    Map(package.WB_RGGBLevelsDaylight, oldOffset);
                    continue;
                case Cr2ColorBalanceIndex.WB_RGGBLevelsShade:
                    Map(package.WB_RGGBLevelsShade, oldOffset);
                    continue;
                case Cr2ColorBalanceIndex.WB_RGGBLevelsCloudy:
                    Map(package.WB_RGGBLevelsCloudy, oldOffset);
                    continue;
                case Cr2ColorBalanceIndex.WB_RGGBLevelsTungsten:
                    Map(package.WB_RGGBLevelsTungsten, oldOffset);
                    continue;
                case Cr2ColorBalanceIndex.WB_RGGBLevelsFluorescent:
                    Map(package.WB_RGGBLevelsFluorescent, oldOffset);
                    continue;
                case Cr2ColorBalanceIndex.WB_RGGBLevelsFlash:
                    Map(package.WB_RGGBLevelsFlash, oldOffset);
                    continue;
                case Cr2ColorBalanceIndex.WB_RGGBLevelsKelvin:
                    Map(package.WB_RGGBLevelsKelvin, oldOffset);
                    continue;
                case Cr2ColorBalanceIndex.WB_RGGBBlackLevels:
                    Map(package.WB_RGGBBlackLevels, oldOffset);
                    continue;
            }
        }
    }

    /// <summary>
    /// Writes processing fields at 2-byte steps.
    /// </summary>
    private void Map(long location, Cr2ProcessingPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2ProcessingIndex[] tagsOrder = (Cr2ProcessingIndex[])Enum.GetValues(typeof(Cr2ProcessingIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2ProcessingIndex key = tagsOrder[i];

            switch (key)
            {
                // The default label comes first but only breaks out of the switch, so unnamed
                // members reach the RawShortTag fallback below, while named ones continue before
                // it.
                default:
                    break;
                case Cr2ProcessingIndex.ToneCurve:
                    Map(package.ToneCurve, oldOffset);
                    continue;
                case Cr2ProcessingIndex.Sharpness:
                    Map(package.Sharpness, oldOffset);
                    continue;
                case Cr2ProcessingIndex.SharpnessFrequency:
                    Map(package.SharpnessFrequency, oldOffset);
                    continue;
                case Cr2ProcessingIndex.SensorRedLevel:
                    Map(package.SensorRedLevel, oldOffset);
                    continue;
                case Cr2ProcessingIndex.SensorBlueLevel:
                    Map(package.SensorBlueLevel, oldOffset);
                    continue;
                case Cr2ProcessingIndex.WhiteBalanceRed:
                    Map(package.WhiteBalanceRed, oldOffset);
                    continue;
                case Cr2ProcessingIndex.WhiteBalanceBlue:
                    Map(package.WhiteBalanceBlue, oldOffset);
                    continue;
                case Cr2ProcessingIndex.WhiteBalance:
                    Map(package.WhiteBalance, oldOffset);
                    continue;
                case Cr2ProcessingIndex.ColorTemperature:
                    Map(package.ColorTemperature, oldOffset);
                    continue;
                case Cr2ProcessingIndex.PictureStyle:
                    Map(package.PictureStyle, oldOffset);
                    continue;
                case Cr2ProcessingIndex.DigitalGain:
                    Map(package.DigitalGain, oldOffset);
                    continue;
                case Cr2ProcessingIndex.WBShiftAB:
                    Map(package.WBShiftAB, oldOffset);
                    continue;
                case Cr2ProcessingIndex.WBShiftGM:
                    Map(package.WBShiftGM, oldOffset);
                    continue;
            }
            var value = (RawShortTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }
    /// <summary>
    /// Writes aspect fields at 4-byte steps; unnamed members are skipped and still take 4 bytes.
    /// </summary>
    private void Map(long location, Cr2AspectInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2AspectInfoIndex[] tagsOrder = (Cr2AspectInfoIndex[])Enum.GetValues(typeof(Cr2AspectInfoIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 4)
        {
            Cr2AspectInfoIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2AspectInfoIndex.AspectRatio:
                    Map(package.AspectRatio, oldOffset);
                    continue;
                case Cr2AspectInfoIndex.CroppedImageWidth:
                    Map(package.CroppedImageWidth, oldOffset);
                    continue;
                case Cr2AspectInfoIndex.CroppedImageHeight:
                    Map(package.CroppedImageHeight, oldOffset);
                    continue;
                case Cr2AspectInfoIndex.CroppedImageLeft:
                    Map(package.CroppedImageLeft, oldOffset);
                    continue;
                case Cr2AspectInfoIndex.CroppedImageTop:
                    Map(package.CroppedImageTop, oldOffset);
                    continue;
            }
        }
    }
    /// <summary>
    /// Writes the custom-function values. Unlike the fixed-stride writers, the position moves 2
    /// bytes only after a value is written: members without a case are skipped without taking
    /// space, so the values are packed in enum order.
    /// </summary>
    private void Map(long location, CustomFunctionStore package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;

        foreach (Cr2Functions2Index key in (Cr2Functions2Index[])Enum.GetValues(typeof(Cr2Functions2Index)))
        {
            // The bound is compared with the absolute position, not with the distance from
            // location. Example: with location 1000 and StoredValue() 1006, at most three values
            // are written, at 1000, 1002 and 1004.
            if (oldOffset >= package.StoredValue())
            {
                return;
            }

            // Each case calls a getter and boxes its result. Map(object, long) accepts only
            // ushort, int, float and arrays of byte, int or ushort, and throws for anything else.
            object value;
            switch (key)
            {
                case Cr2Functions2Index.ExposureLevelIncrements: value = package.ExposureLevelIncrements(); break;
                case Cr2Functions2Index.ISOSpeedIncrements: value = package.ISOSpeedIncrements(); break;
                case Cr2Functions2Index.ISOSpeedRange: value = package.ISOSpeedRange(); break;
                case Cr2Functions2Index.AEBAutoCancel: value = package.AEBAutoCancel(); break;
                case Cr2Functions2Index.AEBSequence: value = package.AEBSequence(); break;
                case Cr2Functions2Index.AEBShotCount: value = package.AEBShotCount(); break;
                case Cr2Functions2Index.SpotMeterLinkToAFPoint: value = package.SpotMeterLinkToAFPoint(); break;
                case Cr2Functions2Index.SafetyShift: value = package.SafetyShift(); break;
                case Cr2Functions2Index.UsableShootingModes: value = package.UsableShootingModes(); break;
                case Cr2Functions2Index.UsableMeteringModes: value = package.UsableMeteringModes(); break;
                case Cr2Functions2Index.ExposureModeInManual: value = package.ExposureModeInManual(); break;
                case Cr2Functions2Index.ShutterSpeedRange: value = package.ShutterSpeedRange(); break;
                case Cr2Functions2Index.ApertureRange: value = package.ApertureRange(); break;
                case Cr2Functions2Index.ApplyShootingMeteringMode: value = package.ApplyShootingMeteringMode(); break;
                case Cr2Functions2Index.FlashSyncSpeedAv: value = package.FlashSyncSpeedAv(); break;
                case Cr2Functions2Index.AEMicroadjustment: value = package.AEMicroadjustment(); break;
                case Cr2Functions2Index.FEMicroadjustment: value = package.FEMicroadjustment(); break;
                case Cr2Functions2Index.SameExposureForNewAperture: value = package.SameExposureForNewAperture(); break;
                case Cr2Functions2Index.ExposureCompAutoCancel: value = package.ExposureCompAutoCancel(); break;
                case Cr2Functions2Index.AELockMeterModeAfterFocus: value = package.AELockMeterModeAfterFocus(); break;
                case Cr2Functions2Index.LongExposureNoiseReduction: value = package.LongExposureNoiseReduction(); break;
                case Cr2Functions2Index.HighISONoiseReduction: value = package.HighISONoiseReduction(); break;
                case Cr2Functions2Index.HighlightTonePriority: value = package.HighlightTonePriority(); break;
                case Cr2Functions2Index.AutoLightingOptimizer: value = package.AutoLightingOptimizer(); break;
                case Cr2Functions2Index.ETTLII: value = package.ETTLII(); break;
                case Cr2Functions2Index.ShutterCurtainSync: value = package.ShutterCurtainSync(); break;
                case Cr2Functions2Index.FlashFiring: value = package.FlashFiring(); break;
                case Cr2Functions2Index.ViewInfoDuringExposure: value = package.ViewInfoDuringExposure(); break;
                case Cr2Functions2Index.LCDIlluminationDuringBulb: value = package.LCDIlluminationDuringBulb(); break;
                case Cr2Functions2Index.InfoButtonWhenShooting: value = package.InfoButtonWhenShooting(); break;
                case Cr2Functions2Index.ViewfinderWarnings: value = package.ViewfinderWarnings(); break;
                case Cr2Functions2Index.LVShootingAreaDisplay: value = package.LVShootingAreaDisplay(); break;
                case Cr2Functions2Index.LVShootingAreaDisplay2: value = package.LVShootingAreaDisplay2(); break;
                case Cr2Functions2Index.USMLensElectronicMF: value = package.USMLensElectronicMF(); break;
                case Cr2Functions2Index.AIServoTrackingSensitivity: value = package.AIServoTrackingSensitivity(); break;
                case Cr2Functions2Index.AIServoImagePriority: value = package.AIServoImagePriority(); break;
                case Cr2Functions2Index.AIServoTrackingMethod: value = package.AIServoTrackingMethod(); break;
                case Cr2Functions2Index.LensDriveNoAF: value = package.LensDriveNoAF(); break;
                case Cr2Functions2Index.LensAFStopButton: value = package.LensAFStopButton(); break;
                case Cr2Functions2Index.AFMicroadjustment: value = package.AFMicroadjustment(); break;
                case Cr2Functions2Index.AFPointAreaExpansion: value = package.AFPointAreaExpansion(); break;
                case Cr2Functions2Index.SelectableAFPoint: value = package.SelectableAFPoint(); break;
                case Cr2Functions2Index.SwitchToRegisteredAFPoint: value = package.SwitchToRegisteredAFPoint(); break;
                case Cr2Functions2Index.AFPointAutoSelection: value = package.AFPointAutoSelection(); break;
                case Cr2Functions2Index.AFPointDisplayDuringFocus: value = package.AFPointDisplayDuringFocus(); break;
                case Cr2Functions2Index.AFPointBrightness: value = package.AFPointBrightness(); break;
                case Cr2Functions2Index.AFAssistBeam: value = package.AFAssistBeam(); break;
                case Cr2Functions2Index.AFPointSelectionMethod: value = package.AFPointSelectionMethod(); break;
                case Cr2Functions2Index.AFDuringLiveView: value = package.AFDuringLiveView(); break;
                case Cr2Functions2Index.SelectAFAreaSelectMode: value = package.SelectAFAreaSelectMode(); break;
                case Cr2Functions2Index.ManualAFPointSelectPattern: value = package.ManualAFPointSelectPattern(); break;
                case Cr2Functions2Index.DisplayAllAFPoints: value = package.DisplayAllAFPoints(); break;
                case Cr2Functions2Index.FocusDisplayAIServoAndMF: value = package.FocusDisplayAIServoAndMF(); break;
                case Cr2Functions2Index.OrientationLinkedAFPoint: value = package.OrientationLinkedAFPoint(); break;
                case Cr2Functions2Index.MultiControllerWhileMetering: value = package.MultiControllerWhileMetering(); break;
                case Cr2Functions2Index.AccelerationTracking: value = package.AccelerationTracking(); break;
                case Cr2Functions2Index.AIServoFirstImagePriority: value = package.AIServoFirstImagePriority(); break;
                case Cr2Functions2Index.AIServoSecondImagePriority: value = package.AIServoSecondImagePriority(); break;
                case Cr2Functions2Index.AFAreaSelectMethod: value = package.AFAreaSelectMethod(); break;
                case Cr2Functions2Index.AutoAFPointColorTracking: value = package.AutoAFPointColorTracking(); break;
                case Cr2Functions2Index.VFDisplayIllumination: value = package.VFDisplayIllumination(); break;
                case Cr2Functions2Index.InitialAFPointAIServoAF: value = package.InitialAFPointAIServoAF(); break;
                case Cr2Functions2Index.MirrorLockup: value = package.MirrorLockup(); break;
                case Cr2Functions2Index.ContinuousShootingSpeed: value = package.ContinuousShootingSpeed(); break;
                case Cr2Functions2Index.ContinuousShotLimit: value = package.ContinuousShotLimit(); break;
                case Cr2Functions2Index.RestrictDriveModes: value = package.RestrictDriveModes(); break;
                case Cr2Functions2Index.ShutterAELock: value = package.ShutterAELock(); break;
                case Cr2Functions2Index.AFOnAELockButtonSwitch: value = package.AFOnAELockButtonSwitch(); break;
                case Cr2Functions2Index.QuickControlDialInMeter: value = package.QuickControlDialInMeter(); break;
                case Cr2Functions2Index.SetButtonWhenShooting: value = package.SetButtonWhenShooting(); break;
                case Cr2Functions2Index.ManualTv: value = package.ManualTv(); break;
                case Cr2Functions2Index.DialDirectionTvAv: value = package.DialDirectionTvAv(); break;
                case Cr2Functions2Index.AvSettingWithoutLens: value = package.AvSettingWithoutLens(); break;
                case Cr2Functions2Index.WBMediaImageSizeSetting: value = package.WBMediaImageSizeSetting(); break;
                case Cr2Functions2Index.LockMicrophoneButton: value = package.LockMicrophoneButton(); break;
                case Cr2Functions2Index.ButtonFunctionControlOff: value = package.ButtonFunctionControlOff(); break;
                case Cr2Functions2Index.AssignFuncButton: value = package.AssignFuncButton(); break;
                case Cr2Functions2Index.CustomControls: value = package.CustomControls(); break;
                case Cr2Functions2Index.StartMovieShooting: value = package.StartMovieShooting(); break;
                case Cr2Functions2Index.FlashButtonFunction: value = package.FlashButtonFunction(); break;
                case Cr2Functions2Index.MultiFunctionLock: value = package.MultiFunctionLock(); break;
                case Cr2Functions2Index.TrashButtonFunction: value = package.TrashButtonFunction(); break;
                case Cr2Functions2Index.ShutterReleaseWithoutLens: value = package.ShutterReleaseWithoutLens(); break;
                case Cr2Functions2Index.ControlRingRotation: value = package.ControlRingRotation(); break;
                case Cr2Functions2Index.FocusRingRotation: value = package.FocusRingRotation(); break;
                case Cr2Functions2Index.RFLensMFFocusRingSensitivity: value = package.RFLensMFFocusRingSensitivity(); break;
                case Cr2Functions2Index.CustomizeDials: value = package.CustomizeDials(); break;
                case Cr2Functions2Index.FocusingScreen: value = package.FocusingScreen(); break;
                case Cr2Functions2Index.TimerLength: value = package.TimerLength(); break;
                case Cr2Functions2Index.ShortReleaseTimeLag: value = package.ShortReleaseTimeLag(); break;
                case Cr2Functions2Index.AddAspectRatioInfo: value = package.AddAspectRatioInfo(); break;
                case Cr2Functions2Index.AddOriginalDecisionData: value = package.AddOriginalDecisionData(); break;
                case Cr2Functions2Index.LiveViewExposureSimulation: value = package.LiveViewExposureSimulation(); break;
                case Cr2Functions2Index.LCDDisplayAtPowerOn: value = package.LCDDisplayAtPowerOn(); break;
                case Cr2Functions2Index.MemoAudioQuality: value = package.MemoAudioQuality(); break;
                case Cr2Functions2Index.DefaultEraseOption: value = package.DefaultEraseOption(); break;
                case Cr2Functions2Index.RetractLensOnPowerOff: value = package.RetractLensOnPowerOff(); break;
                case Cr2Functions2Index.AddIPTCInformation: value = package.AddIPTCInformation(); break;
                case Cr2Functions2Index.AudioCompression: value = package.AudioCompression(); break;
                // Unknown members neither write nor advance.
                default:
                    continue;
            }
            // The step is always 2, regardless of how many bytes the value took.
            Map(value, oldOffset);
            oldOffset += 2;
        }
    }
    /// <summary>
    /// Writes crop margins at 2-byte steps; unnamed members take their 2 bytes without a write.
    /// </summary>
    private void Map(long location, Cr2CropInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2CropInfoIndex[] tagsOrder = (Cr2CropInfoIndex[])Enum.GetValues(typeof(Cr2CropInfoIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2CropInfoIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2CropInfoIndex.CropLeftMargin:
                    Map(package.CropLeftMargin, oldOffset);
                    continue;
                case Cr2CropInfoIndex.CropRightMargin:
                    Map(package.CropRightMargin, oldOffset);
                    continue;
                case Cr2CropInfoIndex.CropTopMargin:
                    Map(package.CropTopMargin, oldOffset);
                    continue;
                case Cr2CropInfoIndex.CropBottomMargin:
                    Map(package.CropBottomMargin, oldOffset);
                    continue;
            }
        }
    }
    /// <summary>
    /// Fields have different widths: FileNumberOrShutterCount takes 4 bytes and every other listed
    /// field takes 2. The walk ends once the position is package.Size bytes past location.
    /// </summary>
    private void Map(long location, Cr2FileInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;

        foreach (Cr2FileInfoIndex key in (Cr2FileInfoIndex[])Enum.GetValues(typeof(Cr2FileInfoIndex)))
        {
            // Checked before each field, so the walk never starts a field at or beyond Size.
            // Example: with Size 8 and FileNumberOrShutterCount first, fields go at 0, 4 and 6,
            // and then the walk stops.
            if (oldOffset - location >= package.Size)
            {
                return;
            }

            switch (key)
            {
                case Cr2FileInfoIndex.FileNumberOrShutterCount:
                    Map(package.FileNumberOrShutterCount, oldOffset);
                    oldOffset += 4;
                    continue;
                case Cr2FileInfoIndex.BracketMode:
                    Map(package.BracketMode, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.BracketValue:
                    Map(package.BracketValue, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.BracketShotNumber:
                    Map(package.BracketShotNumber, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.RawJpgQuality:
                    Map(package.RawJpgQuality, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.RawJpgSize:
                    Map(package.RawJpgSize, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.LongExposureNoiseReduction2:
                    Map(package.LongExposureNoiseReduction2, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.WBBracketMode:
                    Map(package.WBBracketMode, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.WBBracketValueAB:
                    Map(package.WBBracketValueAB, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.WBBracketValueGM:
                    Map(package.WBBracketValueGM, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.FilterEffect:
                    Map(package.FilterEffect, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.ToningEffect:
                    Map(package.ToningEffect, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.MacroMagnification:
                    Map(package.MacroMagnification, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.LiveViewShooting:
                    Map(package.LiveViewShooting, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.FocusDistanceUpper:
                    Map(package.FocusDistanceUpper, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.FocusDistanceLower:
                    Map(package.FocusDistanceLower, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.ShutterMode:
                    Map(package.ShutterMode, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.FlashExposureLock:
                    Map(package.FlashExposureLock, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2FileInfoIndex.RFLensType:
                    Map(package.RFLensType, oldOffset);
                    oldOffset += 2;
                    continue;
            }
            // Unnamed members still inside Size are written from the indexer as RawShortTag values
            // and take 2 bytes.
            var value = (RawShortTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
            oldOffset += 2;
        }
    }
    /// <summary>
    /// Writes personal-function values at 2-byte steps. The leading default only breaks, so unnamed
    /// members reach the RawShortTag fallback.
    /// </summary>
    private void Map(long location, Cr2PersonalFuncValuesPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2PersonalFuncValuesIndex[] tagsOrder = (Cr2PersonalFuncValuesIndex[])Enum.GetValues(typeof(Cr2PersonalFuncValuesIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2PersonalFuncValuesIndex key = tagsOrder[i];

            switch (key)
            {
                default:
                    break;
                case Cr2PersonalFuncValuesIndex.PF1Value:
                    Map(package.PF1Value, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF2Value:
                    Map(package.PF2Value, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF3Value:
                    Map(package.PF3Value, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF4ExposureTimeMin:
                    Map(package.PF4ExposureTimeMin, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF4ExposureTimeMax:
                    Map(package.PF4ExposureTimeMax, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF5ApertureMin:
                    Map(package.PF5ApertureMin, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF5ApertureMax:
                    Map(package.PF5ApertureMax, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF8BracketShots:
                    Map(package.PF8BracketShots, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF19ShootingSpeedLow:
                    Map(package.PF19ShootingSpeedLow, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF19ShootingSpeedHigh:
                    Map(package.PF19ShootingSpeedHigh, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF20MaxContinousShots:
                    Map(package.PF20MaxContinousShots, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF23ShutterButtonTime:
                    Map(package.PF23ShutterButtonTime, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF23FELockTime:
                    Map(package.PF23FELockTime, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF23PostReleaseTime:
                    Map(package.PF23PostReleaseTime, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF25AEMode:
                    Map(package.PF25AEMode, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF25MeteringMode:
                    Map(package.PF25MeteringMode, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF25DriveMode:
                    Map(package.PF25DriveMode, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF25AFMode:
                    Map(package.PF25AFMode, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF25AFPointSel:
                    Map(package.PF25AFPointSel, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF25ImageSize:
                    Map(package.PF25ImageSize, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF25WBMode:
                    Map(package.PF25WBMode, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF25Parameters:
                    Map(package.PF25Parameters, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF25ColorMatrix:
                    Map(package.PF25ColorMatrix, oldOffset);
                    continue;
                case Cr2PersonalFuncValuesIndex.PF27Value:
                    Map(package.PF27Value, oldOffset);
                    continue;

            }
            var value = (RawShortTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }
    /// <summary>
    /// Writes personal-function settings the same way: 2-byte steps and a RawShortTag fallback for
    /// members without a case.
    /// </summary>
    private void Map(long location, Cr2PersonalFuncsPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2PersonalFuncsIndex[] tagsOrder = (Cr2PersonalFuncsIndex[])Enum.GetValues(typeof(Cr2PersonalFuncsIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2PersonalFuncsIndex key = tagsOrder[i];

            switch (key)
            {
                default:
                    break;
                case Cr2PersonalFuncsIndex.PF0CustomFuncRegistration:
                    Map(package.PF0CustomFuncRegistration, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF1DisableShootingModes:
                    Map(package.PF1DisableShootingModes, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF2DisableMeteringModes:
                    Map(package.PF2DisableMeteringModes, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF3ManualExposureMetering:
                    Map(package.PF3ManualExposureMetering, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF4ExposureTimeLimits:
                    Map(package.PF4ExposureTimeLimits, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF5ApertureLimits:
                    Map(package.PF5ApertureLimits, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF6PresetShootingModes:
                    Map(package.PF6PresetShootingModes, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF7BracketContinuousShoot:
                    Map(package.PF7BracketContinuousShoot, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF8SetBracketShots:
                    Map(package.PF8SetBracketShots, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF9ChangeBracketSequence:
                    Map(package.PF9ChangeBracketSequence, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF10RetainProgramShift:
                    Map(package.PF10RetainProgramShift, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF13DrivePriority:
                    Map(package.PF13DrivePriority, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF14DisableFocusSearch:
                    Map(package.PF14DisableFocusSearch, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF15DisableAFAssistBeam:
                    Map(package.PF15DisableAFAssistBeam, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF16AutoFocusPointShoot:
                    Map(package.PF16AutoFocusPointShoot, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF17DisableAFPointSel:
                    Map(package.PF17DisableAFPointSel, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF18EnableAutoAFPointSel:
                    Map(package.PF18EnableAutoAFPointSel, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF19ContinuousShootSpeed:
                    Map(package.PF19ContinuousShootSpeed, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF20LimitContinousShots:
                    Map(package.PF20LimitContinousShots, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF21EnableQuietOperation:
                    Map(package.PF21EnableQuietOperation, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF23SetTimerLengths:
                    Map(package.PF23SetTimerLengths, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF24LightLCDDuringBulb:
                    Map(package.PF24LightLCDDuringBulb, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF25DefaultClearSettings:
                    Map(package.PF25DefaultClearSettings, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF26ShortenReleaseLag:
                    Map(package.PF26ShortenReleaseLag, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF27ReverseDialRotation:
                    Map(package.PF27ReverseDialRotation, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF28NoQuickDialExpComp:
                    Map(package.PF28NoQuickDialExpComp, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF29QuickDialSwitchOff:
                    Map(package.PF29QuickDialSwitchOff, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF30EnlargementMode:
                    Map(package.PF30EnlargementMode, oldOffset);
                    continue;
                case Cr2PersonalFuncsIndex.PF31OriginalDecisionData:
                    Map(package.PF31OriginalDecisionData, oldOffset);
                    continue;

            }
            var value = (RawShortTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }

    /// <summary>
    /// Writes this block's custom-function fields at 2-byte steps. Here the default continues
    /// instead of breaking, so unnamed members get no fallback, but the loop iterator still
    /// advances past their slot.
    /// </summary>
    private void Map(long location, Cr2Functions1DPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2Functions1DIndex[] tagsOrder = (Cr2Functions1DIndex[])Enum.GetValues(typeof(Cr2Functions1DIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2Functions1DIndex key = tagsOrder[i];

            switch (key)
            {
                default:
                    continue;
                case Cr2Functions1DIndex.FocusingScreen:
                    Map(package.FocusingScreen, oldOffset);
                    continue;
                case Cr2Functions1DIndex.FinderDisplayDuringExposure:
                    Map(package.FinderDisplayDuringExposure, oldOffset);
                    continue;
                case Cr2Functions1DIndex.ShutterReleaseNoCFCard:
                    Map(package.ShutterReleaseNoCFCard, oldOffset);
                    continue;
                case Cr2Functions1DIndex.ISOSpeedExpansion:
                    Map(package.ISOSpeedExpansion, oldOffset);
                    continue;
                case Cr2Functions1DIndex.ShutterAELButton:
                    Map(package.ShutterAELButton, oldOffset);
                    continue;
                case Cr2Functions1DIndex.ManualTv:
                    Map(package.ManualTv, oldOffset);
                    continue;
                case Cr2Functions1DIndex.ExposureLevelIncrements:
                    Map(package.ExposureLevelIncrements, oldOffset);
                    continue;
                case Cr2Functions1DIndex.USMLensElectronicMF:
                    Map(package.USMLensElectronicMF, oldOffset);
                    continue;
                case Cr2Functions1DIndex.LCDPanels:
                    Map(package.LCDPanels, oldOffset);
                    continue;
                case Cr2Functions1DIndex.AEBSequenceAutoCancel:
                    Map(package.AEBSequenceAutoCancel, oldOffset);
                    continue;
                case Cr2Functions1DIndex.AFPointIllumination:
                    Map(package.AFPointIllumination, oldOffset);
                    continue;
                case Cr2Functions1DIndex.AFPointSelection:
                    Map(package.AFPointSelection, oldOffset);
                    continue;
                case Cr2Functions1DIndex.MirrorLockup:
                    Map(package.MirrorLockup, oldOffset);
                    continue;
                case Cr2Functions1DIndex.AFPointSpotMetering:
                    Map(package.AFPointSpotMetering, oldOffset);
                    continue;
                case Cr2Functions1DIndex.FillFlashAutoReduction:
                    Map(package.FillFlashAutoReduction, oldOffset);
                    continue;
                case Cr2Functions1DIndex.ShutterCurtainSync:
                    Map(package.ShutterCurtainSync, oldOffset);
                    continue;
                case Cr2Functions1DIndex.SafetyShiftInAvOrTv:
                    Map(package.SafetyShiftInAvOrTv, oldOffset);
                    continue;
                case Cr2Functions1DIndex.AFPointActivationArea:
                    Map(package.AFPointActivationArea, oldOffset);
                    continue;
                case Cr2Functions1DIndex.SwitchToRegisteredAFPoint:
                    Map(package.SwitchToRegisteredAFPoint, oldOffset);
                    continue;
                case Cr2Functions1DIndex.LensAFStopButton:
                    Map(package.LensAFStopButton, oldOffset);
                    continue;
                case Cr2Functions1DIndex.AIServoTrackingSensitivity:
                    Map(package.AIServoTrackingSensitivity, oldOffset);
                    continue;
                case Cr2Functions1DIndex.AIServoContinuousShooting:
                    Map(package.AIServoContinuousShooting, oldOffset);
                    continue;
            }
        }
    }
    /// <summary>
    /// Writes time-info fields at 4-byte steps; unnamed members fall back to RawSLongTag values
    /// from the indexer.
    /// </summary>
    private void Map(long location, Cr2TimeInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2TimeInfoIndex[] tagsOrder = (Cr2TimeInfoIndex[])Enum.GetValues(typeof(Cr2TimeInfoIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 4)
        {
            Cr2TimeInfoIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2TimeInfoIndex.TimeZone:
                    Map(package.TimeZone, oldOffset);
                    continue;
                case Cr2TimeInfoIndex.TimeZoneCity:
                    Map(package.TimeZoneCity, oldOffset);
                    continue;
                case Cr2TimeInfoIndex.DaylightSavings:
                    Map(package.DaylightSavings, oldOffset);
                    continue;
            }
            var value = (RawSLongTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }
    /// <summary>
    /// Writes movie-info fields with per-field widths instead of a fixed stride: FrameCount2,
    /// FrameRate2 and VideoCodec take 4 bytes and the rest take 2. The for header has no iterator
    /// step, so members without a case take no space. Example: Duration, FrameRate, FrameCount and
    /// FrameCount2 in that order land at 0, 2, 4 and 6, and the next field at 10.
    /// </summary>
    private void Map(long location, Cr2MovieInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2MovieInfoIndex[] tagsOrder = (Cr2MovieInfoIndex[])Enum.GetValues(typeof(Cr2MovieInfoIndex));

        for (int i = 0; i < tagsOrder.Length; i++)
        {
            Cr2MovieInfoIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2MovieInfoIndex.Duration:
                    Map(package.Duration, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2MovieInfoIndex.FrameRate:
                    Map(package.FrameRate, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2MovieInfoIndex.FrameCount:
                    Map(package.FrameCount, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2MovieInfoIndex.FrameCount2:
                    Map(package.FrameCount2, oldOffset);
                    oldOffset += 4;
                    continue;
                case Cr2MovieInfoIndex.FrameRate2:
                    Map(package.FrameRate2, oldOffset);
                    oldOffset += 4;
                    continue;
                case Cr2MovieInfoIndex.AudioBitrate:
                    Map(package.AudioBitrate, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2MovieInfoIndex.AudioSampleRate:
                    Map(package.AudioSampleRate, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2MovieInfoIndex.AudioChannels:
                    Map(package.AudioChannels, oldOffset);
                    oldOffset += 2;
                    continue;
                case Cr2MovieInfoIndex.VideoCodec:
                    Map(package.VideoCodec, oldOffset);
                    oldOffset += 4;
                    continue;
            }
        }
    }
    /// <summary>
    /// Writes the two panorama fields at 2-byte steps; any other member takes a slot without a
    /// write.
    /// </summary>
    private void Map(long location, Cr2PanoramaPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2PanoramaIndex[] tagsOrder = (Cr2PanoramaIndex[])Enum.GetValues(typeof(Cr2PanoramaIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2PanoramaIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2PanoramaIndex.PanoramaFrameNumber:
                    Map(package.PanoramaFrameNumber, oldOffset);
                    continue;
                case Cr2PanoramaIndex.PanoramaDirection:
                    Map(package.PanoramaDirection, oldOffset);
                    continue;
            }
        }
    }
    /// <summary>
    /// Writes shot-info fields at 2-byte steps, but only for as many enum members as the package
    /// has descriptors. Example: five descriptors cover the five lowest members, at location, +2,
    /// +4, +6 and +8.
    /// </summary>
    private void Map(long location, Cr2ShotInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        int count = 0;

        foreach (var key in (Cr2ShotInfoIndex[])Enum.GetValues(typeof(Cr2ShotInfoIndex)))
        {
            // Once count reaches the descriptor count, the remaining members are passed over
            // without a write or a step; the loop does not break.
            if (count < package.GetDescriptors().Count)
            {
                count++;
                switch (key)
                {
                    case Cr2ShotInfoIndex.AutoISO:
                        Map(package.AutoISO, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.BaseISO:
                        Map(package.BaseISO, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.MeasuredEV:
                        Map(package.MeasuredEV, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.TargetAperture:
                        Map(package.TargetAperture, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.TargetExposureTime:
                        Map(package.TargetExposureTime, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.ExposureCompensation:
                        Map(package.ExposureCompensation, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.WhiteBalance:
                        Map(package.WhiteBalance, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.SlowShutter:
                        Map(package.SlowShutter, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.SequenceNumber:
                        Map(package.SequenceNumber, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.OpticalZoomCode:
                        Map(package.OpticalZoomCode, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.CameraTemperature:
                        Map(package.CameraTemperature, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.FlashGuideNumber:
                        Map(package.FlashGuideNumber, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.AFPointsInFocus:
                        Map(package.AFPointsInFocus, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.FlashExposureComp:
                        Map(package.FlashExposureComp, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.AutoExposureBracketing:
                        Map(package.AutoExposureBracketing, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.AEBBracketValue:
                        Map(package.AEBBracketValue, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.ControlMode:
                        Map(package.ControlMode, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.FocusDistanceUpper:
                        Map(package.FocusDistanceUpper, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.FocusDistanceLower:
                        Map(package.FocusDistanceLower, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.FNumber:
                        Map(package.FNumber, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.ExposureTime:
                        Map(package.ExposureTime, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.MeasuredEV2:
                        Map(package.MeasuredEV2, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.BulbDuration:
                        Map(package.BulbDuration, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.CameraType:
                        Map(package.CameraType, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.AutoRotate:
                        Map(package.AutoRotate, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.NDFilter:
                        Map(package.NDFilter, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.SelfTimer2:
                        Map(package.SelfTimer2, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.FlashOutput:
                        Map(package.FlashOutput, oldOffset);
                        break;
                    case Cr2ShotInfoIndex.Unknown2:
                    case Cr2ShotInfoIndex.Unknown3:
                    case Cr2ShotInfoIndex.Unknown4:
                    case Cr2ShotInfoIndex.Unknown5:
                    case Cr2ShotInfoIndex.Unknown6:
                    // The named unknown members share the default, so all of them are written from
                    // the indexer as RawShortTag values.
                    default:
                        Map(((RawShortTag)package[(uint)key]).TagValue, oldOffset);
                        break;
                }
                // Every member within the descriptor count advances by 2, whichever branch wrote
                // it.
                oldOffset += 2;
            }
        }
    }
    /// <summary>
    /// Writes focal-length fields at 2-byte steps; unnamed members take their slot without a write.
    /// </summary>
    private void Map(long location, Cr2FocalLengthPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2FocalLengthIndex[] tagsOrder = (Cr2FocalLengthIndex[])Enum.GetValues(typeof(Cr2FocalLengthIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            Cr2FocalLengthIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2FocalLengthIndex.FocalLength:
                    Map(package.FocalLength, oldOffset);
                    continue;
                case Cr2FocalLengthIndex.FocalType:
                    Map(package.FocalType, oldOffset);
                    continue;
                case Cr2FocalLengthIndex.FocalPlaneXSize:
                    Map(package.FocalPlaneXSize, oldOffset);
                    continue;
                case Cr2FocalLengthIndex.FocalPlaneYSize:
                    Map(package.FocalPlaneYSize, oldOffset);
                    continue;
            }
        }
    }
    /// <summary>
    /// Writes AF configuration fields at 4-byte steps. The leading default breaks to the
    /// RawSLongTag fallback for unnamed members.
    /// </summary>
    private void Map(long location, Cr2AFConfigPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2AFConfigIndex[] tagsOrder = (Cr2AFConfigIndex[])Enum.GetValues(typeof(Cr2AFConfigIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 4)
        {
            Cr2AFConfigIndex key = tagsOrder[i];

            switch (key)
            {
                default:
                    break;
                case Cr2AFConfigIndex.AFConfigTool:
                    Map(package.AFConfigTool, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AFTrackingSensitivity:
                    Map(package.AFTrackingSensitivity, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AFAccelDecelTracking:
                    Map(package.AFAccelDecelTracking, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AFPointSwitching:
                    Map(package.AFPointSwitching, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AIServoFirstImage:
                    Map(package.AIServoFirstImage, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AIServoSecondImage:
                    Map(package.AIServoSecondImage, oldOffset);
                    continue;
                case Cr2AFConfigIndex.USMLensElectronicMF:
                    Map(package.USMLensElectronicMF, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AFAssistBeam:
                    Map(package.AFAssistBeam, oldOffset);
                    continue;
                case Cr2AFConfigIndex.OneShotAFRelease:
                    Map(package.OneShotAFRelease, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AutoAFPointSelEOSiTRAF:
                    Map(package.AutoAFPointSelEOSiTRAF, oldOffset);
                    continue;
                case Cr2AFConfigIndex.LensDriveWhenAFImpossible:
                    Map(package.LensDriveWhenAFImpossible, oldOffset);
                    continue;
                case Cr2AFConfigIndex.SelectAFAreaSelectionMode:
                    Map(package.SelectAFAreaSelectionMode, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AFAreaSelectionMethod:
                    Map(package.AFAreaSelectionMethod, oldOffset);
                    continue;
                case Cr2AFConfigIndex.OrientationLinkedAF:
                    Map(package.OrientationLinkedAF, oldOffset);
                    continue;
                case Cr2AFConfigIndex.ManualAFPointSelPattern:
                    Map(package.ManualAFPointSelPattern, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AFPointDisplayDuringFocus:
                    Map(package.AFPointDisplayDuringFocus, oldOffset);
                    continue;
                case Cr2AFConfigIndex.VFDisplayIllumination:
                    Map(package.VFDisplayIllumination, oldOffset);
                    continue;
                case Cr2AFConfigIndex.AFStatusViewfinder:
                    Map(package.AFStatusViewfinder, oldOffset);
                    continue;
                case Cr2AFConfigIndex.InitialAFPointInServo:
                    Map(package.InitialAFPointInServo, oldOffset);
                    continue;
            }
            var value = (RawSLongTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }
    /// <summary>
    /// Writes the AF micro-adjustment fields at 4-byte steps, with a RawSLongTag fallback for other
    /// members.
    /// </summary>
    private void Map(long location, Cr2AFMicroAdjPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2AFMicroAdjIndex[] tagsOrder = (Cr2AFMicroAdjIndex[])Enum.GetValues(typeof(Cr2AFMicroAdjIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 4)
        {
            Cr2AFMicroAdjIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2AFMicroAdjIndex.AFMicroAdjMode:
                    Map(package.AFMicroAdjMode, oldOffset);
                    continue;
                case Cr2AFMicroAdjIndex.AFMicroAdjValue:
                    Map(package.AFMicroAdjValue, oldOffset);
                    continue;
            }
            var value = (RawSLongTag)package[(uint)key];
            Map(value.TagValue, oldOffset);
        }
    }
    /// <summary>
    /// Writes AF info 2 fields at 2-byte steps. The default continues, so unnamed members are
    /// skipped but keep their 2-byte slot.
    /// </summary>
    private void Map(long location, Cr2AFInfo2Package package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2AFInfo2Index[] tagsOrder = (Cr2AFInfo2Index[])Enum.GetValues(typeof(Cr2AFInfo2Index));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            switch (tagsOrder[i])
            {
                default:
                    continue;
                case Cr2AFInfo2Index.AFInfoSize:
                    Map(package.AFInfoSize, oldOffset);
                    continue;
                case Cr2AFInfo2Index.AFAreaMode:
                    Map(package.AFAreaMode, oldOffset);
                    continue;
                case Cr2AFInfo2Index.NumAFPoints:
                    Map(package.NumAFPoints, oldOffset);
                    continue;
                case Cr2AFInfo2Index.ValidAFPoints:
                    Map(package.ValidAFPoints, oldOffset);
                    continue;
                case Cr2AFInfo2Index.CanonImageWidth:
                    Map(package.CanonImageWidth, oldOffset);
                    continue;
                case Cr2AFInfo2Index.CanonImageHeight:
                    Map(package.CanonImageHeight, oldOffset);
                    continue;
                case Cr2AFInfo2Index.AFImageWidth:
                    Map(package.AFImageWidth, oldOffset);
                    continue;
                case Cr2AFInfo2Index.AFImageHeight:
                    Map(package.AFImageHeight, oldOffset);
                    continue;
                case Cr2AFInfo2Index.AFAreaWidths:
                    Map(package.AFAreaWidths, oldOffset);
                    continue;
                case Cr2AFInfo2Index.AFAreaHeights:
                    Map(package.AFAreaHeights, oldOffset);
                    continue;
                case Cr2AFInfo2Index.AFAreaXPositions:
                    Map(package.AFAreaXPositions, oldOffset);
                    continue;
                case Cr2AFInfo2Index.AFAreaYPositions:
                    Map(package.AFAreaYPositions, oldOffset);
                    continue;
                case Cr2AFInfo2Index.AFPointsInFocus:
                    Map(package.AFPointsInFocus, oldOffset);
                    continue;
                case Cr2AFInfo2Index.AFPointsSelected:
                    Map(package.AFPointsSelected, oldOffset);
                    continue;
                case Cr2AFInfo2Index.PrimaryAFPoint:
                    Map(package.PrimaryAFPoint, oldOffset);
                    continue;
            }
        }
    }
    /// <summary>
    /// Writes AF info fields by the same layout rule: 2-byte steps, no fallback, and unnamed
    /// members still advance.
    /// </summary>
    private void Map(long location, Cr2AFInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        Cr2AFInfoIndex[] tagsOrder = (Cr2AFInfoIndex[])Enum.GetValues(typeof(Cr2AFInfoIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2)
        {
            switch (tagsOrder[i])
            {
                default:
                    continue;
                case Cr2AFInfoIndex.NumAFPoints:
                    Map(package.NumAFPoints, oldOffset);
                    continue;
                case Cr2AFInfoIndex.ValidAFPoints:
                    Map(package.ValidAFPoints, oldOffset);
                    continue;
                case Cr2AFInfoIndex.CanonImageWidth:
                    Map(package.CanonImageWidth, oldOffset);
                    continue;
                case Cr2AFInfoIndex.CanonImageHeight:
                    Map(package.CanonImageHeight, oldOffset);
                    continue;
                case Cr2AFInfoIndex.AFImageWidth:
                    Map(package.AFImageWidth, oldOffset);
                    continue;
                case Cr2AFInfoIndex.AFImageHeight:
                    Map(package.AFImageHeight, oldOffset);
                    continue;
                case Cr2AFInfoIndex.AFAreaWidth:
                    Map(package.AFAreaWidth, oldOffset);
                    continue;
                case Cr2AFInfoIndex.AFAreaHeight:
                    Map(package.AFAreaHeight, oldOffset);
                    continue;
                case Cr2AFInfoIndex.AFAreaXPositions:
                    Map(package.AFAreaXPositions, oldOffset);
                    continue;
                case Cr2AFInfoIndex.AFAreaYPositions:
                    Map(package.AFAreaYPositions, oldOffset);
                    continue;
                case Cr2AFInfoIndex.AFPointsInFocus:
                    Map(package.AFPointsInFocus, oldOffset);
                    continue;
                case Cr2AFInfoIndex.PrimaryAFPointAFInfo:
                    Map(package.PrimaryAFPointAFInfo, oldOffset);
                    continue;
                case Cr2AFInfoIndex.PrimaryAFPoint:
                    Map(package.PrimaryAFPoint, oldOffset);
                    continue;
            }
        }
    }
    /// <summary>
    /// Writes the white-balance block: a leading value, then one 16-byte slot per enum member.
    /// Example: at location 2000, the leading value goes at 2000 and the members at 2008, 2024,
    /// 2040 and so on.
    /// </summary>
    private void Map(long location, Cr2WBInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        // The value under index 0 is written first and is read as a RawSLongTag.
        Map(((RawSLongTag)package[0]).TagValue, oldOffset);

        // Move to next tag
        oldOffset = oldOffset + 8;

        Cr2WBInfoIndex[] tagsOrder = (Cr2WBInfoIndex[])Enum.GetValues(typeof(Cr2WBInfoIndex));

        // Each member advances by 16 bytes; unnamed members fall back to the indexer as
        // RawSLongTag values.
        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 2 * 8)
        {
            switch (tagsOrder[i])
            {
                case Cr2WBInfoIndex.WB_GRBGLevelsAuto:
                    Map(package.WB_GRBGLevelsAuto, oldOffset);
                    continue;
                case Cr2WBInfoIndex.WB_GRBGLevelsDaylight:
                    Map(package.WB_GRBGLevelsDaylight, oldOffset);
                    continue;
                case Cr2WBInfoIndex.WB_GRBGLevelsCloudy:
                    Map(package.WB_GRBGLevelsCloudy, oldOffset);
                    continue;
                case Cr2WBInfoIndex.WB_GRBGLevelsTungsten:
                    Map(package.WB_GRBGLevelsTungsten, oldOffset);
                    continue;
                case Cr2WBInfoIndex.WB_GRBGLevelsFluorescent:
                    Map(package.WB_GRBGLevelsFluorescent, oldOffset);
                    continue;
                case Cr2WBInfoIndex.WB_GRBGLevelsFluorHigh:
                    Map(package.WB_GRBGLevelsFluorHigh, oldOffset);
                    continue;
                case Cr2WBInfoIndex.WB_GRBGLevelsFlash:
                    Map(package.WB_GRBGLevelsFlash, oldOffset);
                    continue;
                case Cr2WBInfoIndex.WB_GRBGLevelsUnderwater:
                    Map(package.WB_GRBGLevelsUnderwater, oldOffset);
                    continue;
                case Cr2WBInfoIndex.WB_GRBGLevelsCustom1:
                    Map(package.WB_GRBGLevelsCustom1, oldOffset);
                    continue;
                case Cr2WBInfoIndex.WB_GRBGLevelsCustom2:
                    Map(package.WB_GRBGLevelsCustom2, oldOffset);
                    continue;
            }
            var value = (RawSLongTag)package[(uint)tagsOrder[i]];
            Map(value.TagValue, oldOffset);
        }
    }
    /// <summary>
    /// Writes log-info fields at 4-byte steps; unnamed members are skipped and still take 4 bytes.
    /// </summary>
    private void Map(long location, Cr2LogInfoPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;

        Cr2LogInfoIndex[] tagsOrder = (Cr2LogInfoIndex[])Enum.GetValues(typeof(Cr2LogInfoIndex));

        for (int i = 0; i < tagsOrder.Length; i++, oldOffset += 4)
        {
            Cr2LogInfoIndex key = tagsOrder[i];

            switch (key)
            {
                case Cr2LogInfoIndex.CompressionFormat:
                    Map(package.CompressionFormat, oldOffset);
                    continue;
                case Cr2LogInfoIndex.Sharpness:
                    Map(package.Sharpness, oldOffset);
                    continue;
                case Cr2LogInfoIndex.Saturation:
                    Map(package.Saturation, oldOffset);
                    continue;
                case Cr2LogInfoIndex.ColorTone:
                    Map(package.ColorTone, oldOffset);
                    continue;
                case Cr2LogInfoIndex.ColorSpace2:
                    Map(package.ColorSpace2, oldOffset);
                    continue;
                case Cr2LogInfoIndex.ColorMatrix:
                    Map(package.ColorMatrix, oldOffset);
                    continue;
                case Cr2LogInfoIndex.CanonLogVersion:
                    Map(package.CanonLogVersion, oldOffset);
                    continue;
            }
        }
    }
    /// <summary>
    /// Writes camera-settings fields at 2-byte steps for as many enum members as the package has
    /// descriptors. Members within that count but without a case still advance by 2 without a
    /// write.
    /// </summary>
    private void Map(long location, Cr2CameraSettingsPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetModifiedStream().Position = location;
        long oldOffset = GetModifiedStream().Position;
        int count = 0;

        foreach (var key in (Cr2CameraSettingsIndex[])Enum.GetValues(typeof(Cr2CameraSettingsIndex)))
        {
            if (count < package.GetDescriptors().Count)
            {
                count++;
                switch (key)
                {
                    case Cr2CameraSettingsIndex.MacroMode: Map(package.MacroMode, oldOffset); break;
                    case Cr2CameraSettingsIndex.SelfTimer: Map(package.SelfTimer, oldOffset); break;
                    case Cr2CameraSettingsIndex.Quality: Map(package.Quality, oldOffset); break;
                    case Cr2CameraSettingsIndex.CanonFlashMode: Map(package.CanonFlashMode, oldOffset); break;
                    case Cr2CameraSettingsIndex.ContinuousDrive: Map(package.ContinuousDrive, oldOffset); break;
                    case Cr2CameraSettingsIndex.FocusMode: Map(package.FocusMode, oldOffset); break;
                    case Cr2CameraSettingsIndex.RecordMode: Map(package.RecordMode, oldOffset); break;
                    case Cr2CameraSettingsIndex.CanonImageSize: Map(package.CanonImageSize, oldOffset); break;
                    case Cr2CameraSettingsIndex.EasyMode: Map(package.EasyMode, oldOffset); break;
                    case Cr2CameraSettingsIndex.DigitalZoom: Map(package.DigitalZoom, oldOffset); break;
                    case Cr2CameraSettingsIndex.Contrast: Map(package.Contrast, oldOffset); break;
                    case Cr2CameraSettingsIndex.Saturation: Map(package.Saturation, oldOffset); break;
                    case Cr2CameraSettingsIndex.Sharpness: Map(package.Sharpness, oldOffset); break;
                    case Cr2CameraSettingsIndex.CameraIso: Map(package.CameraIso, oldOffset); break;
                    case Cr2CameraSettingsIndex.MeteringMode: Map(package.MeteringMode, oldOffset); break;
                    case Cr2CameraSettingsIndex.FocusRange: Map(package.FocusRange, oldOffset); break;
                    case Cr2CameraSettingsIndex.AFPoint: Map(package.AFPoint, oldOffset); break;
                    case Cr2CameraSettingsIndex.CanonExposureMode: Map(package.CanonExposureMode, oldOffset); break;
                    case Cr2CameraSettingsIndex.LensType: Map(package.LensType, oldOffset); break;
                    case Cr2CameraSettingsIndex.MaxFocalLength: Map(package.MaxFocalLength, oldOffset); break;
                    case Cr2CameraSettingsIndex.MinFocalLength: Map(package.MinFocalLength, oldOffset); break;
                    case Cr2CameraSettingsIndex.FocalUnits: Map(package.FocalUnits, oldOffset); break;
                    case Cr2CameraSettingsIndex.MaxAperture: Map(package.MaxAperture, oldOffset); break;
                    case Cr2CameraSettingsIndex.MinAperture: Map(package.MinAperture, oldOffset); break;
                    case Cr2CameraSettingsIndex.FlashActivity: Map(package.FlashActivity, oldOffset); break;
                    case Cr2CameraSettingsIndex.FlashBits: Map(package.FlashBits, oldOffset); break;
                    case Cr2CameraSettingsIndex.FocusContinuous: Map(package.FocusContinuous, oldOffset); break;
                    case Cr2CameraSettingsIndex.AESetting: Map(package.AESetting, oldOffset); break;
                    case Cr2CameraSettingsIndex.ImageStabilization: Map(package.ImageStabilization, oldOffset); break;
                    case Cr2CameraSettingsIndex.DisplayAperture: Map(package.DisplayAperture, oldOffset); break;
                    case Cr2CameraSettingsIndex.ZoomSourceWidth: Map(package.ZoomSourceWidth, oldOffset); break;
                    case Cr2CameraSettingsIndex.ZoomTargetWidth: Map(package.ZoomTargetWidth, oldOffset); break;
                    case Cr2CameraSettingsIndex.SpotMeteringMode: Map(package.SpotMeteringMode, oldOffset); break;
                    case Cr2CameraSettingsIndex.PhotoEffect: Map(package.PhotoEffect, oldOffset); break;
                    case Cr2CameraSettingsIndex.ManualFlashOutput: Map(package.ManualFlashOutput, oldOffset); break;
                    case Cr2CameraSettingsIndex.ColorTone: Map(package.ColorTone, oldOffset); break;
                    case Cr2CameraSettingsIndex.SRAWQuality: Map(package.SRAWQuality, oldOffset); break;
                }
                oldOffset += 2;
            }
        }
    }

    /// <summary>
    /// Rewrites the GPS directory. The data stream is read at the directory's original position,
    /// while the modified stream is moved to its translated one; the entries themselves are
    /// translated inside the write helpers.
    /// </summary>
    private void Map(long location, GpsIfdPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetDataStream().Position = location;
        GetModifiedStream().Position = MapOffset(location);
        // The entry count is read from the data stream; each MapEntry call then consumes one
        // 12-byte entry in turn.
        int count = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        for (int i = 0; i < count; i++)
        {
            MapEntry(package);
        }
    }
    /// <summary>
    /// Reads one GPS entry and writes the package's value for it. Tag numbers 0 to 31 are the Exif
    /// GPS tags. Any other tag returns after ReadEntry, so its bytes stay as copied, apart from a
    /// relocated value offset.
    /// </summary>
    private void MapEntry(GpsIfdPackage package)
    {
        ReadEntry(out uint tag, out ushort type, out long countPosition, out uint count, out long valuePosition, out byte[] data);
        object value;
        switch (tag)
        {
            case 0: value = package.GPSVersionID; break;
            case 1: value = package.GPSLatitudeRef; break;
            case 2: value = package.GPSLatitude; break;
            case 3: value = package.GPSLongitudeRef; break;
            case 4: value = package.GPSLongitude; break;
            case 5: value = package.GPSAltitudeRef; break;
            case 6: value = package.GPSAltitude; break;
            case 7: value = package.GPSTimeStamp; break;
            case 8: value = package.GPSSatellites; break;
            case 9: value = package.GPSStatus; break;
            case 10: value = package.GPSMeasureMode; break;
            case 11: value = package.GPSDOP; break;
            case 12: value = package.GPSSpeedRef; break;
            case 13: value = package.GPSSpeed; break;
            case 14: value = package.GPSTrackRef; break;
            case 15: value = package.GPSTrack; break;
            case 16: value = package.GPSImgDirectionRef; break;
            case 17: value = package.GPSImgDirection; break;
            case 18: value = package.GPSMapDatum; break;
            case 19: value = package.GPSDestLatitudeRef; break;
            case 20: value = package.GPSDestLatitude; break;
            case 21: value = package.GPSDestLongitudeRef; break;
            case 22: value = package.GPSDestLongitude; break;
            case 23: value = package.GPSDestBearingRef; break;
            case 24: value = package.GPSDestBearing; break;
            case 25: value = package.GPSDestDistanceRef; break;
            case 26: value = package.GPSDestDistance; break;
            case 27: value = package.GPSProcessingMethod; break;
            case 28: value = package.GPSAreaInformation; break;
            case 29: value = package.GPSDateStamp; break;
            case 30: value = package.GPSDifferential; break;
            case 31: value = package.GPSHPositioningError; break;
            default:
                return;
        }
        WriteEntry(value, type, count, countPosition, valuePosition, data);
    }

    /// <summary>
    /// Rewrites the interoperability directory the same way as the GPS directory: it reads at the
    /// original position and moves the modified stream to the translated one.
    /// </summary>
    private void Map(long location, InteroperabilityIFDPointerPackage package)
    {
        if (package == null)
        {
            return;
        }
        GetDataStream().Position = location;
        GetModifiedStream().Position = MapOffset(location);
        int count = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        for (int i = 0; i < count; i++)
        {
            MapEntry(package);
        }
    }
    /// <summary>
    /// Only tags 1 and 2 are written; for any other tag, ReadEntry has still relocated an
    /// out-of-line value offset.
    /// </summary>
    private void MapEntry(InteroperabilityIFDPointerPackage package)
    {
        ReadEntry(out uint tag, out ushort type, out long countPosition, out uint count, out long valuePosition, out byte[] data);
        object value;
        switch (tag)
        {
            case 1: value = package.TagInteropIndex; break;
            case 2: value = package.TagInteropVersion; break;
            default:
                return;
        }
        WriteEntry(value, type, count, countPosition, valuePosition, data);
    }

    /// <summary>
    /// Walks the TIFF directory and writes the package's values. Both streams are set to the
    /// untranslated location, and writes reach the modified stream through the translating helpers.
    /// </summary>
    private void Map(long location, RawTiffTagPackage package)
    {
        GetDataStream().Position = location;
        GetModifiedStream().Position = location;
        // The count comes from the data stream, so the walk covers every entry as read, including
        // one that Map(Cr2Package) removed; MapEntry writes nothing for that entry.
        int count = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        // Reading the count moves the data stream past it, so ReadEntry starts at the first entry.
        for (int i = 0; i < count; i++)
        {
            MapEntry(package);
        }
    }
    /// <summary>
    /// Writes one TIFF entry. The offsets in tags 273 and 34665, and the GPS pointer when it is
    /// kept, are translated before writing; because MapOffset returns long, WriteTag stores them
    /// through WriteInt64 in the entry's value field.
    /// </summary>
    private void MapEntry(RawTiffTagPackage package)
    {
        ReadEntry(out uint tag, out ushort type, out long countPosition, out uint count, out long valuePosition, out byte[] data);
        object value;
        switch (tag)
        {
            case 256: value = package.ImageWidth; break;
            case 257: value = package.ImageHeight; break;
            case 258: value = package.BitsPerSample; break;
            case 259: value = package.Compression; break;
            case 262: value = package.PhotometricInterpretation; break;
            case 270: value = package.ImageDescription; break;
            case 271: value = package.Make; break;
            case 272: value = package.Model; break;
            // Example: strip data at 9000 with a shift {800: -40} is written as 8960.
            case 273: value = MapOffset(package.StripOffset); break;
            case 274: value = package.Orientation; break;
            case 277: value = package.SamplesPerPixel; break;
            case 278: value = package.RowsPerStrip; break;
            case 279: value = package.StripByteCounts; break;
            case 282: value = package.XResolution; break;
            case 283: value = package.YResolution; break;
            case 284: value = package.PlanarConfiguration; break;
            case 296: value = package.ResolutionUnit; break;
            case 301: value = package.TransferFunction; break;
            case 305: value = package.Software; break;
            case 306: value = package.DateTime; break;
            case 315: value = package.Artist; break;
            case 318: value = package.WhitePoint; break;
            case 319: value = package.PrimaryChromaticities; break;
            case 513: value = package.JpegInterchangeFormat; break;
            case 514: value = package.JpegInterchangeFormatLength; break;
            case 529: value = package.YCbCrCoefficients; break;
            case 530: value = package.YCbCrSubSampling; break;
            case 531: value = package.YCbCrPositioning; break;
            case 532: value = package.ReferenceBlackWhite; break;
            case 33432: value = package.Copyright; break;
            case 34665: value = MapOffset(package.EXIF); break;
            // The skip mirrors the removal rule in Map(Cr2Package), so the removed pointer entry
            // is never written; otherwise the GPS pointer is translated like the EXIF one.
            case 34853: if (package.GpsIfdPackage == null && package.GpsIfd != 0) { return; } value = MapOffset(package.GpsIfd); break;
            // Unknown tags keep the bytes copied from the source.
            default:
                return;
        }
        WriteEntry(value, type, count, countPosition, valuePosition, data);
    }

    /// <summary>
    /// Walks the EXIF directory from its data-stream position, one entry per MapEntry call.
    /// </summary>
    private void Map(long location, RawExifTagPackage package)
    {
        GetDataStream().Position = location;
        GetModifiedStream().Position = location;
        int count = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        for (int i = 0; i < count; i++)
        {
            MapEntry(package);
        }
    }
    /// <summary>
    /// Writes one EXIF entry. The maker-note and interoperability pointers go through WritePointer,
    /// so their 4-byte value is translated; every other known tag is written from the package as
    /// stored.
    /// </summary>
    private void MapEntry(RawExifTagPackage package)
    {
        ReadEntry(out uint tag, out ushort type, out long countPosition, out uint count, out long valuePosition, out byte[] data);
        object value;
        switch (tag)
        {
            case 33434: value = package.ExposureTime; break;
            case 33437: value = package.FNumber; break;
            case 34850: value = package.ExposureProgram; break;
            case 34852: value = package.SpectralSensitivity; break;
            case 34855: value = package.PhotographicSensitivity; break;
            case 34856: value = package.OECF; break;
            case 34864: value = package.SensitivityType; break;
            case 34865: value = package.StandardOutputSensitivity; break;
            case 34866: value = package.RecommendedExposureIndex; break;
            case 34867: value = package.ISOSpeed; break;
            case 34868: value = package.ISOSpeedLatitudeyyy; break;
            case 34869: value = package.ISOSpeedLatitudezzz; break;
            case 36864: value = package.ExifVersion; break;
            case 36867: value = package.DateTimeOriginal; break;
            case 36868: value = package.DateTimeDigitized; break;
            case 36880: value = package.OffsetTime; break;
            case 36881: value = package.OffsetTimeOriginal; break;
            case 36882: value = package.OffsetTimeDigitized; break;
            case 37121: value = package.ComponentsConfiguration; break;
            case 37377: value = package.ShutterSpeedValue; break;
            case 37378: value = package.ApertureValue; break;
            case 37379: value = package.BrightnessValue; break;
            case 37380: value = package.ExposureBiasValue; break;
            case 37381: value = package.MaxApertureValue; break;
            case 37382: value = package.SubjectDistance; break;
            case 37383: value = package.MeteringMode; break;
            case 37384: value = package.LightSource; break;
            case 37385: value = package.Flash; break;
            case 37386: value = package.FocalLength; break;
            case 37396: value = package.SubjectArea; break;
            // The maker-note pointer gets its translated position, written as 4 bytes.
            case 37500:
                WritePointer(package.MakerNote, type, count, countPosition, valuePosition, data);
                return;
            case 37510: value = package.UserComment; break;
            case 37520: value = package.SubSecTime; break;
            case 37521: value = package.SubSecTimeOriginal; break;
            case 37522: value = package.SubSecTimeDigitized; break;
            case 37888: value = package.Temperature; break;
            case 37889: value = package.Humidity; break;
            case 37890: value = package.Pressure; break;
            case 37891: value = package.WaterDepth; break;
            case 37892: value = package.Acceleration; break;
            case 37893: value = package.CameraElevationAngle; break;
            case 40960: value = package.FlashpixVersion; break;
            case 40961: value = package.ColorSpace; break;
            case 40962: value = package.PixelXDimension; break;
            case 40963: value = package.PixelYDimension; break;
            case 40964: value = package.RelatedSoundFile; break;
            // The interoperability pointer is translated the same way, matching the translated
            // position its own walk uses.
            case 40965:
                WritePointer(package.InteroperabilityIFDPointer, type, count, countPosition, valuePosition, data);
                return;
            case 41483: value = package.FlashEnergy; break;
            case 41484: value = package.SpatialFrequencyResponse; break;
            case 41486: value = package.FocalPlaneXResolution; break;
            case 41487: value = package.FocalPlaneYResolution; break;
            case 41488: value = package.FocalPlaneResolutionUnit; break;
            case 41492: value = package.SubjectLocation; break;
            case 41493: value = package.ExposureIndex; break;
            case 41495: value = package.SensingMethod; break;
            case 41728: value = package.FileSource; break;
            case 41729: value = package.SceneType; break;
            case 41730: value = package.CFAPattern; break;
            case 41985: value = package.CustomRendered; break;
            case 41986: value = package.ExposureMode; break;
            case 41987: value = package.WhiteBalance; break;
            case 41988: value = package.DigitalZoomRatio; break;
            case 41989: value = package.FocalLengthIn35mmFilm; break;
            case 41990: value = package.SceneCaptureType; break;
            case 41991: value = package.GainControl; break;
            case 41992: value = package.Contrast; break;
            case 41993: value = package.Saturation; break;
            case 41994: value = package.Sharpness; break;
            case 41995: value = package.DeviceSettingDescription; break;
            case 41996: value = package.SubjectDistanceRange; break;
            case 42016: value = package.ImageUniqueID; break;
            case 42032: value = package.CameraOwnerName; break;
            case 42033: value = package.BodySerialNumber; break;
            case 42034: value = package.LensSpecification; break;
            case 42035: value = package.LensMake; break;
            case 42036: value = package.LensModel; break;
            case 42037: value = package.LensSerialNumber; break;
            case 42080: value = package.CompositeImage; break;
            case 42081: value = package.SourceImageNumberOfCompositeImage; break;
            case 42082: value = package.SourceExposureTimesOfCompositeImage; break;
            case 42240: value = package.Gamma; break;
            default:
                return;
        }
        WriteEntry(value, type, count, countPosition, valuePosition, data);
    }

    /// <summary>
    /// Walks the maker-note directory. CreateStream writes sub-block contents separately; this walk
    /// only rewrites the entries and their pointers.
    /// </summary>
    private void Map(long location, Cr2MakerNotePackage package)
    {
        GetDataStream().Position = location;
        GetModifiedStream().Position = location;
        int count = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        for (int i = 0; i < count; i++)
        {
            MapEntry(package);
        }
    }
    /// <summary>
    /// Writes one maker-note entry. Sub-block pointers jump to a shared label that writes the
    /// translated position, and plain values are written as stored in the package.
    /// </summary>
    private void MapEntry(Cr2MakerNotePackage package)
    {
        ReadEntry(out uint tag, out ushort type, out long countPosition, out uint count, out long valuePosition, out byte[] data);
        long pointer;
        object value;
        switch (tag)
        {
            // The pointer is the untranslated data-stream position; translation happens in
            // WritePointer.
            case 1: pointer = package.CameraSettings; goto WritePointerEntry;
            case 2: pointer = package.Cr2FocalLength; goto WritePointerEntry;
            case 4: pointer = package.Cr2ShotInfo; goto WritePointerEntry;
            case 5: pointer = package.Cr2Panorama; goto WritePointerEntry;
            case 6: value = package.ImageType; break;
            case 7: value = package.FirmwareVersion; break;
            case 8: value = package.FileNumber; break;
            case 9: value = package.OwnerName; break;
            case 12: value = package.SerialNumber; break;
            case 13: pointer = package.CameraInfo; goto WritePointerEntry;
            case 14: value = package.FileLength; break;
            case 15: pointer = package.CustomFunctions; goto WritePointerEntry;
            case 16: value = package.ModelID; break;
            case 17: pointer = package.Cr2MovieInfo; goto WritePointerEntry;
            case 18: pointer = package.GetAFInfo(); goto WritePointerEntry;
            case 19: value = package.ThumbnailImageValidArea; break;
            case 21: value = package.SerialNumberFormat; break;
            case 26: value = package.SuperMacro; break;
            case 28: value = package.DateStampMode; break;
            case 29: value = package.MyColors; break;
            case 35: value = package.Categories; break;
            case 36: pointer = package.FaceDetect1; goto WritePointerEntry;
            case 37: pointer = package.FaceDetect2; goto WritePointerEntry;
            case 38: pointer = package.Cr2AFInfo2; goto WritePointerEntry;
            case 39: value = package.ContrastInfo; break;
            case 40: value = package.ImageUniqueID; break;
            case 41: pointer = package.Cr2WBInfo; goto WritePointerEntry;
            case 47: pointer = package.FaceDetect3; goto WritePointerEntry;
            case 53: pointer = package.Cr2TimeInfo; goto WritePointerEntry;
            case 60: pointer = package.Cr2AFInfo3; goto WritePointerEntry;
            case 131: value = package.OriginalDecisionDataOffset; break;
            case 144: pointer = package.Cr2Functions1D; goto WritePointerEntry;
            case 145: pointer = package.Cr2PersonalFuncs; goto WritePointerEntry;
            case 146: pointer = package.Cr2PersonalFuncValues; goto WritePointerEntry;
            case 147: pointer = package.Cr2FileInfo; goto WritePointerEntry;
            case 149: value = package.LensModel; break;
            case 150: value = package.InternalSerialNumber; break;
            case 152: pointer = package.Cr2CropInfo; goto WritePointerEntry;
            case 153: pointer = package.GetFunctions2(); goto WritePointerEntry;
            case 154: pointer = package.Cr2AspectInfo; goto WritePointerEntry;
            case 160: pointer = package.Cr2Processing; goto WritePointerEntry;
            case 169: pointer = package.Cr2ColorBalance; goto WritePointerEntry;
            case 170: value = package.MeasuredColor; break;
            case 174: value = package.ColorTemperature; break;
            case 176: value = package.CanonFlags; break;
            case 177: pointer = package.Cr2ModifiedInfo; goto WritePointerEntry;
            case 180: value = package.ColorSpace; break;
            case 182: pointer = package.PreviewImageInfo; goto WritePointerEntry;
            case 208: value = package.VRDOffset; break;
            case 224: pointer = package.Cr2SensorInfo; goto WritePointerEntry;
            case 16385: pointer = package.ColorData1; goto WritePointerEntry;
            case 16387: pointer = package.Cr2ColorInfo; goto WritePointerEntry;
            case 16392: value = package.PictureStyleUserDef; break;
            case 16393: value = package.PictureStylePC; break;
            case 16400: value = package.CustomPictureStyleFileName; break;
            case 16403: pointer = package.Cr2AFMicroAdj; goto WritePointerEntry;
            case 16405: pointer = package.VignettingCorr; goto WritePointerEntry;
            case 16406: pointer = package.GetVignettingCorr2(); goto WritePointerEntry;
            case 16408: pointer = package.Cr2LightingOpt; goto WritePointerEntry;
            case 16409: value = package.LensInfo; break;
            case 16416: value = package.AmbienceInfo; break;
            case 16417: pointer = package.Cr2MultiExp; goto WritePointerEntry;
            case 16421: pointer = package.HDRInfo; goto WritePointerEntry;
            case 16422: pointer = package.Cr2LogInfo; goto WritePointerEntry;
            case 16424: pointer = package.Cr2AFConfig; goto WritePointerEntry;
            case 16447: pointer = package.RawBurstModeRoll; goto WritePointerEntry;
            // Tags not listed keep their copied bytes, apart from an offset relocated by
            // ReadEntry.
            default:
                return;
        }
        // The explicit return keeps value entries from falling through into the pointer write
        // below.
        WriteEntry(value, type, count, countPosition, valuePosition, data);
        return;

    // Reached only through the goto statements, with pointer holding a data-stream position.
    WritePointerEntry:
        WritePointer(pointer, type, count, countPosition, valuePosition, data);
    }

    /// <summary>
    /// Walks IFD1 from its data-stream position; only the thumbnail offset and length are written.
    /// </summary>
    private void Map(long location, RawIFD1Package package)
    {
        GetDataStream().Position = location;
        GetModifiedStream().Position = location;
        int count = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        for (int i = 0; i < count; i++)
        {
            MapEntry(package);
        }
    }
    private void MapEntry(RawIFD1Package package)
    {
        ReadEntry(out uint tag, out ushort type, out long countPosition, out uint count, out long valuePosition, out byte[] data);
        object value;
        switch (tag)
        {
            // The thumbnail offset is translated so that it follows any shift recorded before it.
            case 513: value = MapOffset(package.ThumbnailOffset); break;
            case 514: value = package.ThumbnailLenght; break;
            default:
                return;
        }
        WriteEntry(value, type, count, countPosition, valuePosition, data);
    }

    /// <summary>
    /// Walks IFD2; the strip offset is the one value translated.
    /// </summary>
    private void Map(long location, RawIFD2Package package)
    {
        GetDataStream().Position = location;
        GetModifiedStream().Position = location;
        int count = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        for (int i = 0; i < count; i++)
        {
            MapEntry(package);
        }
    }
    private void MapEntry(RawIFD2Package package)
    {
        ReadEntry(out uint tag, out ushort type, out long countPosition, out uint count, out long valuePosition, out byte[] data);
        object value;
        switch (tag)
        {
            case 256: value = package.ImageWidth; break;
            case 257: value = package.ImageHeight; break;
            case 258: value = package.BitsPerSample; break;
            case 259: value = package.Compression; break;
            case 262: value = package.PhotometricInterpretation; break;
            case 273: value = MapOffset(package.StripOffset); break;
            case 277: value = package.SamplesPerPixel; break;
            case 278: value = package.RowPerStrip; break;
            case 279: value = package.StripByteCounts; break;
            case 284: value = package.PlanarConfiguration; break;
            case 50649: value = package.Unknown1; break;
            case 50885: value = package.Unknown2; break;
            case 50908: value = package.Unknown3; break;
            default:
                return;
        }
        WriteEntry(value, type, count, countPosition, valuePosition, data);
    }

    /// <summary>
    /// Walks IFD3; as in IFD2, only the strip offset is translated.
    /// </summary>
    private void Map(long location, RawIFD3Package package)
    {
        GetDataStream().Position = location;
        GetModifiedStream().Position = location;
        int count = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        for (int i = 0; i < count; i++)
        {
            MapEntry(package);
        }
    }
    private void MapEntry(RawIFD3Package package)
    {
        ReadEntry(out uint tag, out ushort type, out long countPosition, out uint count, out long valuePosition, out byte[] data);
        object value;
        switch (tag)
        {
            case 256: value = package.ImageWidth; break;
            case 257: value = package.ImageHeight; break;
            case 259: value = package.Compression; break;
            case 273: value = MapOffset(package.StripOffset); break;
            case 279: value = package.StripByteCounts; break;
            case 50648: value = package.Unknown1; break;
            case 50656: value = package.Unknown2; break;
            case 50752: value = package.Unknown3; break;
            case 50885: value = package.Unknown4; break;
            default:
                return;
        }
        WriteEntry(value, type, count, countPosition, valuePosition, data);
    }

    /// <summary>
    /// Reads one 12-byte directory entry from the data stream and hands back its fields, the
    /// positions of its count and value fields, and the raw value bytes. When the value lives
    /// outside the entry, the 4 value bytes in the modified stream are replaced at once by the
    /// translated offset, so every entry's out-of-line pointer is updated even if its tag is never
    /// written.
    /// </summary>
    private void ReadEntry(out uint tag, out ushort type, out long countPosition, out uint count, out long valuePosition, out byte[] data)
    {
        // Each read advances the data stream, so consecutive calls walk a directory entry by
        // entry.
        tag = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        type = GetStreamHandler().ReadUInt16(GetDataStream(), 2);
        // Both positions are data-stream positions; callers pass them to helpers that translate
        // them.
        countPosition = GetDataStream().Position;
        count = GetStreamHandler().ReadUInt32(GetDataStream(), 4);
        // valuePosition is the 4-byte field that holds either the value itself or the offset of
        // the value.
        valuePosition = GetDataStream().Position;
        data = GetStreamHandler().ReadBytes(GetDataStream(), 4);

        // values stored outside the entry get a relocated offset
        if (IsStoredByOffset(type, count))
        {
            // Remove and insert both translate valuePosition, so the four bytes at the entry's
            // place in the modified stream are swapped for the relocated offset.
            RemoveBytes(GetModifiedStream(), valuePosition, 4L);
            InsertBytes(GetModifiedStream(), valuePosition, MapOffsetBytes(data));
        }
    }

    /// <summary>
    /// Writes a value through WriteTag, sized from the entry's type and count: inline for values up
    /// to four bytes, and in the out-of-line area otherwise.
    /// </summary>
    private void WriteEntry(object value, ushort type, uint count, long countPosition, long valuePosition, byte[] data)
    {
        WriteTag(value, valuePosition, IsStoredByOffset(type, count), data, GetSize(type, count), (uint)countPosition);
    }

    /// <summary>
    /// Writes a pointer by translating the data-stream position and putting it into the entry's
    /// 4-byte value field. Example: pointer 1000 with shift {500: +8} is written as 1008.
    /// </summary>
    private void WritePointer(long offset, ushort type, uint count, long countPosition, long valuePosition, byte[] data)
    {
        WriteTag(MapOffset(offset), valuePosition, IsStoredByOffset(type, count), data, 4u, (uint)countPosition);
    }

    /// <summary>
    /// Chooses a writer by the value's runtime type. Scalars (ushort, long, byte) are written into
    /// the entry's value field at position. Arrays, rationals, strings and byte arrays are written
    /// only when the entry is stored by offset, at the offset held in data. A null value, or any
    /// other type such as int, reaches the exception.
    /// </summary>
    private void WriteTag(object value, long position, bool isStoredByOffset, byte[] data, uint size, uint countPosition)
    {
        if (value is ushort)
        {
            WriteUInt16(position, (ushort)value);
        }
        else if (value is ushort[])
        {
            // When the out-of-line writers find the value stored inline, they write nothing, and
            // the inline bytes copied from the source remain.
            WriteArray((ushort[])value, isStoredByOffset, data, size);
        }
        else if (value is float)
        {
            WriteRational((float)value, isStoredByOffset, data, size);
        }
        else if (value is double[])
        {
            WriteRationals((double[])value, isStoredByOffset, data, size);
        }
        else if (value is long)
        {
            // long is how translated offsets arrive, from MapOffset and WritePointer.
            WriteInt64(position, (long)value, size);
        }
        else if (value is string)
        {
            // countPosition is passed on because only a string can change its entry's count.
            WriteString((string)value, isStoredByOffset, data, size, countPosition);
        }
        else if (value is byte[])
        {
            WriteBytes((byte[])value, isStoredByOffset, data, size);
        }
        else if (value is long[])
        {
            WriteArray((long[])value, isStoredByOffset, data, size);
        }
        else if (value is byte)
        {
            WriteByte(position, (byte)value);
        }
        else
        {
            throw new Exception("Unknown value type");
        }
    }

    /// <summary>
    /// Replaces the entry's 4-byte value field: the ushort fills the first two bytes in machine
    /// order and the last two are zero. Example: 0x0102 on a little-endian machine becomes 02 01 00
    /// 00.
    /// </summary>
    private void WriteUInt16(long position, ushort value)
    {
        RemoveBytes(GetModifiedStream(), position, 4L);
        byte[] buffer = new byte[4];
        byte[] bytes = BitConverter.GetBytes(value);
        for (int i = 0; i < bytes.Length; i++)
        {
            buffer[i] = bytes[i];
        }
        InsertBytes(GetModifiedStream(), position, buffer);
    }

    /// <summary>
    /// Replaces two bytes at position with the byte widened to a short, so on a little-endian
    /// machine the byte comes first and a zero second. The other two bytes of the value field are
    /// left as copied.
    /// </summary>
    private void WriteByte(long position, byte value)
    {
        RemoveBytes(GetModifiedStream(), position, 2L);
        byte[] buffer = new byte[2];
        byte[] bytes = BitConverter.GetBytes((short)value);
        for (int i = 0; i < bytes.Length; i++)
        {
            buffer[i] = bytes[i];
        }
        InsertBytes(GetModifiedStream(), position, buffer);
    }

    /// <summary>
    /// Writes a ushort array into its out-of-line area at the offset read from the raw value bytes.
    /// The area is removed and refilled with exactly size bytes, padded with zeros when the values
    /// are shorter; values that encode to more than size bytes make the copy throw
    /// IndexOutOfRangeException.
    /// </summary>
    private void WriteArray(ushort[] values, bool isStoredByOffset, byte[] data, uint size)
    {
        if (isStoredByOffset)
        {
            // GetValueFromBytes decodes the untranslated offset, with the stream handler as byte
            // converter; RemoveBytes and InsertBytes then translate it.
            long position = ExifTagHelper.GetValueFromBytes(data, (ByteConverter)GetStreamHandler());
            RemoveBytes(GetModifiedStream(), position, size);
            List<byte> bytes = new List<byte>();
            foreach (ushort item in values)
            {
                bytes.AddRange(BitConverter.GetBytes(item));
            }
            // The buffer is exactly size bytes, so the stream keeps its length when the values
            // fit.
            byte[] buffer = new byte[(int)size];
            for (int i = 0; i < bytes.Count; i++)
            {
                buffer[i] = bytes[i];
            }
            InsertBytes(GetModifiedStream(), position, buffer);
        }
    }

    /// <summary>
    /// Same as the ushort version, except that each value is cut to a uint and written as 4 bytes.
    /// </summary>
    private void WriteArray(long[] values, bool isStoredByOffset, byte[] data, uint size)
    {
        if (isStoredByOffset)
        {
            long position = ExifTagHelper.GetValueFromBytes(data, (ByteConverter)GetStreamHandler());
            RemoveBytes(GetModifiedStream(), position, size);
            List<byte> bytes = new List<byte>();
            foreach (long item in values)
            {
                // The cast keeps the low 32 bits, so values above uint.MaxValue lose their high
                // bits.
                bytes.AddRange(BitConverter.GetBytes((uint)item));
            }
            byte[] buffer = new byte[(int)size];
            for (int i = 0; i < bytes.Count; i++)
            {
                buffer[i] = bytes[i];
            }
            InsertBytes(GetModifiedStream(), position, buffer);
        }
    }

    /// <summary>
    /// Copies a byte array into its out-of-line area, padded with zeros to size; an array longer
    /// than size throws IndexOutOfRangeException.
    /// </summary>
    private void WriteBytes(byte[] values, bool isStoredByOffset, byte[] data, uint size)
    {
        if (isStoredByOffset)
        {
            long position = ExifTagHelper.GetValueFromBytes(data, (ByteConverter)GetStreamHandler());
            RemoveBytes(GetModifiedStream(), position, size);
            byte[] buffer = new byte[(int)size];
            for (int i = 0; i < values.Length; i++)
            {
                buffer[i] = values[i];
            }
            InsertBytes(GetModifiedStream(), position, buffer);
        }
    }

    /// <summary>
    /// Euclid's algorithm on absolute values: it stops when the remainder becomes zero and returns
    /// the last divisor. Example: 75 and 100 go to (100, 75), then to (75, 25); 75 % 25 is 0, so 25
    /// is returned. A zero argument gives 0, and ToFraction treats any result of 1 or less as
    /// nothing to reduce. Math.Abs throws OverflowException for int.MinValue.
    /// </summary>
    private int GetGreatestCommonDivisor(int first, int second)
    {
        first = Math.Abs(first);
        second = Math.Abs(second);
        while (second != 0 && first != 0)
        {
            // After Math.Abs the remainder is never negative, so this is the zero-remainder test.
            if (first % second <= 0)
            {
                break;
            }
            int remainder = first % second;
            first = second;
            second = remainder;
        }
        // A zero left in either variable means one input was zero, which is reported as 0.
        if (second != 0 && first != 0)
        {
            return second;
        }
        return 0;
    }

    /// <summary>
    /// Turns a float into a numerator and denominator. It scales both by ten once for each digit
    /// after the decimal separator in the value's text form, then reduces by the greatest common
    /// divisor. Example: 0.75 prints with two decimals, giving 75/100, which reduces by 25 to 3/4;
    /// -0.5 gives -5/10, which reduces to -1/2.
    /// </summary>
    private int[] ToFraction(float value)
    {
        // Whole numbers return at once over 1; for example, 3 gives 3/1. NaN % 1 is NaN, so NaN
        // passes this test and is caught below.
        if (value % 1f == 0f)
        {
            return new int[] { (int)value, 1 };
        }
        // NaN yields 0/0.
        if (double.IsNaN(value))
        {
            return new int[2];
        }
        double numerator = value;
        long denominator = 1L;
        // ToString uses the current culture, which is why both '.' and ',' are accepted as
        // separators below.
        string text = value.ToString();
        // Scientific notation gives no plain count of decimal digits, so both parts are scaled by
        // ten until the text of the scaled numerator no longer shows an exponent.
        while (text.IndexOf("E") > 0)
        {
            numerator *= 10d;
            denominator *= 10L;
            text = numerator.ToString();
        }
        // The separator search expects the text to contain one; a text without '.' or ',' runs
        // past its end and throws IndexOutOfRangeException.
        int separator = 0;
        while (text[separator] != '.' && text[separator] != ',')
        {
            separator++;
        }
        // One factor of ten per digit after the separator, so the numerator becomes a whole number
        // up to rounding.
        for (int digits = text.Length - separator - 1; digits > 0; digits--)
        {
            numerator *= 10d;
            denominator *= 10L;
        }
        // Both parts are rounded or cast to int for the divisor search; the doubles themselves are
        // divided below.
        int divisor = GetGreatestCommonDivisor((int)Math.Round(numerator), (int)denominator);
        // Reduction repeats until the divisor is 1 or less; the first pass removes the common
        // factor, and the next one confirms that none is left.
        while (divisor > 1)
        {
            numerator /= divisor;
            denominator /= divisor;
            divisor = GetGreatestCommonDivisor((int)Math.Round(numerator), (int)denominator);
        }
        // Math.Round removes the float noise left by the scaling; for example, 0.1f widened to
        // double and multiplied by 10 is slightly above 1.
        return new int[] { (int)Math.Round(numerator), (int)denominator };
    }

    /// <summary>
    /// Writes one rational as a 4-byte numerator followed by a 4-byte denominator at the
    /// out-of-line position. A single RATIONAL entry is 8 bytes by GetSize, so it always passes the
    /// offset test.
    /// </summary>
    private void WriteRational(float value, bool isStoredByOffset, byte[] data, uint size)
    {
        if (isStoredByOffset)
        {
            long position = ExifTagHelper.GetValueFromBytes(data, (ByteConverter)GetStreamHandler());
            RemoveBytes(GetModifiedStream(), position, size);
            int[] fraction = ToFraction(value);
            byte[] numerator = BitConverter.GetBytes(fraction[0]);
            byte[] denominator = BitConverter.GetBytes(fraction[1]);
            // The eight new bytes replace size removed bytes; for a one-element rational both are
            // 8, so the length is kept.
            InsertBytes(GetModifiedStream(), position, numerator.Concat(denominator).ToArray());
        }
    }

    /// <summary>
    /// Writes each value as a fraction pair, after narrowing it to float, into a buffer of size
    /// bytes padded with zeros. Example: {0.5, 2} becomes 1/2 and 2/1, sixteen bytes in all.
    /// </summary>
    private void WriteRationals(double[] values, bool isStoredByOffset, byte[] data, uint size)
    {
        if (isStoredByOffset)
        {
            long position = ExifTagHelper.GetValueFromBytes(data, (ByteConverter)GetStreamHandler());
            RemoveBytes(GetModifiedStream(), position, size);
            List<byte> bytes = new List<byte>();
            foreach (double item in values)
            {
                // Each value becomes two 4-byte ints, numerator first and then denominator.
                foreach (int part in ToFraction((float)item))
                {
                    bytes.AddRange(BitConverter.GetBytes(part));
                }
            }
            byte[] buffer = new byte[(int)size];
            for (int i = 0; i < bytes.Count; i++)
            {
                buffer[i] = bytes[i];
            }
            InsertBytes(GetModifiedStream(), position, buffer);
        }
    }

    /// <summary>
    /// Writes the first size bytes of the value's 8-byte machine-order encoding in place of size
    /// bytes at position. It is used for translated offsets; with size 4 the low half is written,
    /// and a size above 8 would index past the encoding and throw.
    /// </summary>
    private void WriteInt64(long position, long value, uint size)
    {
        RemoveBytes(GetModifiedStream(), position, size);
        byte[] buffer = new byte[(int)size];
        byte[] bytes = BitConverter.GetBytes(value);
        for (int i = 0; i < size; i++)
        {
            buffer[i] = bytes[i];
        }
        InsertBytes(GetModifiedStream(), position, buffer);
    }

    /// <summary>
    /// Writes a string into its out-of-line area; strings of four bytes or fewer are stored inline
    /// and left as copied. A shorter string is padded with zeros to the old size, so the length is
    /// kept. A longer one is written at its full length, and the count field and shift table are
    /// updated.
    /// </summary>
    private void WriteString(string value, bool isStoredByOffset, byte[] data, uint size, uint countPosition)
    {
        if (isStoredByOffset)
        {
            // Encoding.ASCII replaces characters outside ASCII with '?', so the byte count equals
            // the character count.
            byte[] bytes = Encoding.ASCII.GetBytes(value);
            if (bytes.Length < size)
            {
                Array.Resize(ref bytes, (int)size);
            }
            // The offset comes from the raw value bytes and is the untranslated position, which
            // the helpers translate.
            var position = ExifTagHelper.GetValueFromBytes(data, (ByteConverter)GetStreamHandler());
            RemoveBytes(GetModifiedStream(), position, size);
            InsertBytes(GetModifiedStream(), position, bytes);
            // Only a longer string makes this nonzero, since shorter ones were padded to size.
            if (bytes.Length - size != 0)
            {
                // the string length changed: update the count and shift the following data
                RemoveBytes(GetModifiedStream(), countPosition, 4L);
                // The count field is replaced by the new byte length as a 4-byte int.
                InsertBytes(GetModifiedStream(), countPosition, BitConverter.GetBytes(bytes.Length));
                // Later translations of positions past the string move by the growth. Example:
                // size 6 and a 9-byte string record {position: +3}, so a later offset 50 bytes
                // past the string moves by 3. A second string growing at the same position would
                // throw in AddMapping.
                AddMapping(position, bytes.Length - size);
            }
        }
    }

    /// <summary>
    /// Gives the byte length of an entry's value from its TIFF type and count: 1 byte each for
    /// BYTE, ASCII, SBYTE and UNDEFINED; 2 for SHORT and SSHORT; 4 for LONG, SLONG, FLOAT and IFD;
    /// 8 for RATIONAL, SRATIONAL and DOUBLE. Any other type gives 0. Example: type 3 with count 3
    /// is 6 bytes.
    /// </summary>
    private uint GetSize(ushort type, uint count)
    {
        uint size = 0u;
        switch (type)
        {
            case 1:
            case 2:
            case 6:
            case 7:
                size = count;
                break;
            case 3:
            case 8:
                size = 2u * count;
                break;
            case 4:
            case 9:
            case 11:
            case 13:
                size = 4u * count;
                break;
            case 5:
            case 10:
            case 12:
                size = 8u * count;
                break;
        }
        return size;
    }

    /// <summary>
    /// TIFF keeps values of up to four bytes inside the entry and points elsewhere for larger ones;
    /// an unknown type has size 0 and counts as inline. Example: one SHORT (2 bytes) is inline, and
    /// three SHORTs (6 bytes) are stored by offset.
    /// </summary>
    private bool IsStoredByOffset(ushort type, uint count)
    {
        return GetSize(type, count) > 4u;
    }

    /// <summary>
    /// Takes a data-stream position and translates it through the shift table before inserting, so
    /// callers pass positions as read from the source.
    /// </summary>
    private void InsertBytes(Stream stream, long position, byte[] bytes)
    {
        GetStreamHandler().InsertBytes(stream, MapOffset(position), bytes);
    }

    /// <summary>
    /// Uses the same translation as InsertBytes; only the position is translated, not the count of
    /// bytes removed.
    /// </summary>
    private void RemoveBytes(Stream stream, long position, long count)
    {
        GetStreamHandler().RemoveBytes(stream, MapOffset(position), count);
    }

    /// <summary>
    /// Decodes an out-of-line offset from the raw value bytes, translates it, and encodes the
    /// result as a 4-byte uint in machine order, for ReadEntry to insert.
    /// </summary>
    private byte[] MapOffsetBytes(byte[] data)
    {
        long offset = ExifTagHelper.GetValueFromBytes(data, (ByteConverter)GetStreamHandler());
        return BitConverter.GetBytes((uint)MapOffset(offset));
    }

    /// <summary>
    /// Translates a data-stream position into the modified stream. Every recorded shift whose key
    /// lies below the offset is added to it, and each comparison uses the offset as given, not as
    /// adjusted. Example: with shifts {100: +4, 300: -12}, offset 200 becomes 204, offset 400 becomes
    /// 392, and offset 100 stays 100 because a shift applies only strictly after its own key. With
    /// no shifts recorded, the offset comes back unchanged.
    /// </summary>
    private long MapOffset(long offset)
    {
        long original = offset;
        // Because the shifts are only summed, the order in which the dictionary lists them does
        // not change the result.
        foreach (KeyValuePair<uint, long> pair in mapping)
        {
            if (pair.Key < original)
            {
                offset += pair.Value;
            }
        }
        return offset;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException when a shift is already recorded at that position.
    /// </summary>
    private void AddMapping(uint offset, long shift)
    {
        mapping.Add(offset, shift);
    }

    /// <summary>
    /// Writes a sub-block field at a modified-stream position that callers have already translated,
    /// so the stream handler is used directly. The value's bytes replace the same number of bytes
    /// at offset, and that count comes from the value, not from the caller's stride. Example: a
    /// ushort array {1, 2, 3} at 500 replaces bytes 500 to 505.
    /// </summary>
    private void Map(object value, long offset)
    {
        try
        {
            byte[] data;
            // ushort, int and float use BitConverter's machine-order encoding, of two, four and
            // four bytes.
            if (value is ushort)
            {
                ushort tempValue = (ushort)value;
                data = BitConverter.GetBytes(tempValue);
            }
            else if (value is int)
            {
                int tempValue = (int)value;
                data = BitConverter.GetBytes(tempValue);
            }
            else if (value is float)
            {
                float tempValue = (float)value;
                data = BitConverter.GetBytes(tempValue);
            }
            else if (value is byte[])
            {
                // A byte array is written as it is; an empty one changes nothing.
                data = (byte[])value;
            }
            else if (value is int[] intArray)
            {
                // Buffer.BlockCopy copies the array's raw memory, so elements keep machine byte
                // order: 4 bytes per int here and 2 per ushort below.
                data = new byte[intArray.Length * 4];
                Buffer.BlockCopy(intArray, 0, data, 0, data.Length);
            }
            else if (value is ushort[] shortArray)
            {
                data = new byte[shortArray.Length * 2];
                Buffer.BlockCopy(shortArray, 0, data, 0, data.Length);
            }
            else
            {
                // Any other type, including null, long and string, throws here and is logged by
                // the catch before leaving the method.
                throw new Exception("Unknown value type");
            }

            // Removing and inserting the same length keeps later bytes in place, so no shift is
            // recorded.
            GetStreamHandler().RemoveBytes(GetModifiedStream(), offset, (long)data.Length);
            GetStreamHandler().InsertBytes(GetModifiedStream(), offset, data);
        }
        catch (Exception ex)
        {
            // Failures are logged and then thrown again to the caller.
            GalnoRas.Metadata.Logging.Logging.LogError("WriteValueToMakernots Exception: ", ex);
            throw ex;
        }
    }
}
