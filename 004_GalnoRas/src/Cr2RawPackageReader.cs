/*
 * Reads a CR2 raw file's TIFF-style structure into a tree of metadata packages, with the IFD0
 * package at the root. ParseImpl starts at byte 16 and walks a fixed chain of four IFDs, using
 * each IFD's trailing 4-byte link to find the next one. It then scans IFD0's raw entries for the
 * EXIF and GPS pointer tags, and inside EXIF it follows the maker-note and interoperability
 * pointers. GetTags and GetTag read 12-byte entries by seeking the one shared stream, so each read
 * depends on the position set just before it. The As… and Get… helpers turn entry lists or binary
 * blobs into typed packages, and AsArrayOrSingleValue unboxes each tag's value into a single value
 * or an array.
 */
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Formats.Raw.Cr2;
using GalnoRas.Metadata.Formats.Raw.Tag;
using GalnoRas.Metadata.Logging;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Declares no fields. Every helper reaches the base class's stream, byte order and text reader
/// through GetStream, GetByteOrder and GetTextReader, so any helper that reads depends on where the
/// previous step left the shared stream or on the explicit seek it does itself.
/// </summary>
internal sealed class Cr2RawPackageReader : PackageReaderBase
{
    /// <summary>
    /// Always reports that this reader yields a package, without looking at the stream.
    /// </summary>
    public override bool GetHasPackage()
    {
        return true;
    }

    /// <summary>
    /// Builds the tree in a fixed order. It reads IFD0 to IFD3 through the link chain, then EXIF,
    /// the maker note, the interoperability IFD and GPS through pointer tags, and finally attaches
    /// the children to IFD0. Each IFD goes through the same three steps: GetTags seeks and reads
    /// raw entries, ProcessItems turns them into processed entries with the shared TiffFile, and
    /// CreateTags on the header info makes typed RawTag objects. Exceptions caught inside are
    /// logged and thrown again, so a failure in any one block ends the whole parse.
    /// </summary>
    protected override RawPackage ParseImpl()
    {
        // IFD0 is assumed to begin at byte 16. The header's own first-IFD offset field is not
        // read, so the entry count for IFD0 is always taken from bytes 16 and 17.
        long startOffset = 16L;

        // One TiffFile over the same stream, with origin 0 and the reader's byte order, is reused
        // for every ProcessItems and CreateTags call below. All IFDs and sub-IFDs are therefore
        // decoded against the same stream and byte order.
        TiffFile parser = new TiffFile(GetStream(), 0L, GetByteOrder());

        //ifd0
        RawTagEntry[] ifd0Entries = GetTags((int)startOffset);
        // Processing must come before CreateTags because CreateTags takes processed entries. The
        // raw ifd0Entries array is kept unchanged because it is scanned again near the end for the
        // EXIF and GPS pointer tags.
        RawTagEntry[] processedEntries = ProcessItems(ifd0Entries, parser);
        // The typed tags go to AsRawTiffTagPackage. Their count also sets where IFD0's link field
        // is taken to be.
        RawTag[] rawTags = parser.GetHeaderInfo().CreateTags(processedEntries);
        RawTiffTagPackage ifd0 = AsRawTiffTagPackage(rawTags);

        // Position of IFD0's 4-byte link field: the 16-byte start, plus 2 bytes for the entry
        // count, plus 12 bytes per tag. With 14 tags this gives 16 + 2 + 168 = 186.
        long exifOffset = startOffset + 2L + rawTags.Length * 12; //12 bytes on tag
        // The explicit seek is needed because GetTags and processing are not relied on to leave
        // the stream at the link field. The next read takes the link from exactly this position.
        GetStream().Position = exifOffset;
        // The position past the entry table, not the value of tag 34665, is what is handed to
        // SetExifOffset.
        ifd0.SetExifOffset(exifOffset);

        // Reads the 4-byte link to IFD1. It is cast to int when passed to GetTags, so a stored
        // offset above int.MaxValue would become a negative position.
        uint offsetToIfd1 = GetTextReader().ReadUint32(GetStream(), 4);

        //ifd1
        RawTagEntry[] ifd1Entries = GetTags((int)offsetToIfd1);
        // From here on, processedEntries and rawTags refer to IFD1. IFD0's typed tags were already
        // handed to the ifd0 package, so reusing the variables does not affect it.
        processedEntries = ProcessItems(ifd1Entries, parser);
        rawTags = parser.GetHeaderInfo().CreateTags(processedEntries);
        // Only tags 513 and 514 get named setters. The whole tag array is still passed to the
        // package's constructor.
        RawIFD1Package ifd1 = GetRawIFD1Package(rawTags);
        // Keeps the offset this IFD was read from on its package.
        ifd1.SetCachedValue((long)offsetToIfd1);

        // Position of IFD1's link field. This time the multiplier is the raw entry count from
        // GetTags, not the typed tag count. For 2 entries at offset 512 it is 512 + 2 + 24 = 538.
        // The sum offsetToIfd1 + 2u is formed in uint, and adding the int product then promotes it
        // to long.
        long gpsOffset = offsetToIfd1 + 2u + ifd1Entries.Length * 12; //12 bytes on tag
        // Seek to IFD1's link field, for the same reason as the seek after IFD0.
        GetStream().Position = gpsOffset;
        // This post-table position of IFD1 is what is stored as the GPS offset on IFD0; the GPS
        // IFD itself is found later through tag 34853.
        ifd0.SetGpsOffset(gpsOffset);

        // Link to IFD2, read from the position just set.
        uint ifd2offset = GetTextReader().ReadUint32(GetStream(), 4);

        //ifd2
        RawTagEntry[] ifd2Entries = GetTags((int)ifd2offset);
        // Same three-step decoding as the IFDs before, reusing the shared TiffFile.
        processedEntries = ProcessItems(ifd2Entries, parser);
        rawTags = parser.GetHeaderInfo().CreateTags(processedEntries);
        // GetRawIFD2Package maps image-layout ids such as 256, 257, 273 and 279. Any cast that
        // does not match the stored type throws here without being caught.
        RawIFD2Package ifd2 = GetRawIFD2Package(rawTags);
        // IFD2's own start offset is kept on its package.
        ifd2.SetCachedValue((long)ifd2offset);

        // Position of IFD2's link field, computed like IFD1's. With 12 entries at offset 0x1000 it
        // is 4096 + 2 + 144 = 4242.
        long thumbnailOffset = ifd2offset + 2u + ifd2Entries.Length * 12; //12 bytes on tag
        // The link must be read from this exact spot, so the stream is repositioned before the
        // read.
        GetStream().Position = thumbnailOffset;
        // The post-table position of IFD2 is stored on IFD0 as its thumbnail offset.
        ifd0.SetThumbnailOffset(thumbnailOffset);

        // Link to IFD3. IFD3's own link is never read, so the walk ends after four IFDs.
        uint ifd3offset = GetTextReader().ReadUint32(GetStream(), 4);

        //ifd3
        RawTagEntry[] ifd3Entries = GetTags((int)ifd3offset);
        // IFD3 goes through the same processing path as the other three.
        processedEntries = ProcessItems(ifd3Entries, parser);
        rawTags = parser.GetHeaderInfo().CreateTags(processedEntries);
        // GetRawIFD3Package shares some ids with IFD2 (256, 257, 259, 273, 279) but also reads ids
        // that IFD2 ignores.
        RawIFD3Package ifd3 = GetRawIFD3Package(rawTags);
        // IFD3's start offset is kept on its package.
        ifd3.SetCachedValue((long)ifd3offset);

        //exif
        Cr2ExifTagPackage exifInfo = null;
        // The sub-block variables are declared outside the loops so that the values found while
        // scanning entries survive until they are attached after the scan.
        Cr2MakerNotePackage makerNote = null;
        Cr2CameraSettingsPackage cameraSettings = null;
        Cr2FocalLengthPackage focalLength = null;
        Cr2ShotInfoPackage shotInfo = null;
        Cr2PanoramaPackage panorama = null;
        Cr2MovieInfoPackage movieInfo = null;
        Cr2AFInfoPackage aFInfo = null;
        Cr2AFInfo2Package aFInfo2 = null;
        Cr2WBInfoPackage wBInfo = null;
        Cr2TimeInfoPackage timeInfo = null;
        // Tag 60 is decoded with the same AFInfo2 layout as tag 38, but into its own variable, so
        // both can be kept.
        Cr2AFInfo2Package aFInfo3 = null;
        Cr2Functions1DPackage functions1D = null;
        Cr2PersonalFuncsPackage personalFuncs = null;
        Cr2PersonalFuncValuesPackage personalFuncValues = null;
        Cr2FileInfoPackage fileInfo = null;
        Cr2CropInfoPackage cropInfo = null;
        // Tag 153 is decoded into a CustomFunctionStore rather than a Cr2 package type, and it is
        // attached through SetFunctions2Package.
        CustomFunctionStore functions2 = null;
        Cr2AspectInfoPackage aspectInfo = null;
        Cr2ProcessingPackage processingTags = null;
        Cr2ColorBalancePackage colorBalance = null;
        Cr2ModifiedInfoPackage modifiedInfo = null;
        Cr2SensorInfoPackage sensorInfo = null;
        Cr2ColorInfoPackage cr2ColorInfo = null;
        Cr2AFMicroAdjPackage aFMicroAdj = null;
        Cr2VignettingCorr2Package vignettingCorr2 = null;
        Cr2LightingOptPackage lightingOpt = null;
        Cr2MultiExpPackage multiExp = null;
        Cr2LogInfoPackage logInfo = null;
        Cr2AFConfigPackage configInfo = null;

        // Set only when the EXIF IFD has tag 40965. It ends up on the EXIF package, not on IFD0.
        InteroperabilityIFDPointerPackage direct = null;

        // Set only when IFD0 has tag 34853. It is attached to IFD0 whether or not it was found.
        GpsIfdPackage gps = null;

        // Only IFD0's raw entries are searched for the two pointer ids. The two checks are
        // independent ifs, and a repeated pointer entry would replace the package built from the
        // earlier one.
        foreach (RawTagEntry entry in ifd0Entries)
        {
            // AsRawTiffTagPackage stores id 34665 as the EXIF offset value. Here the entry's value
            // field is followed to the EXIF IFD. The cast to ushort compares only the low 16 bits
            // of the id.
            if ((ushort)entry.GetId() == 34665)
            {
                // The entry's 4 value bytes are read as an Int32 and used as the stream position
                // of the EXIF IFD. Despite the variable name, this is an offset, not a count.
                int count = BitConverter.ToInt32(entry.GetValue(), 0);
                // GetTags does its own seek, so the stream position left by the IFD3 reads does
                // not matter here.
                RawTagEntry[] exifEntries = GetTags(count);
                // The EXIF entries are processed and typed with the same shared TiffFile before
                // being mapped.
                processedEntries = ProcessItems(exifEntries, parser);
                rawTags = parser.GetHeaderInfo().CreateTags(processedEntries);

                // The cast holds because AsRawExifTagPackage always builds a Cr2ExifTagPackage. It
                // also gets the raw entries, which it needs to read tag 37500's value field
                // directly.
                exifInfo = (Cr2ExifTagPackage)AsRawExifTagPackage(rawTags, exifEntries);

                // The raw EXIF entries are scanned for two pointer ids, 37500 for the maker note
                // and 40965 for the interoperability IFD. All other ids were already handled by
                // AsRawExifTagPackage.
                foreach (RawTagEntry exifEntry in exifEntries)
                {
                    switch (exifEntry.GetId())
                    {
                        // The maker-note entry's value field is treated as the offset of an IFD of
                        // ordinary 12-byte entries, and that IFD is read with the same GetTags,
                        // ProcessItems and CreateTags sequence as any other.
                        case 37500:
                            // The count variable is reused to hold the maker-note IFD's offset.
                            count = BitConverter.ToInt32(exifEntry.GetValue(), 0);
                            // Seeks to the maker-note IFD and reads its raw entries. Entries whose
                            // type is 0 are dropped, so they reach neither the sub-block dispatch
                            // nor AsCr2MakerNotePackage.
                            RawTagEntry[] makerNoteEntries = GetTags(count);
                            processedEntries = ProcessItems(makerNoteEntries, parser);
                            rawTags = parser.GetHeaderInfo().CreateTags(processedEntries);

                            // AsCr2MakerNotePackage is declared to return the base type
                            // RawMakerNotePackage. The cast is what allows the Cr2-specific
                            // sub-block properties to be set afterwards.
                            makerNote = (Cr2MakerNotePackage)AsCr2MakerNotePackage(rawTags, makerNoteEntries);

                            // Each maker-note entry whose id is in the switch is decoded from its
                            // external data into its own package. Unlisted ids are skipped, and a
                            // repeated id overwrites the package from the earlier entry.
                            foreach (RawTagEntry item3 in makerNoteEntries)
                            {
                                // The try wraps each entry separately, but the catch throws again,
                                // so a failure in any sub-block still ends ParseImpl after one log
                                // line.
                                try
                                {
                                    // Dispatch uses the full uint id, unlike the ushort comparison
                                    // used for IFD0's pointer tags.
                                    switch (item3.GetId())
                                    {
                                        // Each id picks a blob layout. The As… method knows the
                                        // width of each element and reads the elements in the
                                        // ascending order of its index enum.
                                        case 1:
                                            cameraSettings = AsCr2CameraSettingsPackage(item3);
                                            break;
                                        case 2:
                                            focalLength = AsCr2FocalLengthPackage(item3);
                                            break;
                                        case 4:
                                            shotInfo = AsCr2ShotInfoPackage(item3);
                                            break;
                                        case 5:
                                            panorama = AsCr2PanoramaPackage(item3);
                                            break;
                                        case 17:
                                            movieInfo = AsCr2MovieInfoPackage(item3);
                                            break;
                                        case 18:
                                            aFInfo = AsCr2AFInfoPackage(item3);
                                            break;
                                        case 38:
                                            aFInfo2 = AsCr2AFInfo2Package(item3);
                                            break;
                                        case 41:
                                            wBInfo = AsCr2WBInfoPackage(item3);
                                            break;
                                        case 53:
                                            timeInfo = AsCr2TimeInfoPackage(item3);
                                            break;
                                        // Same parser as id 38, kept separately as aFInfo3.
                                        case 60:
                                            aFInfo3 = AsCr2AFInfo2Package(item3);
                                            break;
                                        case 144:
                                            functions1D = AsCr2Functions1DPackage(item3);
                                            break;
                                        case 145:
                                            personalFuncs = AsCr2PersonalFuncsPackage(item3);
                                            break;
                                        case 146:
                                            personalFuncValues = AsCr2PersonalFuncValuesPackage(item3);
                                            break;
                                        case 147:
                                            fileInfo = AsCr2FileInfoPackage(item3);
                                            break;
                                        case 152:
                                            cropInfo = AsCr2CropInfoPackage(item3);
                                            break;
                                        case 153:
                                            // Unlike its neighbours, this result is a
                                            // CustomFunctionStore that stops reading when its data
                                            // runs out.
                                            functions2 = AsCustomFunctionStore(item3);
                                            break;
                                        case 154:
                                            aspectInfo = AsCr2AspectInfoPackage(item3);
                                            break;
                                        case 160:
                                            processingTags = AsCr2ProcessingPackage(item3);
                                            break;
                                        case 169:
                                            colorBalance = AsCr2ColorBalancePackage(item3);
                                            break;
                                        case 177:
                                            modifiedInfo = AsCr2ModifiedInfoPackage(item3);
                                            break;
                                        case 224:
                                            sensorInfo = AsCr2SensorInfoPackage(item3);
                                            break;
                                        // The 16387 to 16424 range uses the same
                                        // one-entry-per-blob pattern as the low ids.
                                        case 16387:
                                            cr2ColorInfo = AsCr2ColorInfoPackage(item3);
                                            break;
                                        case 16403:
                                            aFMicroAdj = AsCr2AFMicroAdjPackage(item3);
                                            break;
                                        case 16406:
                                            vignettingCorr2 = AsCr2VignettingCorr2Package(item3);
                                            break;
                                        case 16408:
                                            lightingOpt = AsCr2LightingOptPackage(item3);
                                            break;
                                        case 16417:
                                            multiExp = AsCr2MultiExpPackage(item3);
                                            break;
                                        case 16422:
                                            logInfo = AsCr2LogInfoPackage(item3);
                                            break;
                                        case 16424:
                                            configInfo = AsCr2AFConfigPackage(item3);
                                            break;
                                        // Unknown maker-note ids get no sub-package here. Some of
                                        // them are still recorded by AsCr2MakerNotePackage's
                                        // second pass as raw Int32 value fields.
                                        default:
                                            break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The error is logged before it is thrown again, so the log
                                    // shows the failing block even if the caller catches the
                                    // exception.
                                    Logging.LogError("Error RawPackage ParseImpl", ex);
                                    throw ex;
                                }
                            }
                            // Leaves the 37500 case after every maker-note entry has been
                            // dispatched.
                            break;
                        // AsRawExifTagPackage stores id 40965 as the interoperability IFD pointer.
                        // Here it is followed to that IFD.
                        case 40965:
                            try
                            {
                                // The entry's value field is again read as an Int32 offset and
                                // reused through count.
                                count = BitConverter.ToInt32(exifEntry.GetValue(), 0);
                                RawTagEntry[] tagsPointer = GetTags(count);
                                processedEntries = ProcessItems(tagsPointer, parser);
                                rawTags = parser.GetHeaderInfo().CreateTags(processedEntries);

                                // Only ids 1 and 2 are read from the interoperability IFD. All
                                // other tags there are ignored.
                                direct = AsInteroperabilityIFDPointerPackage(rawTags);
                            }
                            catch (Exception ex)
                            {
                                // The log message names this block so it can be told apart from
                                // maker-note and GPS failures.
                                Logging.LogError("Error RawPackage ParseImpl InteroperabilityIFDPointer", ex);
                                throw ex;
                            }

                            break;
                        default:
                            // Only the two pointer ids matter at this level.
                            break;
                    }
                }
            }

            // AsRawTiffTagPackage stores id 34853 as the GPS IFD offset. The GPS IFD is read like
            // the others and decoded by AsGpsIfdPackage.
            if ((ushort)entry.GetId() == 34853)
            {
                try
                {
                    // The GPS pointer's value field is taken as the stream position of the GPS
                    // IFD.
                    int count = BitConverter.ToInt32(entry.GetValue(), 0);
                    RawTagEntry[] gpsEntries = GetTags(count);
                    processedEntries = ProcessItems(gpsEntries, parser);
                    rawTags = parser.GetHeaderInfo().CreateTags(processedEntries);

                    // Any cast mismatch inside becomes an Exception naming the tag id, which the
                    // catch below logs and throws again.
                    gps = AsGpsIfdPackage(rawTags);

                    // The byte lengths of the processed GPS entries are added up and stored with
                    // SetTiffOffset. The sum is a uint, so it wraps rather than throwing if the
                    // total exceeds uint.MaxValue in the default unchecked context.
                    uint length = 0;
                    // processedEntries holds the GPS entries at this point, because it was
                    // reassigned just above.
                    foreach (RawTagEntry item2 in processedEntries)
                        length += item2.GetByteLength();

                    // Each GPS pointer entry found sets this value again, so only the last one's
                    // total remains.
                    ifd0.SetTiffOffset(length);
                }
                catch (Exception ex)
                {
                    // The GPS failure is logged with its own message and then thrown again.
                    Logging.LogError("Error RawPackage ParseImpl GpsIfd", ex);
                    throw ex;
                }
            }
        }

        // When IFD0 has no EXIF pointer, or that EXIF IFD lacks tag 37500, makerNote or exifInfo
        // is still null here and the matching assignments are skipped. Blocks whose tag was absent
        // are assigned as null.
        if (makerNote != null)
        {
            // All sub-blocks are wired in one place after the scan, so the order of maker-note
            // entries in the file has no effect on which property each block lands in.
            makerNote.Cr2AFConfigPackage = configInfo;
            makerNote.Cr2AFInfo2Package = aFInfo2;
            makerNote.Cr2AFInfo3Package = aFInfo3;
            // AFInfo, Functions2 and VignettingCorr2 are set through methods, while the other
            // sub-blocks are set through properties.
            makerNote.SetAFInfoPackage(aFInfo);
            makerNote.Cr2AFMicroAdjPackage = aFMicroAdj;
            makerNote.Cr2AspectInfoPackage = aspectInfo;
            makerNote.Cr2CameraSettingsPackage = cameraSettings;
            makerNote.Cr2ColorBalancePackage = colorBalance;
            makerNote.Cr2ColorInfoPackage = cr2ColorInfo;
            makerNote.Cr2CropInfoPackage = cropInfo;
            makerNote.Cr2FileInfoPackage = fileInfo;
            makerNote.Cr2FocalLengthPackage = focalLength;
            makerNote.Cr2Functions1DPackage = functions1D;
            // The CustomFunctionStore from id 153 is attached here.
            makerNote.SetFunctions2Package(functions2);
            makerNote.Cr2LightingOptPackage = lightingOpt;
            makerNote.Cr2LogInfoPackage = logInfo;
            makerNote.Cr2ModifiedInfoPackage = modifiedInfo;
            makerNote.Cr2MovieInfoPackage = movieInfo;
            makerNote.Cr2MultiExpPackage = multiExp;
            makerNote.Cr2PanoramaPackage = panorama;
            makerNote.Cr2PersonalFuncValuesPackage = personalFuncValues;
            makerNote.Cr2PersonalFuncsPackage = personalFuncs;
            makerNote.Cr2ProcessingPackage = processingTags;
            makerNote.Cr2SensorInfoPackage = sensorInfo;
            makerNote.Cr2ShotInfoPackage = shotInfo;
            makerNote.Cr2TimeInfoPackage = timeInfo;
            // VignettingCorr2 from id 16406 is attached through its setter.
            makerNote.SetVignettingCorr2Package(vignettingCorr2);
            makerNote.Cr2WBInfoPackage = wBInfo;
        }

        // makerNote and direct can only be non-null when exifInfo is non-null, since both are
        // built inside the EXIF branch. The null-conditional calls matter only when there is no
        // EXIF pointer at all.
        exifInfo?.SetRawMakerNotePackage(makerNote);
        // The interoperability package is attached to the EXIF package, not to IFD0.
        exifInfo?.SetInteroperabilityIFDPointerPackage(direct);

        // GPS is attached directly to IFD0, and it is null when no GPS pointer tag was found.
        ifd0.SetGpsIfdPackage(gps);

        // The EXIF package, along with the maker note and interoperability package attached to it,
        // becomes a child of IFD0. It is null when IFD0 had no EXIF pointer.
        ifd0.SetExifTagPackage(exifInfo);

        // IFD1 to IFD3 are never null here, because the chain walk builds all three before this
        // point.
        ifd0.SetIfd1Package(ifd1);
        ifd0.SetIfd2Package(ifd2);
        ifd0.SetIfd3Package(ifd3);

        // IFD0 holds every other package, so wrapping it alone gives the caller the whole tree.
        return new Cr2Package(ifd0);
    }

    /// <summary>
    /// Maps GPS ids 0 to 31 onto setters, after passing the full tag array to the package's
    /// constructor. Each cast must match what AsArrayOrSingleValue returns for the stored type and
    /// count. A Rational with one value comes back as float and one with several values as
    /// double[], so latitude (id 2) needs several rationals, while altitude (id 6) needs exactly
    /// one. A mismatch throws InvalidCastException, which is caught below.
    /// </summary>
    private GpsIfdPackage AsGpsIfdPackage(RawTag[] rawTags)
    {
        // The package gets the whole typed array as well as the individual values set below.
        GpsIfdPackage package = new GpsIfdPackage(rawTags);
        foreach (RawTag item in rawTags)
        {
            // Each tag's conversion has its own try, so the error message can name the tag that
            // failed.
            try
            {
                // Ids above 31 fall through to default and are kept only in the array given to the
                // constructor.
                switch (item.TagID)
                {
                    // Byte type with several values comes back as byte[]. A single-byte version
                    // would unbox as byte and fail this cast.
                    case 0:
                        package.SetGpsVersionId((byte[])AsArrayOrSingleValue(item));
                        break;
                    case 1:
                        package.SetGpsLatitudeRef((string)AsArrayOrSingleValue(item));
                        break;
                    // The latitude cast to double[] requires more than one rational. Ref fields
                    // such as id 1 must be Ascii, because they are cast to string.
                    case 2:
                        package.SetGpsLatitude((double[])AsArrayOrSingleValue(item));
                        break;
                    case 3:
                        package.SetGpsLongitudeRef((string)AsArrayOrSingleValue(item));
                        break;
                    case 4:
                        package.SetGpsLongitude((double[])AsArrayOrSingleValue(item));
                        break;
                    // Unboxing to byte requires a Byte tag with exactly one value.
                    case 5:
                        package.SetGpsAltitudeRef((byte)AsArrayOrSingleValue(item));
                        break;
                    // A single Rational is returned as float, so this cast works only when
                    // altitude has a count of 1.
                    case 6:
                        package.SetGpsAltitude((float)AsArrayOrSingleValue(item));
                        break;
                    case 7:
                        package.SetGpsTimeStamp((double[])AsArrayOrSingleValue(item));
                        break;
                    case 8:
                        package.SetGpsSatellites((string)AsArrayOrSingleValue(item));
                        break;
                    case 9:
                        package.SetGpsStatus((string)AsArrayOrSingleValue(item));
                        break;
                    case 10:
                        package.SetGpsMeasureMode((string)AsArrayOrSingleValue(item));
                        break;
                    case 11:
                        package.SetGpsDop((float)AsArrayOrSingleValue(item));
                        break;
                    case 12:
                        package.SetGpsSpeedRef((string)AsArrayOrSingleValue(item));
                        break;
                    case 13:
                        package.SetGpsSpeed((float)AsArrayOrSingleValue(item));
                        break;
                    case 14:
                        package.SetGpsTrackRef((string)AsArrayOrSingleValue(item));
                        break;
                    case 15:
                        package.SetGpsTrack((float)AsArrayOrSingleValue(item));
                        break;
                    case 16:
                        package.SetGpsImgDirectionRef((string)AsArrayOrSingleValue(item));
                        break;
                    case 17:
                        package.SetGpsImgDirection((float)AsArrayOrSingleValue(item));
                        break;
                    case 18:
                        package.SetGpsMapDatum((string)AsArrayOrSingleValue(item));
                        break;
                    case 19:
                        package.SetGpsDestLatitudeRef((string)AsArrayOrSingleValue(item));
                        break;
                    case 20:
                        package.SetGpsDestLatitude((double[])AsArrayOrSingleValue(item));
                        break;
                    case 21:
                        package.SetGpsDestLongitudeRef((string)AsArrayOrSingleValue(item));
                        break;
                    case 22:
                        package.SetGpsDestLongitude((double[])AsArrayOrSingleValue(item));
                        break;
                    case 23:
                        package.SetGpsDestBearingRef((string)AsArrayOrSingleValue(item));
                        break;
                    case 24:
                        package.SetGpsDestBearing((float)AsArrayOrSingleValue(item));
                        break;
                    case 25:
                        package.SetGpsDestDistanceRef((string)AsArrayOrSingleValue(item));
                        break;
                    case 26:
                        package.SetGpsDestDistance((float)AsArrayOrSingleValue(item));
                        break;
                    case 27:
                        package.SetGpsProcessingMethod((string)AsArrayOrSingleValue(item));
                        break;
                    // Id 28 is unboxed as ushort, so it must be stored as a single Short.
                    case 28:
                        package.SetGpsAreaInformation((ushort)AsArrayOrSingleValue(item));
                        break;
                    case 29:
                        package.SetGpsDateStamp((string)AsArrayOrSingleValue(item));
                        break;
                    // Id 30 needs a single Short, like id 28.
                    case 30:
                        package.SetGpsDifferential((ushort)AsArrayOrSingleValue(item));
                        break;
                    case 31:
                        package.SetGpsHPositioningError((float)AsArrayOrSingleValue(item));
                        break;
                    // Unlisted ids are ignored without error.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The id is captured for the message before the new exception is built.
                uint tagType = item.TagID;
                Logging.LogError("Error in " + tagType.ToString(), ex);
                // The new exception carries only the message with the tag id. The original
                // exception appears only in the log.
                throw new Exception("Error in " + tagType.ToString());
            }
        }
        // The returned package may have only some setters called, depending on which ids were
        // present.
        return package;
    }

    /// <summary>
    /// Builds the interoperability package from ids 1 and 2 only. Unlike the GPS mapper there is no
    /// try, so a cast mismatch propagates to ParseImpl's catch for this block.
    /// </summary>
    private InteroperabilityIFDPointerPackage AsInteroperabilityIFDPointerPackage(RawTag[] rawTags)
    {
        // The constructor takes no tag array, so unlisted tags are not kept on this package.
        InteroperabilityIFDPointerPackage package = new InteroperabilityIFDPointerPackage();

        foreach (var item in rawTags)
        {
            // Matches by TagID. A later duplicate id calls the setter again and replaces the
            // earlier value.
            switch (item.TagID)
            {
                // Must be an Ascii tag, because the result is cast to string.
                case 0x0001:
                    package.SetTagInteropIndex((string)AsArrayOrSingleValue(item));
                    break;
                // Must be a Byte tag with more than one value, or an Undefined tag whose value is
                // a byte array.
                case 0x0002:
                    package.SetTagInteropVersion((byte[])AsArrayOrSingleValue(item));
                    break;
                default:
                    break;
            }
        }
        return package;
    }

    /// <summary>
    /// Seeks to the given offset, reads a 2-byte entry count, then reads that many 12-byte entries.
    /// Entries whose type is 0 are read and then dropped. A count of 3 with one zero-typed entry
    /// consumes 2 + 36 = 38 bytes and returns 2 entries, and a count of 0 returns an empty array.
    /// The stream is left just after the last entry read.
    /// </summary>
    private RawTagEntry[] GetTags(int header)
    {
        // Absolute seek. The int parameter limits reachable offsets to int.MaxValue, and callers
        // pass offsets read from the file.
        GetStream().Position = (long)header;

        // The 16-bit count is widened to int, so at most 65535 entries are read.
        int count = GetTextReader().ReadUint16(GetStream(), 2);
        List<RawTagEntry> rawTags = new List<RawTagEntry>();
        // The loop follows the on-disk count, not the number of entries kept.
        for (int i = 0; i < count; i++)
        {
            // Each call advances the stream by exactly 12 bytes.
            RawTagEntry tag = GetTag();
            // The entry is read before the type check because skipping the read would misalign
            // every later entry in the table.
            if ((ushort)tag.GetTagType() != 0)
                rawTags.Add(tag);
        }

        // The returned length can be smaller than the on-disk count when some entries had type 0.
        return rawTags.ToArray();
    }

    /// <summary>
    /// Reads one 12-byte entry in TIFF order: a 2-byte id, a 2-byte type, a 4-byte element count
    /// and a 4-byte value field. By the TIFF layout the value field holds the data itself when it
    /// fits in four bytes, and otherwise the data's offset. This method does not follow that
    /// offset.
    /// </summary>
    private RawTagEntry GetTag()
    {
        // All reads go through the text reader, which was set up with the reader's byte order.
        ushort tagID = GetTextReader().ReadUint16(GetStream(), 2);
        ushort tagType = GetTextReader().ReadUint16(GetStream(), 2);
        // The element count is stored as read. The AFConfig, ShotInfo and CameraSettings parsers
        // later use it to limit how many values they decode.
        uint tagDataCount = GetTextReader().ReadUint32(GetStream(), 4);
        // Always 4 bytes, whatever the type and count.
        byte[] value4Bytes = GetTextReader().ReadBytes(GetStream(), 4);

        RawTagEntry tag = new RawTagEntry();
        // The 16-bit id is widened to uint for storage.
        tag.SetId((uint)tagID);
        // Casting to the enum accepts any 16-bit value, including type codes that RawTagType does
        // not name.
        tag.SetTagType((RawTagType)tagType);
        tag.SetCount(tagDataCount);
        // The raw 4 bytes are kept unchanged. Callers that use BitConverter.ToInt32 on them read
        // this field directly.
        tag.SetValue(value4Bytes);

        return tag;
    }

    /// <summary>
    /// Decodes the blob as consecutive 4-byte signed values, one for each member of
    /// Cr2VignettingCorr2Index, in the order Enum.GetValues returns them, which is ascending
    /// numeric value. Each value becomes a RawSLongTag whose id is the enum value. Four of them are
    /// also passed to named setters. There is no length check, so the blob must hold 4 bytes for
    /// every enum member.
    /// </summary>
    private Cr2VignettingCorr2Package AsCr2VignettingCorr2Package(RawTagEntry rawTag)
    {
        // The constructor takes no tags. They are added in one batch at the end through AddTags.
        Cr2VignettingCorr2Package package = new Cr2VignettingCorr2Package();
        int val;
        // The tag list collects every decoded value, including those for members without a setter.
        List<RawTag> tags = new List<RawTag>();
        // The stream wraps the entry's external data and is disposed in finally, so an exception
        // from a read still releases it.
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            // A value's byte position depends only on its place in the loop. The n-th member in
            // ascending order is read from bytes 4n to 4n+3, so adding or reordering enum values
            // shifts every later read.
            foreach (Cr2VignettingCorr2Index enumVal in Enum.GetValues(typeof(Cr2VignettingCorr2Index)))
            {
                // The read comes before the switch so that members the switch does not name still
                // consume their 4 bytes.
                val = GetTextReader().ReadInt32(stream, 4);

                // Only four members map to setters. Any others are kept only as tags.
                switch (enumVal)
                {
                    case Cr2VignettingCorr2Index.PeripheralLightingSetting:
                        package.SetPeripheralLightingSetting(val);
                        break;
                    case Cr2VignettingCorr2Index.ChromaticAberrationSetting:
                        package.SetChromaticAberrationSetting(val);
                        break;
                    case Cr2VignettingCorr2Index.DistortionCorrectionSetting:
                        package.SetDistortionCorrectionSetting(val);
                        break;
                    case Cr2VignettingCorr2Index.DigitalLensOptimizerSetting:
                        package.SetDigitalLensOptimizerSetting(val);
                        break;
                    default:
                        break;
                }

                // The tag id is the enum's numeric value, not the byte position. With enum values
                // 1 to 4, the value read from bytes 8 to 11 gets tag id 3.
                tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
            }
        }
        finally
        {
            // Disposal happens before AddTags, which uses only the already-built list.
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads one 4-byte field for each member of Cr2AFMicroAdjIndex in ascending order, so the blob
    /// must be 4 bytes times the member count. AFMicroAdjMode is a signed Int32. AFMicroAdjValue is
    /// four raw bytes turned into a float by ToSingle. Every other member is read as an Int32 and
    /// kept only as a tag.
    /// </summary>
    private Cr2AFMicroAdjPackage AsCr2AFMicroAdjPackage(RawTagEntry rawTag)
    {
        Cr2AFMicroAdjPackage package = new Cr2AFMicroAdjPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            int val;
            // Here the read happens inside each case because the cases use different decodings,
            // although all of them consume 4 bytes.
            foreach (Cr2AFMicroAdjIndex enumVal in Enum.GetValues(typeof(Cr2AFMicroAdjIndex)))
            {
                // Each case both adds the tag and calls the setter, so the tag order matches the
                // read order.
                switch (enumVal)
                {
                    case Cr2AFMicroAdjIndex.AFMicroAdjMode:
                        // The mode is kept both as an SLong tag and through the setter.
                        val = GetTextReader().ReadInt32(stream, 4);
                        tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
                        package.SetAFMicroAdjMode(val);
                        break;
                    case Cr2AFMicroAdjIndex.AFMicroAdjValue:
                        // The four bytes are read raw and converted by the text reader's ToSingle,
                        // so a bit pattern that means one thing as an integer means something else
                        // here.
                        float dVal = (float)GetTextReader().ToSingle(GetTextReader().ReadBytes(stream, 4));
                        // The float is widened to double only for the tag. The setter gets the
                        // float itself.
                        tags.Add(new RawDoubleTag((uint)enumVal, new double[] { dVal }));
                        package.SetAFMicroAdjValue(dVal);
                        break;
                    // Members not named still consume 4 bytes as Int32, which keeps later fields
                    // aligned.
                    default:
                        val = GetTextReader().ReadInt32(stream, 4);
                        tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
                        break;
                }
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Decodes the blob as consecutive 2-byte values, one for each Cr2ColorInfoIndex member in
    /// ascending order, so n members need 2n bytes. Saturation, ColorTone and ColorSpace go to
    /// setters, and all values become Short tags. There is no length check on the blob.
    /// </summary>
    private Cr2ColorInfoPackage AsCr2ColorInfoPackage(RawTagEntry rawTag)
    {
        Cr2ColorInfoPackage package = new Cr2ColorInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            // Every member consumes 2 bytes, whatever its numeric enum value.
            foreach (Cr2ColorInfoIndex enumVal in Enum.GetValues(typeof(Cr2ColorInfoIndex)))
            {
                // ReadInt16 returns a signed value and the ushort cast keeps the bit pattern, so a
                // stored -1 appears as 65535 in both the setter and the tag.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2ColorInfoIndex.Saturation:
                        package.SetSaturation(val);
                        break;
                    case Cr2ColorInfoIndex.ColorTone:
                        package.SetColorTone(val);
                        break;
                    case Cr2ColorInfoIndex.ColorSpace:
                        package.SetColorSpace(val);
                        break;
                    default:
                        break;
                }

                // The value is stored as a one-element ushort array under the enum value's id.
                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Decodes one 2-byte value for each Cr2SensorInfoIndex member in ascending enum order. Ten
    /// members go to setters for sensor size, sensor borders and black-mask borders, and every
    /// value also becomes a Short tag. With exactly those ten members the blob is 20 bytes, and any
    /// extra members need 2 bytes each.
    /// </summary>
    private Cr2SensorInfoPackage AsCr2SensorInfoPackage(RawTagEntry rawTag)
    {
        Cr2SensorInfoPackage package = new Cr2SensorInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            // Members without a setter still take their 2 bytes, so the member list must match the
            // blob layout element for element.
            foreach (Cr2SensorInfoIndex enumVal in Enum.GetValues(typeof(Cr2SensorInfoIndex)))
            {
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2SensorInfoIndex.SensorWidth:
                        package.SetSensorWidth(val);
                        break;
                    case Cr2SensorInfoIndex.SensorHeight:
                        package.SetSensorHeight(val);
                        break;
                    case Cr2SensorInfoIndex.SensorLeftBorder:
                        package.SetSensorLeftBorder(val);
                        break;
                    case Cr2SensorInfoIndex.SensorTopBorder:
                        package.SetSensorTopBorder(val);
                        break;
                    case Cr2SensorInfoIndex.SensorRightBorder:
                        package.SetSensorRightBorder(val);
                        break;
                    case Cr2SensorInfoIndex.SensorBottomBorder:
                        package.SetSensorBottomBorder(val);
                        break;
                    case Cr2SensorInfoIndex.BlackMaskLeftBorder:
                        package.SetBlackMaskLeftBorder(val);
                        break;
                    case Cr2SensorInfoIndex.BlackMaskTopBorder:
                        package.SetBlackMaskTopBorder(val);
                        break;
                    case Cr2SensorInfoIndex.BlackMaskRightBorder:
                        package.SetBlackMaskRightBorder(val);
                        break;
                    case Cr2SensorInfoIndex.BlackMaskBottomBorder:
                        package.SetBlackMaskBottomBorder(val);
                        break;
                    default:
                        break;
                }

                // Every value is kept as a Short tag whose id is its enum value.
                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads the modified-settings blob as consecutive 2-byte values in ascending
    /// Cr2ModifiedInfoIndex order. Eleven members have setters, and all values become Short tags.
    /// There is no length or count guard, so the blob must be at least 2 bytes per member.
    /// </summary>
    private Cr2ModifiedInfoPackage AsCr2ModifiedInfoPackage(RawTagEntry rawTag)
    {
        Cr2ModifiedInfoPackage package = new Cr2ModifiedInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            foreach (Cr2ModifiedInfoIndex enumVal in Enum.GetValues(typeof(Cr2ModifiedInfoIndex)))
            {
                // A signed read cast to ushort, as in the other 2-byte parsers, so negative stored
                // values appear as values from 32768 to 65535.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2ModifiedInfoIndex.ModifiedToneCurve:
                        package.SetModifiedToneCurve(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedSharpness:
                        package.SetModifiedSharpness(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedSharpnessFreq:
                        package.SetModifiedSharpnessFreq(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedSensorRedLevel:
                        package.SetModifiedSensorRedLevel(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedSensorBlueLevel:
                        package.SetModifiedSensorBlueLevel(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedWhiteBalanceRed:
                        package.SetModifiedWhiteBalanceRed(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedWhiteBalanceBlue:
                        package.SetModifiedWhiteBalanceBlue(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedWhiteBalance:
                        package.SetModifiedWhiteBalance(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedColorTemp:
                        package.SetModifiedColorTemp(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedPictureStyle:
                        package.SetModifiedPictureStyle(val);
                        break;
                    case Cr2ModifiedInfoIndex.ModifiedDigitalGain:
                        package.SetModifiedDigitalGain(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads one 2-byte value for each Cr2ColorBalanceIndex member in ascending order and sends
    /// nine of them to setters. Each member gets exactly one ushort, even though the setter names
    /// mention RGGB levels. All values become Short tags. The blob must be 2 bytes per member.
    /// </summary>
    private Cr2ColorBalancePackage AsCr2ColorBalancePackage(RawTagEntry rawTag)
    {
        Cr2ColorBalancePackage package = new Cr2ColorBalancePackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            foreach (Cr2ColorBalanceIndex enumVal in Enum.GetValues(typeof(Cr2ColorBalanceIndex)))
            {
                // The n-th member's value is taken from bytes 2n and 2n+1 of the blob.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2ColorBalanceIndex.WB_RGGBLevelsAuto:
                        package.SetWBRGGBLevelsAuto(val);
                        break;
                    case Cr2ColorBalanceIndex.WB_RGGBLevelsDaylight:
                        package.SetWBRGGBLevelsDaylight(val);
                        break;
                    case Cr2ColorBalanceIndex.WB_RGGBLevelsShade:
                        package.SetWBRGGBLevelsShade(val);
                        break;
                    case Cr2ColorBalanceIndex.WB_RGGBLevelsCloudy:
                        package.SetWBRGGBLevelsCloudy(val);
                        break;
                    case Cr2ColorBalanceIndex.WB_RGGBLevelsTungsten:
                        package.SetWBRGGBLevelsTungsten(val);
                        break;
                    case Cr2ColorBalanceIndex.WB_RGGBLevelsFluorescent:
                        package.SetWBRGGBLevelsFluorescent(val);
                        break;
                    case Cr2ColorBalanceIndex.WB_RGGBLevelsFlash:
                        package.SetWBRGGBLevelsFlash(val);
                        break;
                    case Cr2ColorBalanceIndex.WB_RGGBLevelsKelvin:
                        package.SetWBRGGBLevelsKelvin(val);
                        break;
                    case Cr2ColorBalanceIndex.WB_RGGBBlackLevels:
                        package.SetWBRGGBBlackLevels(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads the processing blob as one 2-byte value for each Cr2ProcessingIndex member in
    /// ascending order. Thirteen members have setters, including the two white-balance shifts. All
    /// values become Short tags, and the blob needs 2 bytes per member with no guard.
    /// </summary>
    private Cr2ProcessingPackage AsCr2ProcessingPackage(RawTagEntry rawTag)
    {
        Cr2ProcessingPackage package = new Cr2ProcessingPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            foreach (Cr2ProcessingIndex enumVal in Enum.GetValues(typeof(Cr2ProcessingIndex)))
            {
                // Signed reads cast to ushort, so a shift value stored as -2 reaches SetWBShiftAB
                // as 65534.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2ProcessingIndex.ToneCurve:
                        package.SetToneCurve(val);
                        break;
                    case Cr2ProcessingIndex.Sharpness:
                        package.SetSharpness(val);
                        break;
                    case Cr2ProcessingIndex.SharpnessFrequency:
                        package.SetSharpnessFrequency(val);
                        break;
                    case Cr2ProcessingIndex.SensorRedLevel:
                        package.SetSensorRedLevel(val);
                        break;
                    case Cr2ProcessingIndex.SensorBlueLevel:
                        package.SetSensorBlueLevel(val);
                        break;
                    case Cr2ProcessingIndex.WhiteBalanceRed:
                        package.SetWhiteBalanceRed(val);
                        break;
                    case Cr2ProcessingIndex.WhiteBalanceBlue:
                        package.SetWhiteBalanceBlue(val);
                        break;
                    case Cr2ProcessingIndex.WhiteBalance:
                        package.SetWhiteBalance(val);
                        break;
                    case Cr2ProcessingIndex.ColorTemperature:
                        package.SetColorTemperature(val);
                        break;
                    case Cr2ProcessingIndex.PictureStyle:
                        package.SetPictureStyle(val);
                        break;
                    case Cr2ProcessingIndex.DigitalGain:
                        package.SetDigitalGain(val);
                        break;
                    case Cr2ProcessingIndex.WBShiftAB:
                        package.SetWBShiftAB(val);
                        break;
                    case Cr2ProcessingIndex.WBShiftGM:
                        package.SetWBShiftGM(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads the aspect blob as consecutive 4-byte signed values in ascending Cr2AspectInfoIndex
    /// order. AspectRatio and the four cropped-image fields go to setters, and all values become
    /// SLong tags. With just those five members the blob is 20 bytes.
    /// </summary>
    private Cr2AspectInfoPackage AsCr2AspectInfoPackage(RawTagEntry rawTag)
    {
        Cr2AspectInfoPackage package = new Cr2AspectInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            int val;
            foreach (Cr2AspectInfoIndex enumVal in Enum.GetValues(typeof(Cr2AspectInfoIndex)))
            {
                // Every member consumes 4 bytes before the switch decides whether a setter
                // applies.
                val = GetTextReader().ReadInt32(stream, 4);

                switch (enumVal)
                {
                    case Cr2AspectInfoIndex.AspectRatio:
                        package.SetAspectRatio(val);
                        break;
                    case Cr2AspectInfoIndex.CroppedImageWidth:
                        package.SetCroppedImageWidth(val);
                        break;
                    case Cr2AspectInfoIndex.CroppedImageHeight:
                        package.SetCroppedImageHeight(val);
                        break;
                    case Cr2AspectInfoIndex.CroppedImageLeft:
                        package.SetCroppedImageLeft(val);
                        break;
                    case Cr2AspectInfoIndex.CroppedImageTop:
                        package.SetCroppedImageTop(val);
                        break;
                    default:
                        break;
                }

                // Stored as an SLong tag, so signed values keep their sign here, unlike the 2-byte
                // parsers.
                tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads consecutive 4-byte signed values in ascending Cr2Functions2Index order until the data
    /// runs out. Only this parser, FileInfo and LightingOpt stop on stream length. The blob's total
    /// length is recorded first through StoredValue. Each value read goes to its setter, and to a
    /// tag whether or not a setter exists.
    /// </summary>
    private CustomFunctionStore AsCustomFunctionStore(RawTagEntry rawTag)
    {
        // The store is built empty and filled with setter-style calls that each take one Int32.
        CustomFunctionStore package = new CustomFunctionStore();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            package.StoredValue(stream.Length);

            int val;
            // The enum can list more members than a given blob holds, because the loop ends early
            // on short data.
            foreach (Cr2Functions2Index enumVal in Enum.GetValues(typeof(Cr2Functions2Index)))
            {
                // The check runs before each read, so a 24-byte blob yields six values and the
                // remaining members get neither a setter call nor a tag.
                if (stream.Position >= stream.Length)
                    break;

                // Every member that passes the length check consumes exactly 4 bytes.
                val = GetTextReader().ReadInt32(stream, 4);
                switch (enumVal)
                {
                    case Cr2Functions2Index.ExposureLevelIncrements:
                        package.ExposureLevelIncrements(val);
                        break;
                    case Cr2Functions2Index.ISOSpeedIncrements:
                        package.ISOSpeedIncrements(val);
                        break;
                    case Cr2Functions2Index.ISOSpeedRange:
                        package.ISOSpeedRange(val);
                        break;
                    case Cr2Functions2Index.AEBAutoCancel:
                        package.AEBAutoCancel(val);
                        break;
                    case Cr2Functions2Index.AEBSequence:
                        package.AEBSequence(val);
                        break;
                    case Cr2Functions2Index.AEBShotCount:
                        package.AEBShotCount(val);
                        break;
                    case Cr2Functions2Index.SpotMeterLinkToAFPoint:
                        package.SpotMeterLinkToAFPoint(val);
                        break;
                    case Cr2Functions2Index.SafetyShift:
                        package.SafetyShift(val);
                        break;
                    case Cr2Functions2Index.UsableShootingModes:
                        package.UsableShootingModes(val);
                        break;
                    case Cr2Functions2Index.UsableMeteringModes:
                        package.UsableMeteringModes(val);
                        break;
                    case Cr2Functions2Index.ExposureModeInManual:
                        package.ExposureModeInManual(val);
                        break;
                    case Cr2Functions2Index.ShutterSpeedRange:
                        package.ShutterSpeedRange(val);
                        break;
                    case Cr2Functions2Index.ApertureRange:
                        package.ApertureRange(val);
                        break;
                    case Cr2Functions2Index.ApplyShootingMeteringMode:
                        package.ApplyShootingMeteringMode(val);
                        break;
                    case Cr2Functions2Index.FlashSyncSpeedAv:
                        package.FlashSyncSpeedAv(val);
                        break;
                    case Cr2Functions2Index.AEMicroadjustment:
                        package.AEMicroadjustment(val);
                        break;
                    case Cr2Functions2Index.FEMicroadjustment:
                        package.FEMicroadjustment(val);
                        break;
                    case Cr2Functions2Index.SameExposureForNewAperture:
                        package.SameExposureForNewAperture(val);
                        break;
                    case Cr2Functions2Index.ExposureCompAutoCancel:
                        package.ExposureCompAutoCancel(val);
                        break;
                    case Cr2Functions2Index.AELockMeterModeAfterFocus:
                        package.AELockMeterModeAfterFocus(val);
                        break;
                    case Cr2Functions2Index.LongExposureNoiseReduction:
                        package.LongExposureNoiseReduction(val);
                        break;
                    case Cr2Functions2Index.HighISONoiseReduction:
                        package.HighISONoiseReduction(val);
                        break;
                    case Cr2Functions2Index.HighlightTonePriority:
                        package.HighlightTonePriority(val);
                        break;
                    case Cr2Functions2Index.AutoLightingOptimizer:
                        package.AutoLightingOptimizer(val);
                        break;
                    case Cr2Functions2Index.ETTLII:
                        package.ETTLII(val);
                        break;
                    case Cr2Functions2Index.ShutterCurtainSync:
                        package.ShutterCurtainSync(val);
                        break;
                    case Cr2Functions2Index.FlashFiring:
                        package.FlashFiring(val);
                        break;
                    case Cr2Functions2Index.ViewInfoDuringExposure:
                        package.ViewInfoDuringExposure(val);
                        break;
                    case Cr2Functions2Index.LCDIlluminationDuringBulb:
                        package.LCDIlluminationDuringBulb(val);
                        break;
                    case Cr2Functions2Index.InfoButtonWhenShooting:
                        package.InfoButtonWhenShooting(val);
                        break;
                    case Cr2Functions2Index.ViewfinderWarnings:
                        package.ViewfinderWarnings(val);
                        break;
                    case Cr2Functions2Index.LVShootingAreaDisplay:
                        package.LVShootingAreaDisplay(val);
                        break;
                    case Cr2Functions2Index.LVShootingAreaDisplay2:
                        package.LVShootingAreaDisplay2(val);
                        break;
                    case Cr2Functions2Index.USMLensElectronicMF:
                        package.USMLensElectronicMF(val);
                        break;
                    case Cr2Functions2Index.AIServoTrackingSensitivity:
                        package.AIServoTrackingSensitivity(val);
                        break;
                    case Cr2Functions2Index.AIServoImagePriority:
                        package.AIServoImagePriority(val);
                        break;
                    case Cr2Functions2Index.AIServoTrackingMethod:
                        package.AIServoTrackingMethod(val);
                        break;
                    case Cr2Functions2Index.LensDriveNoAF:
                        package.LensDriveNoAF(val);
                        break;
                    case Cr2Functions2Index.LensAFStopButton:
                        package.LensAFStopButton(val);
                        break;
                    case Cr2Functions2Index.AFMicroadjustment:
                        package.AFMicroadjustment(val);
                        break;
                    case Cr2Functions2Index.AFPointAreaExpansion:
                        package.AFPointAreaExpansion(val);
                        break;
                    case Cr2Functions2Index.SelectableAFPoint:
                        package.SelectableAFPoint(val);
                        break;
                    case Cr2Functions2Index.SwitchToRegisteredAFPoint:
                        package.SwitchToRegisteredAFPoint(val);
                        break;
                    case Cr2Functions2Index.AFPointAutoSelection:
                        package.AFPointAutoSelection(val);
                        break;
                    case Cr2Functions2Index.AFPointDisplayDuringFocus:
                        package.AFPointDisplayDuringFocus(val);
                        break;
                    case Cr2Functions2Index.AFPointBrightness:
                        package.AFPointBrightness(val);
                        break;
                    case Cr2Functions2Index.AFAssistBeam:
                        package.AFAssistBeam(val);
                        break;
                    case Cr2Functions2Index.AFPointSelectionMethod:
                        package.AFPointSelectionMethod(val);
                        break;
                    case Cr2Functions2Index.AFDuringLiveView:
                        package.AFDuringLiveView(val);
                        break;
                    case Cr2Functions2Index.SelectAFAreaSelectMode:
                        package.SelectAFAreaSelectMode(val);
                        break;
                    case Cr2Functions2Index.ManualAFPointSelectPattern:
                        package.ManualAFPointSelectPattern(val);
                        break;
                    case Cr2Functions2Index.DisplayAllAFPoints:
                        package.DisplayAllAFPoints(val);
                        break;
                    case Cr2Functions2Index.FocusDisplayAIServoAndMF:
                        package.FocusDisplayAIServoAndMF(val);
                        break;
                    case Cr2Functions2Index.OrientationLinkedAFPoint:
                        package.OrientationLinkedAFPoint(val);
                        break;
                    case Cr2Functions2Index.MultiControllerWhileMetering:
                        package.MultiControllerWhileMetering(val);
                        break;
                    case Cr2Functions2Index.AccelerationTracking:
                        package.AccelerationTracking(val);
                        break;
                    case Cr2Functions2Index.AIServoFirstImagePriority:
                        package.AIServoFirstImagePriority(val);
                        break;
                    case Cr2Functions2Index.AIServoSecondImagePriority:
                        package.AIServoSecondImagePriority(val);
                        break;
                    case Cr2Functions2Index.AFAreaSelectMethod:
                        package.AFAreaSelectMethod(val);
                        break;
                    case Cr2Functions2Index.AutoAFPointColorTracking:
                        package.AutoAFPointColorTracking(val);
                        break;
                    case Cr2Functions2Index.VFDisplayIllumination:
                        package.VFDisplayIllumination(val);
                        break;
                    case Cr2Functions2Index.InitialAFPointAIServoAF:
                        package.InitialAFPointAIServoAF(val);
                        break;
                    case Cr2Functions2Index.MirrorLockup:
                        package.MirrorLockup(val);
                        break;
                    case Cr2Functions2Index.ContinuousShootingSpeed:
                        package.ContinuousShootingSpeed(val);
                        break;
                    case Cr2Functions2Index.ContinuousShotLimit:
                        package.ContinuousShotLimit(val);
                        break;
                    case Cr2Functions2Index.RestrictDriveModes:
                        package.RestrictDriveModes(val);
                        break;
                    case Cr2Functions2Index.ShutterAELock:
                        package.ShutterAELock(val);
                        break;
                    case Cr2Functions2Index.AFOnAELockButtonSwitch:
                        package.AFOnAELockButtonSwitch(val);
                        break;
                    case Cr2Functions2Index.QuickControlDialInMeter:
                        package.QuickControlDialInMeter(val);
                        break;
                    case Cr2Functions2Index.SetButtonWhenShooting:
                        package.SetButtonWhenShooting(val);
                        break;
                    case Cr2Functions2Index.ManualTv:
                        package.ManualTv(val);
                        break;
                    case Cr2Functions2Index.DialDirectionTvAv:
                        package.DialDirectionTvAv(val);
                        break;
                    case Cr2Functions2Index.AvSettingWithoutLens:
                        package.AvSettingWithoutLens(val);
                        break;
                    case Cr2Functions2Index.WBMediaImageSizeSetting:
                        package.WBMediaImageSizeSetting(val);
                        break;
                    case Cr2Functions2Index.LockMicrophoneButton:
                        package.LockMicrophoneButton(val);
                        break;
                    case Cr2Functions2Index.ButtonFunctionControlOff:
                        package.ButtonFunctionControlOff(val);
                        break;
                    case Cr2Functions2Index.AssignFuncButton:
                        package.AssignFuncButton(val);
                        break;
                    case Cr2Functions2Index.CustomControls:
                        package.CustomControls(val);
                        break;
                    case Cr2Functions2Index.StartMovieShooting:
                        package.StartMovieShooting(val);
                        break;
                    case Cr2Functions2Index.FlashButtonFunction:
                        package.FlashButtonFunction(val);
                        break;
                    case Cr2Functions2Index.MultiFunctionLock:
                        package.MultiFunctionLock(val);
                        break;
                    case Cr2Functions2Index.TrashButtonFunction:
                        package.TrashButtonFunction(val);
                        break;
                    case Cr2Functions2Index.ShutterReleaseWithoutLens:
                        package.ShutterReleaseWithoutLens(val);
                        break;
                    case Cr2Functions2Index.ControlRingRotation:
                        package.ControlRingRotation(val);
                        break;
                    case Cr2Functions2Index.FocusRingRotation:
                        package.FocusRingRotation(val);
                        break;
                    case Cr2Functions2Index.RFLensMFFocusRingSensitivity:
                        package.RFLensMFFocusRingSensitivity(val);
                        break;
                    case Cr2Functions2Index.CustomizeDials:
                        package.CustomizeDials(val);
                        break;
                    case Cr2Functions2Index.FocusingScreen:
                        package.FocusingScreen(val);
                        break;
                    case Cr2Functions2Index.TimerLength:
                        package.TimerLength(val);
                        break;
                    case Cr2Functions2Index.ShortReleaseTimeLag:
                        package.ShortReleaseTimeLag(val);
                        break;
                    case Cr2Functions2Index.AddAspectRatioInfo:
                        package.AddAspectRatioInfo(val);
                        break;
                    case Cr2Functions2Index.AddOriginalDecisionData:
                        package.AddOriginalDecisionData(val);
                        break;
                    case Cr2Functions2Index.LiveViewExposureSimulation:
                        package.LiveViewExposureSimulation(val);
                        break;
                    case Cr2Functions2Index.LCDDisplayAtPowerOn:
                        package.LCDDisplayAtPowerOn(val);
                        break;
                    case Cr2Functions2Index.MemoAudioQuality:
                        package.MemoAudioQuality(val);
                        break;
                    case Cr2Functions2Index.DefaultEraseOption:
                        package.DefaultEraseOption(val);
                        break;
                    case Cr2Functions2Index.RetractLensOnPowerOff:
                        package.RetractLensOnPowerOff(val);
                        break;
                    case Cr2Functions2Index.AddIPTCInformation:
                        package.AddIPTCInformation(val);
                        break;
                    case Cr2Functions2Index.AudioCompression:
                        package.AudioCompression(val);
                        break;
                    // Members without a case still keep their value as a tag, added below.
                    default:
                        break;
                }

                // The tag id is the enum value, so the tag list shows which members the blob
                // actually reached.
                tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads four crop margins, and any further Cr2CropInfoIndex members, as consecutive 2-byte
    /// values in ascending enum order. Each becomes a Short tag, and the four named margins also go
    /// to setters. With exactly four members the blob is 8 bytes.
    /// </summary>
    private Cr2CropInfoPackage AsCr2CropInfoPackage(RawTagEntry rawTag)
    {
        Cr2CropInfoPackage package = new Cr2CropInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            foreach (Cr2CropInfoIndex enumVal in Enum.GetValues(typeof(Cr2CropInfoIndex)))
            {
                // The signed read is reinterpreted as ushort, so margins keep their full 16-bit
                // pattern.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2CropInfoIndex.CropLeftMargin:
                        package.SetCropLeftMargin(val);
                        break;
                    case Cr2CropInfoIndex.CropRightMargin:
                        package.SetCropRightMargin(val);
                        break;
                    case Cr2CropInfoIndex.CropTopMargin:
                        package.SetCropTopMargin(val);
                        break;
                    case Cr2CropInfoIndex.CropBottomMargin:
                        package.SetCropBottomMargin(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads a blob of mixed widths. FileNumberOrShutterCount is 4 bytes and every other
    /// Cr2FileInfoIndex member is 2 bytes, in ascending enum order. The blob's length is stored in
    /// Size first. Reading stops as soon as the stream is exhausted. For example, after the 4-byte
    /// member and three 2-byte members, 10 bytes have been consumed.
    /// </summary>
    private Cr2FileInfoPackage AsCr2FileInfoPackage(RawTagEntry rawTag)
    {
        Cr2FileInfoPackage package = new Cr2FileInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            package.Size = stream.Length;

            ushort val;
            // Because the members have different widths, each member's byte position depends on
            // which members come before it in ascending enum order.
            foreach (Cr2FileInfoIndex enumVal in Enum.GetValues(typeof(Cr2FileInfoIndex)))
            {
                // Ends the loop when no bytes are left, so a shorter blob leaves the later members
                // unset and without tags.
                if (stream.Position >= stream.Length)
                    break;

                // Only this member is read as 4 bytes and stored as an SLong tag.
                if (enumVal == Cr2FileInfoIndex.FileNumberOrShutterCount)
                {
                    // Signed 32-bit read, so a count that is stored with its top bit set comes
                    // back negative.
                    int number = GetTextReader().ReadInt32(stream, 4);
                    tags.Add(new RawSLongTag((uint)enumVal, new int[] { number }));
                    package.SetFileNumberOrShutterCount(number);
                    // Skips the 2-byte read and the switch below, which would otherwise consume
                    // two more bytes for the same member.
                    continue;
                }

                // All other members are 2 bytes, read as signed and reinterpreted as ushort.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                // Here the tag is added before the switch, so every 2-byte member is kept even
                // when no setter matches.
                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));

                // Eighteen members have setters. Any others are kept only as the tag added above.
                switch (enumVal)
                {
                    case Cr2FileInfoIndex.BracketMode:
                        package.SetBracketMode(val);
                        break;
                    case Cr2FileInfoIndex.BracketValue:
                        package.SetBracketValue(val);
                        break;
                    case Cr2FileInfoIndex.BracketShotNumber:
                        package.SetBracketShotNumber(val);
                        break;
                    case Cr2FileInfoIndex.RawJpgQuality:
                        package.SetRawJpgQuality(val);
                        break;
                    case Cr2FileInfoIndex.RawJpgSize:
                        package.SetRawJpgSize(val);
                        break;
                    case Cr2FileInfoIndex.LongExposureNoiseReduction2:
                        package.SetLongExposureNoiseReduction2(val);
                        break;
                    case Cr2FileInfoIndex.WBBracketMode:
                        package.SetWBBracketMode(val);
                        break;
                    case Cr2FileInfoIndex.WBBracketValueAB:
                        package.SetWBBracketValueAB(val);
                        break;
                    case Cr2FileInfoIndex.WBBracketValueGM:
                        package.SetWBBracketValueGM(val);
                        break;
                    case Cr2FileInfoIndex.FilterEffect:
                        package.SetFilterEffect(val);
                        break;
                    case Cr2FileInfoIndex.ToningEffect:
                        package.SetToningEffect(val);
                        break;
                    case Cr2FileInfoIndex.MacroMagnification:
                        package.SetMacroMagnification(val);
                        break;
                    case Cr2FileInfoIndex.LiveViewShooting:
                        package.SetLiveViewShooting(val);
                        break;
                    case Cr2FileInfoIndex.FocusDistanceUpper:
                        package.SetFocusDistanceUpper(val);
                        break;
                    case Cr2FileInfoIndex.FocusDistanceLower:
                        package.SetFocusDistanceLower(val);
                        break;
                    case Cr2FileInfoIndex.ShutterMode:
                        package.SetShutterMode(val);
                        break;
                    case Cr2FileInfoIndex.FlashExposureLock:
                        package.SetFlashExposureLock(val);
                        break;
                    case Cr2FileInfoIndex.RFLensType:
                        package.SetRFLensType(val);
                        break;
                    default:
                        break;
                }
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads one 2-byte value for each Cr2PersonalFuncValuesIndex member in ascending order and
    /// passes the named ones to their setters. Every value becomes a Short tag. Members without a
    /// setter still consume their 2 bytes, and the blob must cover every member because there is no
    /// length guard.
    /// </summary>
    private Cr2PersonalFuncValuesPackage AsCr2PersonalFuncValuesPackage(RawTagEntry rawTag)
    {
        Cr2PersonalFuncValuesPackage package = new Cr2PersonalFuncValuesPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            foreach (Cr2PersonalFuncValuesIndex enumVal in Enum.GetValues(typeof(Cr2PersonalFuncValuesIndex)))
            {
                // The n-th member in ascending enum order comes from bytes 2n and 2n+1, whatever
                // its numeric value.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2PersonalFuncValuesIndex.PF1Value:
                        package.SetPF1Value(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF2Value:
                        package.SetPF2Value(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF3Value:
                        package.SetPF3Value(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF4ExposureTimeMin:
                        package.SetPF4ExposureTimeMin(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF4ExposureTimeMax:
                        package.SetPF4ExposureTimeMax(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF5ApertureMin:
                        package.SetPF5ApertureMin(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF5ApertureMax:
                        package.SetPF5ApertureMax(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF8BracketShots:
                        package.SetPF8BracketShots(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF19ShootingSpeedLow:
                        package.SetPF19ShootingSpeedLow(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF19ShootingSpeedHigh:
                        package.SetPF19ShootingSpeedHigh(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF20MaxContinousShots:
                        package.SetPF20MaxContinousShots(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF23ShutterButtonTime:
                        package.SetPF23ShutterButtonTime(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF23FELockTime:
                        package.SetPF23FELockTime(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF23PostReleaseTime:
                        package.SetPF23PostReleaseTime(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF25AEMode:
                        package.SetPF25AEMode(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF25MeteringMode:
                        package.SetPF25MeteringMode(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF25DriveMode:
                        package.SetPF25DriveMode(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF25AFMode:
                        package.SetPF25AFMode(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF25AFPointSel:
                        package.SetPF25AFPointSel(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF25ImageSize:
                        package.SetPF25ImageSize(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF25WBMode:
                        package.SetPF25WBMode(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF25Parameters:
                        package.SetPF25Parameters(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF25ColorMatrix:
                        package.SetPF25ColorMatrix(val);
                        break;
                    case Cr2PersonalFuncValuesIndex.PF27Value:
                        package.SetPF27Value(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Same 2-byte-per-member scheme for Cr2PersonalFuncsIndex. The enum values skip 11, 12 and 22
    /// among the named setters, but those gaps in numeric value do not skip any bytes. Reading
    /// follows list position only. Every value also becomes a Short tag.
    /// </summary>
    private Cr2PersonalFuncsPackage AsCr2PersonalFuncsPackage(RawTagEntry rawTag)
    {
        Cr2PersonalFuncsPackage package = new Cr2PersonalFuncsPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            foreach (Cr2PersonalFuncsIndex enumVal in Enum.GetValues(typeof(Cr2PersonalFuncsIndex)))
            {
                // Bytes are consumed in ascending enum order with no length guard.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2PersonalFuncsIndex.PF0CustomFuncRegistration:
                        package.SetPF0CustomFuncRegistration(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF1DisableShootingModes:
                        package.SetPF1DisableShootingModes(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF2DisableMeteringModes:
                        package.SetPF2DisableMeteringModes(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF3ManualExposureMetering:
                        package.SetPF3ManualExposureMetering(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF4ExposureTimeLimits:
                        package.SetPF4ExposureTimeLimits(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF5ApertureLimits:
                        package.SetPF5ApertureLimits(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF6PresetShootingModes:
                        package.SetPF6PresetShootingModes(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF7BracketContinuousShoot:
                        package.SetPF7BracketContinuousShoot(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF8SetBracketShots:
                        package.SetPF8SetBracketShots(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF9ChangeBracketSequence:
                        package.SetPF9ChangeBracketSequence(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF10RetainProgramShift:
                        package.SetPF10RetainProgramShift(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF13DrivePriority:
                        package.SetPF13DrivePriority(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF14DisableFocusSearch:
                        package.SetPF14DisableFocusSearch(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF15DisableAFAssistBeam:
                        package.SetPF15DisableAFAssistBeam(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF16AutoFocusPointShoot:
                        package.SetPF16AutoFocusPointShoot(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF17DisableAFPointSel:
                        package.SetPF17DisableAFPointSel(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF18EnableAutoAFPointSel:
                        package.SetPF18EnableAutoAFPointSel(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF19ContinuousShootSpeed:
                        package.SetPF19ContinuousShootSpeed(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF20LimitContinousShots:
                        package.SetPF20LimitContinousShots(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF21EnableQuietOperation:
                        package.SetPF21EnableQuietOperation(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF23SetTimerLengths:
                        package.SetPF23SetTimerLengths(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF24LightLCDDuringBulb:
                        package.SetPF24LightLCDDuringBulb(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF25DefaultClearSettings:
                        package.SetPF25DefaultClearSettings(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF26ShortenReleaseLag:
                        package.SetPF26ShortenReleaseLag(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF27ReverseDialRotation:
                        package.SetPF27ReverseDialRotation(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF28NoQuickDialExpComp:
                        package.SetPF28NoQuickDialExpComp(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF29QuickDialSwitchOff:
                        package.SetPF29QuickDialSwitchOff(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF30EnlargementMode:
                        package.SetPF30EnlargementMode(val);
                        break;
                    case Cr2PersonalFuncsIndex.PF31OriginalDecisionData:
                        package.SetPF31OriginalDecisionData(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads three or more 4-byte signed values in ascending Cr2MultiExpIndex order. MultiExposure,
    /// MultiExposureControl and MultiExposureShots go to setters, and every value becomes an SLong
    /// tag. With only those three members the blob is 12 bytes.
    /// </summary>
    private Cr2MultiExpPackage AsCr2MultiExpPackage(RawTagEntry rawTag)
    {
        Cr2MultiExpPackage package = new Cr2MultiExpPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            int val;
            foreach (Cr2MultiExpIndex enumVal in Enum.GetValues(typeof(Cr2MultiExpIndex)))
            {
                // Each member consumes 4 bytes before the switch runs.
                val = GetTextReader().ReadInt32(stream, 4);
                switch (enumVal)
                {
                    case Cr2MultiExpIndex.MultiExposure:
                        package.SetMultiExposure(val);
                        break;
                    case Cr2MultiExpIndex.MultiExposureControl:
                        package.SetMultiExposureControl(val);
                        break;
                    case Cr2MultiExpIndex.MultiExposureShots:
                        package.SetMultiExposureShots(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads 4-byte signed values in ascending Cr2LightingOptIndex order until the data is
    /// exhausted, after storing the blob's length in Size. Six members have setters. A 16-byte blob
    /// yields four values, and the later members are not read and get no tags.
    /// </summary>
    private Cr2LightingOptPackage AsCr2LightingOptPackage(RawTagEntry rawTag)
    {
        Cr2LightingOptPackage package = new Cr2LightingOptPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            package.Size = stream.Length;

            int val;
            foreach (Cr2LightingOptIndex enumVal in Enum.GetValues(typeof(Cr2LightingOptIndex)))
            {
                // The length check runs before each read. Without it, a short blob would still be
                // read for every enum member.
                if (stream.Position >= stream.Length)
                    break;

                // Every member that is read takes 4 bytes, whether or not it has a setter.
                val = GetTextReader().ReadInt32(stream, 4);
                switch (enumVal)
                {
                    case Cr2LightingOptIndex.PeripheralIlluminationCorr:
                        package.SetPeripheralIlluminationCorr(val);
                        break;
                    case Cr2LightingOptIndex.AutoLightingOptimizer:
                        package.SetAutoLightingOptimizer(val);
                        break;
                    case Cr2LightingOptIndex.HighlightTonePriority:
                        package.SetHighlightTonePriority(val);
                        break;
                    case Cr2LightingOptIndex.LongExposureNoiseReduction:
                        package.SetLongExposureNoiseReduction(val);
                        break;
                    case Cr2LightingOptIndex.HighISONoiseReduction:
                        package.SetHighISONoiseReduction(val);
                        break;
                    case Cr2LightingOptIndex.DigitalLensOptimizer:
                        package.SetDigitalLensOptimizer(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads consecutive 4-byte signed values in ascending Cr2LogInfoIndex order. Seven members
    /// have setters, and all values become SLong tags. There is no guard, so the blob must hold 4
    /// bytes for every member.
    /// </summary>
    private Cr2LogInfoPackage AsCr2LogInfoPackage(RawTagEntry rawTag)
    {
        Cr2LogInfoPackage package = new Cr2LogInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            int val;
            foreach (Cr2LogInfoIndex enumVal in Enum.GetValues(typeof(Cr2LogInfoIndex)))
            {
                // The read position advances by 4 bytes for each member, so an enum member added
                // before another shifts the later one's data by 4 bytes.
                val = GetTextReader().ReadInt32(stream, 4);
                switch (enumVal)
                {
                    case Cr2LogInfoIndex.CompressionFormat:
                        package.SetCompressionFormat(val);
                        break;
                    case Cr2LogInfoIndex.Sharpness:
                        package.SetSharpness(val);
                        break;
                    case Cr2LogInfoIndex.Saturation:
                        package.SetSaturation(val);
                        break;
                    case Cr2LogInfoIndex.ColorTone:
                        package.SetColorTone(val);
                        break;
                    case Cr2LogInfoIndex.ColorSpace2:
                        package.SetColorSpace2(val);
                        break;
                    case Cr2LogInfoIndex.ColorMatrix:
                        package.SetColorMatrix(val);
                        break;
                    case Cr2LogInfoIndex.CanonLogVersion:
                        package.SetCanonLogVersion(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads 4-byte signed values in ascending Cr2AFConfigIndex order, but at most as many as the
    /// entry's element count. Once the limit is reached, the loop runs on without reading. With a
    /// count of 5, only the first five members are decoded, 20 bytes are consumed, and the
    /// remaining members get no setter call or tag.
    /// </summary>
    private Cr2AFConfigPackage AsCr2AFConfigPackage(RawTagEntry rawTag)
    {
        Cr2AFConfigPackage package = new Cr2AFConfigPackage();
        // Counts the values decoded so far and is compared against the entry's element count.
        int readCount = 0;
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            int val;
            foreach (Cr2AFConfigIndex enumVal in Enum.GetValues(typeof(Cr2AFConfigIndex)))
            {
                // GetCount comes from the entry's 12-byte header, so the limit is a number of
                // values, not bytes.
                if (readCount < rawTag.GetCount())
                {
                    // Incremented before the read, so the comparison above counts this value once
                    // it passes.
                    readCount++;
                    val = GetTextReader().ReadInt32(stream, 4);
                    switch (enumVal)
                    {
                        case Cr2AFConfigIndex.AFConfigTool:
                            package.SetAFConfigTool(val);
                            break;
                        case Cr2AFConfigIndex.AFTrackingSensitivity:
                            package.SetAFTrackingSensitivity(val);
                            break;
                        case Cr2AFConfigIndex.AFAccelDecelTracking:
                            package.SetAFAccelDecelTracking(val);
                            break;
                        case Cr2AFConfigIndex.AFPointSwitching:
                            package.SetAFPointSwitching(val);
                            break;
                        case Cr2AFConfigIndex.AIServoFirstImage:
                            package.SetAIServoFirstImage(val);
                            break;
                        case Cr2AFConfigIndex.AIServoSecondImage:
                            package.SetAIServoSecondImage(val);
                            break;
                        case Cr2AFConfigIndex.USMLensElectronicMF:
                            package.SetUSMLensElectronicMF(val);
                            break;
                        case Cr2AFConfigIndex.AFAssistBeam:
                            package.SetAFAssistBeam(val);
                            break;
                        case Cr2AFConfigIndex.OneShotAFRelease:
                            package.SetOneShotAFRelease(val);
                            break;
                        case Cr2AFConfigIndex.AutoAFPointSelEOSiTRAF:
                            package.SetAutoAFPointSelEOSiTRAF(val);
                            break;
                        case Cr2AFConfigIndex.LensDriveWhenAFImpossible:
                            package.SetLensDriveWhenAFImpossible(val);
                            break;
                        case Cr2AFConfigIndex.SelectAFAreaSelectionMode:
                            package.SetSelectAFAreaSelectionMode(val);
                            break;
                        case Cr2AFConfigIndex.AFAreaSelectionMethod:
                            package.SetAFAreaSelectionMethod(val);
                            break;
                        case Cr2AFConfigIndex.OrientationLinkedAF:
                            package.SetOrientationLinkedAF(val);
                            break;
                        case Cr2AFConfigIndex.ManualAFPointSelPattern:
                            package.SetManualAFPointSelPattern(val);
                            break;
                        case Cr2AFConfigIndex.AFPointDisplayDuringFocus:
                            package.SetAFPointDisplayDuringFocus(val);
                            break;
                        case Cr2AFConfigIndex.VFDisplayIllumination:
                            package.SetVFDisplayIllumination(val);
                            break;
                        case Cr2AFConfigIndex.AFStatusViewfinder:
                            package.SetAFStatusViewfinder(val);
                            break;
                        case Cr2AFConfigIndex.InitialAFPointInServo:
                            package.SetInitialAFPointInServo(val);
                            break;
                        default:
                            break;
                    }

                    // Added only inside the guarded block, so members past the count produce no
                    // tag.
                    tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
                }
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads one 2-byte value for each Cr2Functions1DIndex member in ascending order. Twenty-two
    /// members have setters, and all values become Short tags. With exactly those members the blob
    /// is 44 bytes, and there is no length guard.
    /// </summary>
    private Cr2Functions1DPackage AsCr2Functions1DPackage(RawTagEntry rawTag)
    {
        Cr2Functions1DPackage package = new Cr2Functions1DPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            foreach (Cr2Functions1DIndex enumVal in Enum.GetValues(typeof(Cr2Functions1DIndex)))
            {
                // The signed read is cast to ushort before it reaches both the setter and the tag.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2Functions1DIndex.FocusingScreen:
                        package.SetFocusingScreen(val);
                        break;
                    case Cr2Functions1DIndex.FinderDisplayDuringExposure:
                        package.SetFinderDisplayDuringExposure(val);
                        break;
                    case Cr2Functions1DIndex.ShutterReleaseNoCFCard:
                        package.SetShutterReleaseNoCFCard(val);
                        break;
                    case Cr2Functions1DIndex.ISOSpeedExpansion:
                        package.SetISOSpeedExpansion(val);
                        break;
                    case Cr2Functions1DIndex.ShutterAELButton:
                        package.SetShutterAELButton(val);
                        break;
                    case Cr2Functions1DIndex.ManualTv:
                        package.SetManualTv(val);
                        break;
                    case Cr2Functions1DIndex.ExposureLevelIncrements:
                        package.SetExposureLevelIncrements(val);
                        break;
                    case Cr2Functions1DIndex.USMLensElectronicMF:
                        package.SetUSMLensElectronicMF(val);
                        break;
                    case Cr2Functions1DIndex.LCDPanels:
                        package.SetLCDPanels(val);
                        break;
                    case Cr2Functions1DIndex.AEBSequenceAutoCancel:
                        package.SetAEBSequenceAutoCancel(val);
                        break;
                    case Cr2Functions1DIndex.AFPointIllumination:
                        package.SetAFPointIllumination(val);
                        break;
                    case Cr2Functions1DIndex.AFPointSelection:
                        package.SetAFPointSelection(val);
                        break;
                    case Cr2Functions1DIndex.MirrorLockup:
                        package.SetMirrorLockup(val);
                        break;
                    case Cr2Functions1DIndex.AFPointSpotMetering:
                        package.SetAFPointSpotMetering(val);
                        break;
                    case Cr2Functions1DIndex.FillFlashAutoReduction:
                        package.SetFillFlashAutoReduction(val);
                        break;
                    case Cr2Functions1DIndex.ShutterCurtainSync:
                        package.SetShutterCurtainSync(val);
                        break;
                    case Cr2Functions1DIndex.SafetyShiftInAvOrTv:
                        package.SetSafetyShiftInAvOrTv(val);
                        break;
                    case Cr2Functions1DIndex.AFPointActivationArea:
                        package.SetAFPointActivationArea(val);
                        break;
                    case Cr2Functions1DIndex.SwitchToRegisteredAFPoint:
                        package.SetSwitchToRegisteredAFPoint(val);
                        break;
                    case Cr2Functions1DIndex.LensAFStopButton:
                        package.SetLensAFStopButton(val);
                        break;
                    case Cr2Functions1DIndex.AIServoTrackingSensitivity:
                        package.SetAIServoTrackingSensitivity(val);
                        break;
                    case Cr2Functions1DIndex.AIServoContinuousShooting:
                        package.SetAIServoContinuousShooting(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads consecutive 4-byte signed values in ascending Cr2TimeInfoIndex order. TimeZone,
    /// TimeZoneCity and DaylightSavings go to setters, and every value becomes an SLong tag. The
    /// blob needs 4 bytes per member.
    /// </summary>
    private Cr2TimeInfoPackage AsCr2TimeInfoPackage(RawTagEntry rawTag)
    {
        Cr2TimeInfoPackage package = new Cr2TimeInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            int val;
            foreach (Cr2TimeInfoIndex enumVal in Enum.GetValues(typeof(Cr2TimeInfoIndex)))
            {
                // Stored signed, so a negative time-zone value keeps its sign in both the setter
                // and the tag.
                val = GetTextReader().ReadInt32(stream, 4);
                switch (enumVal)
                {
                    case Cr2TimeInfoIndex.TimeZone:
                        package.SetTimeZone(val);
                        break;
                    case Cr2TimeInfoIndex.TimeZoneCity:
                        package.SetTimeZoneCity(val);
                        break;
                    case Cr2TimeInfoIndex.DaylightSavings:
                        package.SetDaylightSavings(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawSLongTag((uint)enumVal, new int[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads two 4-byte values first and stores them as one SLong tag with id 0. Then, for each
    /// Cr2WBInfoIndex member in ascending order, it reads four 4-byte values into a level set. For
    /// n members the blob is 8 + 16n bytes, so ten members need 168 bytes. Ten members have
    /// setters, and every set becomes a four-value SLong tag.
    /// </summary>
    private Cr2WBInfoPackage AsCr2WBInfoPackage(RawTagEntry rawTag)
    {
        Cr2WBInfoPackage package = new Cr2WBInfoPackage();
        int level;
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            // The two leading values are read before the loop, so the level sets start at byte 8.
            int[] values = new int[2];
            values[0] = GetTextReader().ReadInt32(stream, 4);
            values[1] = GetTextReader().ReadInt32(stream, 4);
            // Tag id 0 is used for the leading pair. A Cr2WBInfoIndex member with value 0 would
            // give a second tag with the same id.
            tags.Add(new RawSLongTag((uint)0, values));

            int[] WBLevels = null;
            // Each member consumes 16 bytes, whether or not a setter matches it.
            foreach (Cr2WBInfoIndex enumVal in Enum.GetValues(typeof(Cr2WBInfoIndex)))
            {
                // A new array is needed each time because the same array goes to both the setter
                // and the tag. Reusing one array would make every set hold the last member's
                // values.
                WBLevels = new int[4];
                // The four levels are read in stream order into slots 0 to 3.
                level = GetTextReader().ReadInt32(stream, 4);
                WBLevels[0] = level;
                level = GetTextReader().ReadInt32(stream, 4);
                WBLevels[1] = level;
                level = GetTextReader().ReadInt32(stream, 4);
                WBLevels[2] = level;
                level = GetTextReader().ReadInt32(stream, 4);
                WBLevels[3] = level;
                switch (enumVal)
                {
                    case Cr2WBInfoIndex.WB_GRBGLevelsAuto:
                        package.SetWbGrbgLevelsAuto(WBLevels);
                        break;
                    case Cr2WBInfoIndex.WB_GRBGLevelsDaylight:
                        package.SetWbGrbgLevelsDaylight(WBLevels);
                        break;
                    case Cr2WBInfoIndex.WB_GRBGLevelsCloudy:
                        package.SetWbGrbgLevelsCloudy(WBLevels);
                        break;
                    case Cr2WBInfoIndex.WB_GRBGLevelsTungsten:
                        package.SetWbGrbgLevelsTungsten(WBLevels);
                        break;
                    case Cr2WBInfoIndex.WB_GRBGLevelsFluorescent:
                        package.SetWbGrbgLevelsFluorescent(WBLevels);
                        break;
                    case Cr2WBInfoIndex.WB_GRBGLevelsFluorHigh:
                        package.SetWbGrbgLevelsFluorHigh(WBLevels);
                        break;
                    case Cr2WBInfoIndex.WB_GRBGLevelsFlash:
                        package.SetWbGrbgLevelsFlash(WBLevels);
                        break;
                    case Cr2WBInfoIndex.WB_GRBGLevelsUnderwater:
                        package.SetWbGrbgLevelsUnderwater(WBLevels);
                        break;
                    case Cr2WBInfoIndex.WB_GRBGLevelsCustom1:
                        package.SetWbGrbgLevelsCustom1(WBLevels);
                        break;
                    case Cr2WBInfoIndex.WB_GRBGLevelsCustom2:
                        package.SetWbGrbgLevelsCustom2(WBLevels);
                        break;
                    default:
                        break;
                }

                // The tag holds the very array the setter received, not a copy.
                tags.Add(new RawSLongTag((uint)enumVal, WBLevels));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads one 2-byte value for each Cr2AFInfo2Index member in ascending order. Fifteen members
    /// have setters, and all values become Short tags. Each member gets a single ushort, including
    /// members whose names are plural. Tags 38 and 60 both use this parser.
    /// </summary>
    private Cr2AFInfo2Package AsCr2AFInfo2Package(RawTagEntry rawTag)
    {
        Cr2AFInfo2Package package = new Cr2AFInfo2Package();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            // There is no count or length guard, so the blob must cover every member at 2 bytes
            // each.
            foreach (Cr2AFInfo2Index enumVal in Enum.GetValues(typeof(Cr2AFInfo2Index)))
            {
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2AFInfo2Index.AFInfoSize:
                        package.SetAFInfoSize(val);
                        break;
                    case Cr2AFInfo2Index.AFAreaMode:
                        package.SetAFAreaMode(val);
                        break;
                    case Cr2AFInfo2Index.NumAFPoints:
                        package.SetNumAFPoints(val);
                        break;
                    case Cr2AFInfo2Index.ValidAFPoints:
                        package.SetValidAFPoints(val);
                        break;
                    case Cr2AFInfo2Index.CanonImageWidth:
                        package.SetCanonImageWidth(val);
                        break;
                    case Cr2AFInfo2Index.CanonImageHeight:
                        package.SetCanonImageHeight(val);
                        break;
                    case Cr2AFInfo2Index.AFImageWidth:
                        package.SetAFImageWidth(val);
                        break;
                    case Cr2AFInfo2Index.AFImageHeight:
                        package.SetAFImageHeight(val);
                        break;
                    case Cr2AFInfo2Index.AFAreaWidths:
                        package.SetAFAreaWidths(val);
                        break;
                    case Cr2AFInfo2Index.AFAreaHeights:
                        package.SetAFAreaHeights(val);
                        break;
                    case Cr2AFInfo2Index.AFAreaXPositions:
                        package.SetAFAreaXPositions(val);
                        break;
                    case Cr2AFInfo2Index.AFAreaYPositions:
                        package.SetAFAreaYPositions(val);
                        break;
                    case Cr2AFInfo2Index.AFPointsInFocus:
                        package.SetAFPointsInFocus(val);
                        break;
                    case Cr2AFInfo2Index.AFPointsSelected:
                        package.SetAFPointsSelected(val);
                        break;
                    case Cr2AFInfo2Index.PrimaryAFPoint:
                        package.SetPrimaryAFPoint(val);
                        break;
                    default:
                        break;
                }

                // Tags follow read order, which is ascending enum value.
                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads one 2-byte value for each Cr2AFInfoIndex member in ascending order and calls the
    /// thirteen named setters. All values become Short tags. With exactly those members the blob is
    /// 26 bytes.
    /// </summary>
    private Cr2AFInfoPackage AsCr2AFInfoPackage(RawTagEntry rawTag)
    {
        Cr2AFInfoPackage package = new Cr2AFInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            ushort val;
            foreach (Cr2AFInfoIndex enumVal in Enum.GetValues(typeof(Cr2AFInfoIndex)))
            {
                // Signed read reinterpreted as ushort, as in the other 2-byte layouts.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2AFInfoIndex.NumAFPoints:
                        package.SetNumAFPoints(val);
                        break;
                    case Cr2AFInfoIndex.ValidAFPoints:
                        package.SetValidAFPoints(val);
                        break;
                    case Cr2AFInfoIndex.CanonImageWidth:
                        package.SetCanonImageWidth(val);
                        break;
                    case Cr2AFInfoIndex.CanonImageHeight:
                        package.SetCanonImageHeight(val);
                        break;
                    case Cr2AFInfoIndex.AFImageWidth:
                        package.SetAFImageWidth(val);
                        break;
                    case Cr2AFInfoIndex.AFImageHeight:
                        package.SetAFImageHeight(val);
                        break;
                    case Cr2AFInfoIndex.AFAreaWidth:
                        package.SetAFAreaWidth(val);
                        break;
                    case Cr2AFInfoIndex.AFAreaHeight:
                        package.SetAFAreaHeight(val);
                        break;
                    case Cr2AFInfoIndex.AFAreaXPositions:
                        package.SetAFAreaXPositions(val);
                        break;
                    case Cr2AFInfoIndex.AFAreaYPositions:
                        package.SetAFAreaYPositions(val);
                        break;
                    case Cr2AFInfoIndex.AFPointsInFocus:
                        package.SetAFPointsInFocus(val);
                        break;
                    case Cr2AFInfoIndex.PrimaryAFPointAFInfo:
                        package.SetPrimaryAFPointAFInfo(val);
                        break;
                    case Cr2AFInfoIndex.PrimaryAFPoint:
                        package.SetPrimaryAFPoint(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads a blob of mixed widths. Frame rate, frame count, duration and the audio fields are 2
    /// bytes each, FrameCount2 is a 4-byte Int32, FrameRate2 is a 4-byte float, and VideoCodec is 4
    /// raw bytes. Members not handled in the switch consume nothing and produce no tag, so they do
    /// not shift the bytes for later members.
    /// </summary>
    private Cr2MovieInfoPackage AsCr2MovieInfoPackage(RawTagEntry rawTag)
    {
        // Shared holder for every 2-byte member in the switch.
        ushort val;
        Cr2MovieInfoPackage package = new Cr2MovieInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            foreach (Cr2MovieInfoIndex enumVal in Enum.GetValues(typeof(Cr2MovieInfoIndex)))
            {
                // Reads happen inside the cases because each case decodes a different width.
                switch (enumVal)
                {
                    case Cr2MovieInfoIndex.FrameRate:
                        val = (ushort)GetTextReader().ReadInt16(stream, 2);
                        tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
                        package.SetFrameRate(val);
                        break;
                    case Cr2MovieInfoIndex.FrameCount:
                        val = (ushort)GetTextReader().ReadInt16(stream, 2);
                        tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
                        package.SetFrameCount(val);
                        break;
                    case Cr2MovieInfoIndex.FrameCount2:
                        // The only 4-byte integer in this layout. It is stored as an SLong tag.
                        int frameCount = GetTextReader().ReadInt32(stream, 4);
                        tags.Add(new RawSLongTag((uint)enumVal, new int[] { frameCount }));
                        package.SetFrameCount2(frameCount);
                        break;
                    case Cr2MovieInfoIndex.FrameRate2:
                        // Four raw bytes are turned into a float by the text reader's ToSingle.
                        float rVal = (float)GetTextReader().ToSingle(GetTextReader().ReadBytes(stream, 4));
                        // The tag keeps the full value widened to double. The setter below
                        // receives it cast to ushort, which drops the fraction, so 29.97 becomes
                        // 29.
                        tags.Add(new RawDoubleTag((uint)enumVal, new double[] { rVal }));
                        package.SetFrameRate2((ushort)rVal);
                        break;
                    case Cr2MovieInfoIndex.Duration:
                        val = (ushort)GetTextReader().ReadInt16(stream, 2);
                        tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
                        package.SetDuration(val);
                        break;
                    case Cr2MovieInfoIndex.AudioBitrate:
                        val = (ushort)GetTextReader().ReadInt16(stream, 2);
                        tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
                        package.SetAudioBitrate(val);
                        break;
                    case Cr2MovieInfoIndex.AudioSampleRate:
                        val = (ushort)GetTextReader().ReadInt16(stream, 2);
                        tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
                        package.SetAudioSampleRate(val);
                        break;
                    case Cr2MovieInfoIndex.AudioChannels:
                        val = (ushort)GetTextReader().ReadInt16(stream, 2);
                        tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
                        package.SetAudioChannels(val);
                        break;
                    case Cr2MovieInfoIndex.VideoCodec:
                        // The codec is kept as 4 raw bytes in both the Byte tag and the setter,
                        // with no decoding.
                        byte[] value = GetTextReader().ReadBytes(stream, 4);
                        tags.Add(new RawByteTag((uint)enumVal, value));
                        package.SetVideoCodec(value);
                        break;
                    // Members not listed here consume no bytes and produce no tag.
                    default:
                        break;
                }
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads one 2-byte value for each Cr2PanoramaIndex member in ascending order.
    /// PanoramaFrameNumber and PanoramaDirection go to setters, and every value also becomes a
    /// Short tag. The blob must cover all members.
    /// </summary>
    private Cr2PanoramaPackage AsCr2PanoramaPackage(RawTagEntry rawTag)
    {
        Cr2PanoramaPackage package = new Cr2PanoramaPackage();
        ushort val;
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            foreach (Cr2PanoramaIndex enumVal in Enum.GetValues(typeof(Cr2PanoramaIndex)))
            {
                // Members without a setter still consume 2 bytes, which keeps the named members at
                // their positions.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2PanoramaIndex.PanoramaFrameNumber:
                        package.SetPanoramaFrameNumber(val);
                        break;
                    case Cr2PanoramaIndex.PanoramaDirection:
                        package.SetPanoramaDirection(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads 2-byte values in ascending Cr2ShotInfoIndex order, but at most the entry's element
    /// count of them. With a count of 10, ten values are read from 20 bytes, and later members get
    /// neither a setter call nor a tag. Twenty-eight members have setters.
    /// </summary>
    private Cr2ShotInfoPackage AsCr2ShotInfoPackage(RawTagEntry rawTag)
    {
        ushort val;
        // Counts values decoded so far, for comparison with the entry's element count.
        int rowCount = 0;
        Cr2ShotInfoPackage package = new Cr2ShotInfoPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            foreach (Cr2ShotInfoIndex enumVal in Enum.GetValues(typeof(Cr2ShotInfoIndex)))
            {
                // The loop runs through the whole enum but stops reading once the count is
                // reached, so a count larger than the member list simply leaves bytes unread.
                if (rowCount < rawTag.GetCount())
                {
                    rowCount++;
                    val = (ushort)GetTextReader().ReadInt16(stream, 2);
                    switch (enumVal)
                    {
                        case Cr2ShotInfoIndex.AutoISO:
                            package.SetAutoISO(val);
                            break;
                        case Cr2ShotInfoIndex.BaseISO:
                            package.SetBaseISO(val);
                            break;
                        case Cr2ShotInfoIndex.MeasuredEV:
                            package.SetMeasuredEV(val);
                            break;
                        case Cr2ShotInfoIndex.TargetAperture:
                            package.SetTargetAperture(val);
                            break;
                        case Cr2ShotInfoIndex.TargetExposureTime:
                            package.SetTargetExposureTime(val);
                            break;
                        case Cr2ShotInfoIndex.ExposureCompensation:
                            package.SetExposureCompensation(val);
                            break;
                        case Cr2ShotInfoIndex.WhiteBalance:
                            package.SetWhiteBalance(val);
                            break;
                        case Cr2ShotInfoIndex.SlowShutter:
                            package.SetSlowShutter(val);
                            break;
                        case Cr2ShotInfoIndex.SequenceNumber:
                            package.SetSequenceNumber(val);
                            break;
                        case Cr2ShotInfoIndex.OpticalZoomCode:
                            package.SetOpticalZoomCode(val);
                            break;
                        case Cr2ShotInfoIndex.CameraTemperature:
                            package.SetCameraTemperature(val);
                            break;
                        case Cr2ShotInfoIndex.FlashGuideNumber:
                            package.SetFlashGuideNumber(val);
                            break;
                        case Cr2ShotInfoIndex.AFPointsInFocus:
                            package.SetAFPointsInFocus(val);
                            break;
                        case Cr2ShotInfoIndex.FlashExposureComp:
                            package.SetFlashExposureComp(val);
                            break;
                        case Cr2ShotInfoIndex.AutoExposureBracketing:
                            package.SetAutoExposureBracketing(val);
                            break;
                        case Cr2ShotInfoIndex.AEBBracketValue:
                            package.SetAEBBracketValue(val);
                            break;
                        case Cr2ShotInfoIndex.ControlMode:
                            package.SetControlMode(val);
                            break;
                        case Cr2ShotInfoIndex.FocusDistanceUpper:
                            package.SetFocusDistanceUpper(val);
                            break;
                        case Cr2ShotInfoIndex.FocusDistanceLower:
                            package.SetFocusDistanceLower(val);
                            break;
                        case Cr2ShotInfoIndex.FNumber:
                            package.SetFNumber(val);
                            break;
                        case Cr2ShotInfoIndex.ExposureTime:
                            package.SetExposureTime(val);
                            break;
                        case Cr2ShotInfoIndex.MeasuredEV2:
                            package.SetMeasuredEV2(val);
                            break;
                        case Cr2ShotInfoIndex.BulbDuration:
                            package.SetBulbDuration(val);
                            break;
                        case Cr2ShotInfoIndex.CameraType:
                            package.SetCameraType(val);
                            break;
                        case Cr2ShotInfoIndex.AutoRotate:
                            package.SetAutoRotate(val);
                            break;
                        case Cr2ShotInfoIndex.NDFilter:
                            package.SetNDFilter(val);
                            break;
                        case Cr2ShotInfoIndex.SelfTimer2:
                            package.SetSelfTimer2(val);
                            break;
                        case Cr2ShotInfoIndex.FlashOutput:
                            package.SetFlashOutput(val);
                            break;
                        default:
                            break;
                    }

                    // A tag is added only for values actually read.
                    tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
                }
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads one 2-byte value for each Cr2FocalLengthIndex member in ascending order. FocalLength,
    /// FocalType and the two focal-plane sizes go to setters, and all values become Short tags.
    /// With four members the blob is 8 bytes.
    /// </summary>
    private Cr2FocalLengthPackage AsCr2FocalLengthPackage(RawTagEntry rawTag)
    {
        Cr2FocalLengthPackage package = new Cr2FocalLengthPackage();
        ushort val;
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            foreach (Cr2FocalLengthIndex enumVal in Enum.GetValues(typeof(Cr2FocalLengthIndex)))
            {
                // There is no guard, so the blob must hold 2 bytes for every member.
                val = (ushort)GetTextReader().ReadInt16(stream, 2);
                switch (enumVal)
                {
                    case Cr2FocalLengthIndex.FocalLength:
                        package.SetFocalLength(val);
                        break;
                    case Cr2FocalLengthIndex.FocalType:
                        package.SetFocalType(val);
                        break;
                    case Cr2FocalLengthIndex.FocalPlaneXSize:
                        package.SetFocalPlaneXSize(val);
                        break;
                    case Cr2FocalLengthIndex.FocalPlaneYSize:
                        package.SetFocalPlaneYSize(val);
                        break;
                    default:
                        break;
                }

                tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Reads 2-byte values in ascending Cr2CameraSettingsIndex order, up to the entry's element
    /// count, and calls the matching setters. There are thirty-seven named setters. Every value
    /// read becomes a Short tag. With a count of 20, only the first twenty members are set.
    /// </summary>
    private Cr2CameraSettingsPackage AsCr2CameraSettingsPackage(RawTagEntry rawTag)
    {
        ushort val;
        // Number of values read so far, checked against the entry's element count before each
        // read.
        int rowCount = 0;
        Cr2CameraSettingsPackage package = new Cr2CameraSettingsPackage();
        List<RawTag> tags = new List<RawTag>();
        MemoryStream stream = new MemoryStream(rawTag.GetExternalData());
        try
        {
            foreach (Cr2CameraSettingsIndex enumVal in Enum.GetValues(typeof(Cr2CameraSettingsIndex)))
            {
                // Once the count is reached, no more reads happen. The remaining members keep the
                // package's default values.
                if (rowCount < rawTag.GetCount())
                {
                    rowCount++;
                    val = (ushort)GetTextReader().ReadInt16(stream, 2);
                    switch (enumVal)
                    {
                        case Cr2CameraSettingsIndex.MacroMode:
                            package.SetMacroMode(val);
                            break;
                        case Cr2CameraSettingsIndex.SelfTimer:
                            package.SetSelfTimer(val);
                            break;
                        case Cr2CameraSettingsIndex.Quality:
                            package.SetQuality(val);
                            break;
                        case Cr2CameraSettingsIndex.CanonFlashMode:
                            package.SetCanonFlashMode(val);
                            break;
                        case Cr2CameraSettingsIndex.ContinuousDrive:
                            package.SetContinuousDrive(val);
                            break;
                        case Cr2CameraSettingsIndex.FocusMode:
                            package.SetFocusMode(val);
                            break;
                        case Cr2CameraSettingsIndex.RecordMode:
                            package.SetRecordMode(val);
                            break;
                        case Cr2CameraSettingsIndex.CanonImageSize:
                            package.SetCanonImageSize(val);
                            break;
                        case Cr2CameraSettingsIndex.EasyMode:
                            package.SetEasyMode(val);
                            break;
                        case Cr2CameraSettingsIndex.DigitalZoom:
                            package.SetDigitalZoom(val);
                            break;
                        case Cr2CameraSettingsIndex.Contrast:
                            package.SetContrast(val);
                            break;
                        case Cr2CameraSettingsIndex.Saturation:
                            package.SetSaturation(val);
                            break;
                        case Cr2CameraSettingsIndex.Sharpness:
                            package.SetSharpness(val);
                            break;
                        case Cr2CameraSettingsIndex.CameraIso:
                            package.SetCameraIso(val);
                            break;
                        case Cr2CameraSettingsIndex.MeteringMode:
                            package.SetMeteringMode(val);
                            break;
                        case Cr2CameraSettingsIndex.FocusRange:
                            package.SetFocusRange(val);
                            break;
                        case Cr2CameraSettingsIndex.AFPoint:
                            package.SetAFPoint(val);
                            break;
                        case Cr2CameraSettingsIndex.CanonExposureMode:
                            package.SetCanonExposureMode(val);
                            break;
                        case Cr2CameraSettingsIndex.LensType:
                            package.SetLensType(val);
                            break;
                        case Cr2CameraSettingsIndex.MaxFocalLength:
                            package.SetMaxFocalLength(val);
                            break;
                        case Cr2CameraSettingsIndex.MinFocalLength:
                            package.SetMinFocalLength(val);
                            break;
                        case Cr2CameraSettingsIndex.FocalUnits:
                            package.SetFocalUnits(val);
                            break;
                        case Cr2CameraSettingsIndex.MaxAperture:
                            package.SetMaxAperture(val);
                            break;
                        case Cr2CameraSettingsIndex.MinAperture:
                            package.SetMinAperture(val);
                            break;
                        case Cr2CameraSettingsIndex.FlashActivity:
                            package.SetFlashActivity(val);
                            break;
                        case Cr2CameraSettingsIndex.FlashBits:
                            package.SetFlashBits(val);
                            break;
                        case Cr2CameraSettingsIndex.FocusContinuous:
                            package.SetFocusContinuous(val);
                            break;
                        case Cr2CameraSettingsIndex.AESetting:
                            package.SetAESetting(val);
                            break;
                        case Cr2CameraSettingsIndex.ImageStabilization:
                            package.SetImageStabilization(val);
                            break;
                        case Cr2CameraSettingsIndex.DisplayAperture:
                            package.SetDisplayAperture(val);
                            break;
                        case Cr2CameraSettingsIndex.ZoomSourceWidth:
                            package.SetZoomSourceWidth(val);
                            break;
                        case Cr2CameraSettingsIndex.ZoomTargetWidth:
                            package.SetZoomTargetWidth(val);
                            break;
                        case Cr2CameraSettingsIndex.SpotMeteringMode:
                            package.SetSpotMeteringMode(val);
                            break;
                        case Cr2CameraSettingsIndex.PhotoEffect:
                            package.SetPhotoEffect(val);
                            break;
                        case Cr2CameraSettingsIndex.ManualFlashOutput:
                            package.SetManualFlashOutput(val);
                            break;
                        case Cr2CameraSettingsIndex.ColorTone:
                            package.SetColorTone(val);
                            break;
                        case Cr2CameraSettingsIndex.SRAWQuality:
                            package.SetSRAWQuality(val);
                            break;
                        default:
                            break;
                    }

                    tags.Add(new RawShortTag((uint)enumVal, new ushort[] { val }));
                }
            }
        }
        finally
        {
            stream.Dispose();
        }

        package.AddTags(tags.ToArray());

        return package;
    }

    /// <summary>
    /// Fills the maker-note package in two passes. The first pass unboxes typed values from the
    /// processed tags for ids such as 6, 7, 8 and 149. The second pass stores the raw 4-byte value
    /// field of other entries as an Int32. For entries whose data does not fit in four bytes, the
    /// TIFF layout makes that field the data's offset. Any cast failure ends the method with an
    /// exception naming the tag id.
    /// </summary>
    private RawMakerNotePackage AsCr2MakerNotePackage(RawTag[] rawTags, RawTagEntry[] tags)
    {
        // Built as the Cr2 type but returned as RawMakerNotePackage, which is why ParseImpl casts
        // the result.
        Cr2MakerNotePackage package = new Cr2MakerNotePackage();

        // Typed pass. Each cast must match AsArrayOrSingleValue's result for the stored type and
        // count.
        foreach (var item in rawTags)
        {
            try
            {
                // Ids not listed are ignored in this pass. Some of them are handled by the raw
                // pass below.
                switch (item.TagID)
                {
                    case 6:
                        package.ImageType = (string)AsArrayOrSingleValue(item);
                        break;
                    case 7:
                        package.FirmwareVersion = (string)AsArrayOrSingleValue(item);
                        break;
                    // Unboxing as long requires a single Long value, since AsArrayOrSingleValue
                    // widens only that type to long.
                    case 8:
                        package.FileNumber = (long)AsArrayOrSingleValue(item);
                        break;
                    case 9:
                        package.OwnerName = (string)AsArrayOrSingleValue(item);
                        break;
                    case 12:
                        package.SerialNumber = (long)AsArrayOrSingleValue(item);
                        break;
                    case 14:
                        package.FileLength = (long)AsArrayOrSingleValue(item);
                        break;
                    case 16:
                        package.ModelID = (long)AsArrayOrSingleValue(item);
                        break;
                    // A ushort[] cast needs a Short tag with more than one value. A single Short
                    // would come back as a boxed ushort and fail.
                    case 19:
                        package.ThumbnailImageValidArea = (ushort[])AsArrayOrSingleValue(item);
                        break;
                    case 21:
                        package.SerialNumberFormat = (long)AsArrayOrSingleValue(item);
                        break;
                    case 26:
                        package.SuperMacro = (ushort)AsArrayOrSingleValue(item);
                        break;
                    case 28:
                        package.DateStampMode = (ushort)AsArrayOrSingleValue(item);
                        break;
                    case 29:
                        package.MyColors = (ushort[])AsArrayOrSingleValue(item);
                        break;
                    // A long[] cast needs a Long tag with several values.
                    case 35:
                        package.Categories = (long[])AsArrayOrSingleValue(item);
                        break;
                    case 39:
                        package.ContrastInfo = (ushort[])AsArrayOrSingleValue(item);
                        break;
                    case 40:
                        package.ImageUniqueID = (byte[])AsArrayOrSingleValue(item);
                        break;
                    case 131:
                        package.OriginalDecisionDataOffset = (long)AsArrayOrSingleValue(item);
                        break;
                    case 149:
                        package.LensModel = (string)AsArrayOrSingleValue(item);
                        break;
                    case 150:
                        package.InternalSerialNumber = (string)AsArrayOrSingleValue(item);
                        break;
                    case 170:
                        package.MeasuredColor = (ushort[])AsArrayOrSingleValue(item);
                        break;
                    case 174:
                        package.ColorTemperature = (ushort)AsArrayOrSingleValue(item);
                        break;
                    case 176:
                        package.CanonFlags = (ushort)AsArrayOrSingleValue(item);
                        break;
                    case 180:
                        package.ColorSpace = (ushort)AsArrayOrSingleValue(item);
                        break;
                    case 208:
                        package.VRDOffset = (long)AsArrayOrSingleValue(item);
                        break;
                    case 16392:
                        package.PictureStyleUserDef = (ushort[])AsArrayOrSingleValue(item);
                        break;
                    case 16393:
                        package.PictureStylePC = (ushort[])AsArrayOrSingleValue(item);
                        break;
                    case 16400:
                        package.CustomPictureStyleFileName = (string)AsArrayOrSingleValue(item);
                        break;
                    case 16409:
                        package.LensInfo = (byte[])AsArrayOrSingleValue(item);
                        break;
                    case 16416:
                        package.AmbienceInfo = (long[])AsArrayOrSingleValue(item);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The id is captured for both the log line and the new exception's message.
                uint tagType = item.TagID;
                Logging.LogError("Error in " + tagType.ToString(), ex);
                throw new Exception("Error in " + tagType.ToString());
            }
        }

        // Raw pass over the unprocessed entries. Each listed id stores the entry's value field as
        // an Int32, not the data behind it.
        foreach (var item in tags)
        {
            try
            {
                // The case list is not in numeric order. The low ids appear after the 16000-range
                // ones, which has no effect on matching.
                switch (item.GetId())
                {
                    // Id 1 is also parsed by ParseImpl into the camera-settings sub-package. Here
                    // only the value field is kept.
                    case 1:
                        package.CameraSettings = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    // AFInfo, Functions2 and VignettingCorr2 use setter methods with a long
                    // argument, while the others assign Int32 properties.
                    case 18:
                        package.SetAFInfo((long)BitConverter.ToInt32(item.GetValue(), 0));
                        break;
                    case 38:
                        package.Cr2AFInfo2 = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 41:
                        package.Cr2WBInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 60:
                        package.Cr2AFInfo3 = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16403:
                        package.Cr2AFMicroAdj = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16424:
                        package.Cr2AFConfig = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 2:
                        package.Cr2FocalLength = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 4:
                        package.Cr2ShotInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 5:
                        package.Cr2Panorama = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 17:
                        package.Cr2MovieInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 53:
                        package.Cr2TimeInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 144:
                        package.Cr2Functions1D = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 145:
                        package.Cr2PersonalFuncs = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 146:
                        package.Cr2PersonalFuncValues = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 147:
                        package.Cr2FileInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 152:
                        package.Cr2CropInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 153:
                        package.SetFunctions2((long)BitConverter.ToInt32(item.GetValue(), 0));
                        break;
                    case 154:
                        package.Cr2AspectInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 160:
                        package.Cr2Processing = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 169:
                        package.Cr2ColorBalance = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 177:
                        package.Cr2ModifiedInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 224:
                        package.Cr2SensorInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16387:
                        package.Cr2ColorInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16406:
                        package.SetVignettingCorr2((long)BitConverter.ToInt32(item.GetValue(), 0));
                        break;
                    case 16408:
                        package.Cr2LightingOpt = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16417:
                        package.Cr2MultiExp = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16422:
                        package.Cr2LogInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    // Ids 13 and 15 and the entries after them are recorded only here. ParseImpl
                    // builds no sub-package for them.
                    case 13:
                        package.CameraInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 15:
                        package.CustomFunctions = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 36:
                        package.FaceDetect1 = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 37:
                        package.FaceDetect2 = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 47:
                        package.FaceDetect3 = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 182:
                        package.PreviewImageInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16385:
                        package.ColorData1 = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16405:
                        package.VignettingCorr = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16421:
                        package.HDRInfo = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    case 16447:
                        package.RawBurstModeRoll = BitConverter.ToInt32(item.GetValue(), 0);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Same error handling as the typed pass, but naming the raw entry's id.
                uint tagId = item.GetId();
                Logging.LogError("Error in " + tagId.ToString(), ex);
                throw new Exception("Error in " + tagId.ToString());
            }
        }

        // The sub-block packages are attached later by ParseImpl, not here.
        return package;
    }

    /// <summary>
    /// Maps only ids 513 and 514 from IFD1 onto the thumbnail offset and length. Both are unboxed
    /// as long, so both must be single Long values. A mismatch throws and is not caught here.
    /// </summary>
    private RawIFD1Package GetRawIFD1Package(RawTag[] rawTags)
    {
        RawIFD1Package package = new RawIFD1Package(rawTags);

        foreach (var item in rawTags)
        {
            switch (item.TagID)
            {
                // Requires a single Long value, since only that type becomes a boxed long.
                case 513:
                    package.SetThumbnailOffset((long)AsArrayOrSingleValue(item));
                    break;
                // The setter's spelling is used as it is declared.
                case 514:
                    package.SetThumbnailLenght((long)AsArrayOrSingleValue(item));
                    break;
                default:
                    break;
            }
        }

        return package;
    }

    /// <summary>
    /// Maps IFD2's image-layout tags onto setters after giving the package the full tag array. Most
    /// ids need a single Short, while 273, 279, 50649 and 50885 need a single Long and 50908 needs
    /// several Longs. Any mismatch throws InvalidCastException, which is not caught here.
    /// </summary>
    private RawIFD2Package GetRawIFD2Package(RawTag[] rawTags)
    {
        RawIFD2Package package = new RawIFD2Package(rawTags);

        foreach (var item in rawTags)
        {
            // Unlisted ids are kept only in the array passed to the constructor.
            switch (item.TagID)
            {
                case 256:
                    package.SetImageWidth((ushort)AsArrayOrSingleValue(item));
                    break;
                case 257:
                    package.SetImageHeight((ushort)AsArrayOrSingleValue(item));
                    break;
                // A ushort[] cast needs several Short values. A single-sample IFD would return a
                // boxed ushort and fail here.
                case 258:
                    package.SetBitsPerSample((ushort[])AsArrayOrSingleValue(item));
                    break;
                case 259:
                    package.SetCompression((ushort)AsArrayOrSingleValue(item));
                    break;
                case 262:
                    package.SetPhotometricInterpretation((ushort)AsArrayOrSingleValue(item));
                    break;
                case 273:
                    package.SetStripOffset((long)AsArrayOrSingleValue(item));
                    break;
                case 277:
                    package.SetSamplesPerPixel((ushort)AsArrayOrSingleValue(item));
                    break;
                // In this IFD, 278 is unboxed as ushort, whereas AsRawTiffTagPackage unboxes the
                // same id as long.
                case 278:
                    package.SetRowPerStrip((ushort)AsArrayOrSingleValue(item));
                    break;
                case 279:
                    package.SetStripByteCounts((long)AsArrayOrSingleValue(item));
                    break;
                case 284:
                    package.SetPlanarConfiguration((ushort)AsArrayOrSingleValue(item));
                    break;
                // The name SetUnknown1 is used as declared. The value must be a single Long.
                case 50649:
                    package.SetUnknown1((long)AsArrayOrSingleValue(item));
                    break;
                case 50885:
                    package.SetUnknown2((long)AsArrayOrSingleValue(item));
                    break;
                case 50908:
                    package.SetUnknown3((long[])AsArrayOrSingleValue(item));
                    break;
                default:
                    break;
            }
        }

        return package;
    }

    /// <summary>
    /// Maps IFD3's tags the same way. Ids 256, 257 and 259 need a single Short, 273, 279, 50648,
    /// 50656 and 50885 a single Long, and 50752 several Shorts.
    /// </summary>
    private RawIFD3Package GetRawIFD3Package(RawTag[] rawTags)
    {
        RawIFD3Package package = new RawIFD3Package(rawTags);

        foreach (var item in rawTags)
        {
            switch (item.TagID)
            {
                // The same width and height ids as IFD2. Here they must also be single Short
                // values.
                case 256:
                    package.SetImageWidth((ushort)AsArrayOrSingleValue(item));
                    break;
                case 257:
                    package.SetImageHeight((ushort)AsArrayOrSingleValue(item));
                    break;
                case 259:
                    package.SetCompression((ushort)AsArrayOrSingleValue(item));
                    break;
                case 273:
                    package.SetStripOffset((long)AsArrayOrSingleValue(item));
                    break;
                case 279:
                    package.SetStripByteCounts((long)AsArrayOrSingleValue(item));
                    break;
                case 50648:
                    package.SetUnknown1((long)AsArrayOrSingleValue(item));
                    break;
                case 50656:
                    package.SetUnknown2((long)AsArrayOrSingleValue(item));
                    break;
                // The only array-typed id in this IFD. It fails if only one Short is stored.
                case 50752:
                    package.SetUnknown3((ushort[])AsArrayOrSingleValue(item));
                    break;
                case 50885:
                    package.SetUnknown4((long)AsArrayOrSingleValue(item));
                    break;
                default:
                    break;
            }
        }

        return package;
    }

    /// <summary>
    /// Maps IFD0's standard TIFF tags onto setters, including the EXIF and GPS pointer values at
    /// 34665 and 34853. ParseImpl follows those pointers separately from the raw entries. Every
    /// cast is an exact unboxing, so each id must use the type and count its cast expects.
    /// </summary>
    private RawTiffTagPackage AsRawTiffTagPackage(RawTag[] rawTags)
    {
        // The full typed array is given to the package as well as the individual fields.
        RawTiffTagPackage package = new RawTiffTagPackage(rawTags);

        foreach (var item in rawTags)
        {
            switch (item.TagID)
            {
                case 256:
                    package.SetImageWidth((ushort)AsArrayOrSingleValue(item));
                    break;
                case 257:
                    package.SetImageHeight((ushort)AsArrayOrSingleValue(item));
                    break;
                case 258:
                    package.SetBitsPerSample((ushort[])AsArrayOrSingleValue(item));
                    break;
                case 259:
                    package.SetCompression((ushort)AsArrayOrSingleValue(item));
                    break;
                case 262:
                    package.SetPhotometricInterpretation((ushort)AsArrayOrSingleValue(item));
                    break;
                case 270:
                    package.ImageDescription = (string)AsArrayOrSingleValue(item);
                    break;
                case 271:
                    package.SetMake((string)AsArrayOrSingleValue(item));
                    break;
                case 272:
                    package.SetModel((string)AsArrayOrSingleValue(item));
                    break;
                case 273:
                    package.SetStripOffset((long)AsArrayOrSingleValue(item));
                    break;
                case 274:
                    package.SetOrientation((ushort)AsArrayOrSingleValue(item));
                    break;
                case 277:
                    package.SetSamplesPerPixel((ushort)AsArrayOrSingleValue(item));
                    break;
                // Unlike in the IFD2 mapper, 278 is unboxed as long here, so it must be a single
                // Long in IFD0.
                case 278:
                    package.SetRowsPerStrip((long)AsArrayOrSingleValue(item));
                    break;
                case 279:
                    package.SetStripByteCounts((long)AsArrayOrSingleValue(item));
                    break;
                // A single Rational comes back as float, which this cast needs. A multi-valued
                // resolution would be a double[] and fail.
                case 282:
                    package.SetXResolution((float)AsArrayOrSingleValue(item));
                    break;
                case 283:
                    package.SetYResolution((float)AsArrayOrSingleValue(item));
                    break;
                case 284:
                    package.SetPlanarConfiguration((ushort)AsArrayOrSingleValue(item));
                    break;
                case 296:
                    package.SetResolutionUnit((ushort)AsArrayOrSingleValue(item));
                    break;
                case 301:
                    package.SetTransferFunction((ushort[])AsArrayOrSingleValue(item));
                    break;
                case 305:
                    package.SetSoftware((string)AsArrayOrSingleValue(item));
                    break;
                case 306:
                    package.SetDateTime((string)AsArrayOrSingleValue(item));
                    break;
                case 315:
                    package.SetArtist((string)AsArrayOrSingleValue(item));
                    break;
                case 318:
                    package.SetWhitePoint((double[])AsArrayOrSingleValue(item));
                    break;
                case 319:
                    package.SetPrimaryChromaticities((double[])AsArrayOrSingleValue(item));
                    break;
                case 33432:
                    package.SetCopyright((string)AsArrayOrSingleValue(item));
                    break;
                case 513:
                    package.SetJpegInterchangeFormat((long)AsArrayOrSingleValue(item));
                    break;
                case 514:
                    package.SetJpegInterchangeFormatLength((long)AsArrayOrSingleValue(item));
                    break;
                case 529:
                    package.SetYCbCrCoefficients((double[])AsArrayOrSingleValue(item));
                    break;
                case 530:
                    package.SetYCbCrSubSampling((ushort[])AsArrayOrSingleValue(item));
                    break;
                case 531:
                    package.SetYCbCrPositioning((ushort)AsArrayOrSingleValue(item));
                    break;
                case 532:
                    package.SetReferenceBlackWhite((double[])AsArrayOrSingleValue(item));
                    break;
                // Stores the EXIF pointer's value as a typed long. ParseImpl itself reads the raw
                // entry's value field instead.
                case 34665:
                    package.SetExifOffsetValue((long)AsArrayOrSingleValue(item));
                    break;
                // The GPS pointer's typed value, recorded alongside the raw-entry path that
                // ParseImpl follows.
                case 34853:
                    package.SetGpsIfdOffset((long)AsArrayOrSingleValue(item));
                    break;
                default:
                    break;
            }
        }

        return package;
    }

    /// <summary>
    /// Maps EXIF tag ids onto setters of a Cr2ExifTagPackage built over the full tag array. Every
    /// id except 37500 converts its typed value. 37500 is taken from the raw entries instead. Cast
    /// mismatches throw and are caught by ParseImpl only for the blocks it wraps in try.
    /// </summary>
    private RawExifTagPackage AsRawExifTagPackage(RawTag[] rawTags, RawTagEntry[] tags)
    {
        // Created as the Cr2 type so that ParseImpl can cast the returned base reference back to
        // it.
        Cr2ExifTagPackage package = new Cr2ExifTagPackage(rawTags);

        foreach (var item in rawTags)
        {
            switch (item.TagID)
            {
                case 33434:
                    package.SetExposureTime((float)AsArrayOrSingleValue(item));
                    break;
                case 33437:
                    package.SetFNumber((float)AsArrayOrSingleValue(item));
                    break;
                case 34850:
                    package.SetExposureProgram((ushort)AsArrayOrSingleValue(item));
                    break;
                case 34852:
                    package.SetSpectralSensitivity((string)AsArrayOrSingleValue(item));
                    break;
                case 34855:
                    package.SetPhotographicSensitivity((ushort)AsArrayOrSingleValue(item));
                    break;
                case 34856:
                    package.SetOECF((byte[])AsArrayOrSingleValue(item));
                    break;
                case 34864:
                    package.SetSensitivityType((ushort)AsArrayOrSingleValue(item));
                    break;
                case 34865:
                    package.SetStandardOutputSensitivity((long)AsArrayOrSingleValue(item));
                    break;
                case 34866:
                    package.SetRecommendedExposureIndex((long)AsArrayOrSingleValue(item));
                    break;
                // The value is unboxed as ushort before being widened, so these ids must be single
                // Short values even though the setter takes long.
                case 34867:
                    package.SetISOSpeed((long)(ushort)AsArrayOrSingleValue(item));
                    break;
                case 34868:
                    package.SetISOSpeedLatitudeyyy((long)(ushort)AsArrayOrSingleValue(item));
                    break;
                case 34869:
                    package.SetISOSpeedLatitudezzz((long)(ushort)AsArrayOrSingleValue(item));
                    break;
                case 36864:
                    package.SetExifVersion((byte[])AsArrayOrSingleValue(item));
                    break;
                case 36867:
                    package.SetDateTimeOriginal((string)AsArrayOrSingleValue(item));
                    break;
                case 36868:
                    package.SetDateTimeDigitized((string)AsArrayOrSingleValue(item));
                    break;
                case 36880:
                    package.SetOffsetTime((string)AsArrayOrSingleValue(item));
                    break;
                case 36881:
                    package.SetOffsetTimeOriginal((string)AsArrayOrSingleValue(item));
                    break;
                case 36882:
                    package.SetOffsetTimeDigitized((string)AsArrayOrSingleValue(item));
                    break;
                case 37121:
                    package.SetComponentsConfiguration((byte[])AsArrayOrSingleValue(item));
                    break;
                case 37377:
                    package.SetShutterSpeedValue((float)AsArrayOrSingleValue(item));
                    break;
                case 37378:
                    package.SetApertureValue((float)AsArrayOrSingleValue(item));
                    break;
                case 37379:
                    package.SetBrightnessValue((float)AsArrayOrSingleValue(item));
                    break;
                case 37380:
                    package.SetExposureBiasValue((float)AsArrayOrSingleValue(item));
                    break;
                case 37381:
                    package.SetMaxApertureValue((float)AsArrayOrSingleValue(item));
                    break;
                case 37382:
                    package.SetSubjectDistance((float)AsArrayOrSingleValue(item));
                    break;
                case 37383:
                    package.SetMeteringMode((ushort)AsArrayOrSingleValue(item));
                    break;
                case 37384:
                    package.SetLightSource((ushort)AsArrayOrSingleValue(item));
                    break;
                case 37385:
                    package.SetFlash((ushort)AsArrayOrSingleValue(item));
                    break;
                case 37386:
                    package.SetFocalLength((float)AsArrayOrSingleValue(item));
                    break;
                case 37396:
                    package.SetSubjectArea((ushort)AsArrayOrSingleValue(item));
                    break;
                // For the maker note, the typed value is not used. The raw entries are searched
                // for id 37500 and the entry's 4-byte value field is stored instead.
                case 37500:
                    foreach (RawTagEntry entry in tags)
                    {
                        // This is the same field ParseImpl follows to the maker-note IFD. With
                        // several such entries, the last one wins.
                        if (37500u == entry.GetId())
                        {
                            package.SetMakerNote((long)BitConverter.ToInt32(entry.GetValue(), 0));
                        }
                    }
                    break;
                case 37510:
                    package.SetUserComment((byte[])AsArrayOrSingleValue(item));
                    break;
                case 37520:
                    package.SetSubSecTime((string)AsArrayOrSingleValue(item));
                    break;
                case 37521:
                    package.SetSubSecTimeOriginal((string)AsArrayOrSingleValue(item));
                    break;
                case 37522:
                    package.SetSubSecTimeDigitized((string)AsArrayOrSingleValue(item));
                    break;
                case 37888:
                    package.SetTemperature((float)AsArrayOrSingleValue(item));
                    break;
                case 37889:
                    package.SetHumidity((float)AsArrayOrSingleValue(item));
                    break;
                case 37890:
                    package.SetPressure((float)AsArrayOrSingleValue(item));
                    break;
                case 37891:
                    package.SetWaterDepth((float)AsArrayOrSingleValue(item));
                    break;
                case 37892:
                    package.SetAcceleration((float)AsArrayOrSingleValue(item));
                    break;
                case 37893:
                    package.SetCameraElevationAngle((float)AsArrayOrSingleValue(item));
                    break;
                case 40960:
                    package.SetFlashpixVersion((byte[])AsArrayOrSingleValue(item));
                    break;
                case 40961:
                    package.SetColorSpace((ushort)AsArrayOrSingleValue(item));
                    break;
                // Unboxed as ushort and then widened, so a pixel dimension stored as Long would
                // throw here.
                case 40962:
                    package.SetPixelXDimension((long)(ushort)AsArrayOrSingleValue(item));
                    break;
                case 40963:
                    package.SetPixelYDimension((long)(ushort)AsArrayOrSingleValue(item));
                    break;
                case 40964:
                    package.SetRelatedSoundFile((string)AsArrayOrSingleValue(item));
                    break;
                // A single Long value is needed. ParseImpl follows the raw entry for the actual
                // interoperability IFD.
                case 40965:
                    package.SetInteroperabilityIFDPointer((long)AsArrayOrSingleValue(item));
                    break;
                case 41483:
                    package.SetFlashEnergy((float)AsArrayOrSingleValue(item));
                    break;
                case 41484:
                    package.SetSpatialFrequencyResponse((byte[])AsArrayOrSingleValue(item));
                    break;
                case 41486:
                    package.SetFocalPlaneXResolution((float)AsArrayOrSingleValue(item));
                    break;
                case 41487:
                    package.SetFocalPlaneYResolution((float)AsArrayOrSingleValue(item));
                    break;
                case 41488:
                    package.SetFocalPlaneResolutionUnit((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41492:
                    package.SetSubjectLocation((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41493:
                    package.SetExposureIndex((float)AsArrayOrSingleValue(item));
                    break;
                case 41495:
                    package.SetSensingMethod((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41728:
                    package.SetFileSource((byte[])AsArrayOrSingleValue(item));
                    break;
                case 41729:
                    package.SetSceneType((byte[])AsArrayOrSingleValue(item));
                    break;
                case 41730:
                    package.SetCFAPattern((byte[])AsArrayOrSingleValue(item));
                    break;
                case 41985:
                    package.SetCustomRendered((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41986:
                    package.SetExposureMode((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41987:
                    package.SetWhiteBalance((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41988:
                    package.SetDigitalZoomRatio((float)AsArrayOrSingleValue(item));
                    break;
                case 41989:
                    package.SetFocalLengthIn35mmFilm((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41990:
                    package.SetSceneCaptureType((ushort)AsArrayOrSingleValue(item));
                    break;
                // Unboxed as ushort, then converted to float for the setter.
                case 41991:
                    package.SetGainControl((float)(ushort)AsArrayOrSingleValue(item));
                    break;
                case 41992:
                    package.SetContrast((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41993:
                    package.SetSaturation((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41994:
                    package.SetSharpness((ushort)AsArrayOrSingleValue(item));
                    break;
                case 41995:
                    package.SetDeviceSettingDescription((byte[])AsArrayOrSingleValue(item));
                    break;
                case 41996:
                    package.SetSubjectDistanceRange((ushort)AsArrayOrSingleValue(item));
                    break;
                case 42016:
                    package.SetImageUniqueID((string)AsArrayOrSingleValue(item));
                    break;
                case 42032:
                    package.SetCameraOwnerName((string)AsArrayOrSingleValue(item));
                    break;
                case 42033:
                    package.SetBodySerialNumber((string)AsArrayOrSingleValue(item));
                    break;
                case 42034:
                    package.SetLensSpecification((double[])AsArrayOrSingleValue(item));
                    break;
                case 42035:
                    package.SetLensMake((string)AsArrayOrSingleValue(item));
                    break;
                case 42036:
                    package.SetLensModel((string)AsArrayOrSingleValue(item));
                    break;
                case 42037:
                    package.SetLensSerialNumber((string)AsArrayOrSingleValue(item));
                    break;
                case 42080:
                    package.SetCompositeImage((ushort)AsArrayOrSingleValue(item));
                    break;
                case 42081:
                    package.SetSourceImageNumberOfCompositeImage((ushort)AsArrayOrSingleValue(item));
                    break;
                case 42082:
                    package.SetSourceExposureTimesOfCompositeImage((byte[])AsArrayOrSingleValue(item));
                    break;
                case 42240:
                    package.SetGamma((float)AsArrayOrSingleValue(item));
                    break;
                default:
                    break;
            }
        }

        return package;
    }

    /// <summary>
    /// Converts a typed tag into a boxed value that the callers cast. Byte, Short, Long, Rational
    /// and SRational return one element for a count of 1 and an array otherwise. Long widens to
    /// long, and Rational and SRational become float for one value or double[] for several. SByte,
    /// SShort, SLong, Float and Double always return only the first element. Ascii and Undefined
    /// return TagValue as it is, and SubIfd returns null.
    /// </summary>
    private object AsArrayOrSingleValue(RawTag tag)
    {
        // One loop index shared by every copying branch.
        int i;
        // The returned object's runtime type depends on TagType and count, which is why each call
        // site's cast must match both.
        switch (tag.TagType)
        {
            // Returned unchanged, so the caller gets the tag's own value object.
            case RawTagType.Ascii:
                return ((RawAsciiTag)tag).TagValue;

            // A count of 1 returns a boxed byte. Any other length, including 0, goes to the array
            // branch and returns a byte[] of that length.
            case RawTagType.Byte:
                if (((RawByteTag)tag).TagValue.Length == 1)
                {
                    return ((RawByteTag)tag).TagValue[0];
                }
                else
                {
                    // A new array is built, so the caller's array is not the tag's own TagValue.
                    byte[] bRes = new byte[((RawByteTag)tag).TagValue.Length];
                    for (i = 0; i < ((RawByteTag)tag).TagValue.Length; i++)
                    {
                        bRes[i] = ((RawByteTag)tag).TagValue[i];
                    }

                    return bRes;
                }

            // A single Short unboxes only as ushort, so a caller casting it to long throws
            // InvalidCastException.
            case RawTagType.Short:
                if (((RawShortTag)tag).TagValue.Length == 1)
                {
                    return ((RawShortTag)tag).TagValue[0];
                }
                else
                {
                    ushort[] uRes = new ushort[((RawShortTag)tag).TagValue.Length];
                    for (i = 0; i < ((RawShortTag)tag).TagValue.Length; i++)
                    {
                        uRes[i] = ((RawShortTag)tag).TagValue[i];
                    }

                    return uRes;
                }

            // Long is the only type widened on return. A single value is boxed as long and an
            // array becomes long[].
            case RawTagType.Long:
                if (((RawLongTag)tag).TagValue.Length == 1)
                {
                    // Widening here is what lets callers write (long) for a single Long value.
                    return (long)((RawLongTag)tag).TagValue[0];
                }
                else
                {
                    long[] lRes = new long[((RawLongTag)tag).TagValue.Length];
                    for (i = 0; i < ((RawLongTag)tag).TagValue.Length; i++)
                    {
                        lRes[i] = ((RawLongTag)tag).TagValue[i];
                    }

                    return lRes;
                }

            // A single rational becomes a float from its Value. Several become a double[]. A
            // caller expecting double[] for a one-value tag gets a float and fails the cast.
            case RawTagType.Rational:
                if (((RawRationalTag)tag).TagValue.Length == 1)
                {
                    // Converted to float, which matches the (float) casts used for resolution,
                    // exposure and GPS scalar fields.
                    return (float)((RawRationalTag)tag).TagValue[0].Value;
                }

                double[] rRes = new double[((RawRationalTag)tag).TagValue.Length];
                for (i = 0; i < ((RawRationalTag)tag).TagValue.Length; i++)
                {
                    rRes[i] = (double)((RawRationalTag)tag).TagValue[i].Value;
                }

                return rRes;

            // Only the first element is returned. Indexing [0] throws IndexOutOfRangeException if
            // TagValue is empty.
            case RawTagType.SByte:
                return ((RawSByteTag)tag).TagValue[0];

            // The whole value is returned unchanged. Callers cast it to byte[] for ids such as
            // 37510 and 40960.
            case RawTagType.Undefined:
                return ((RawUndefinedTag)tag).TagValue;

            // Only the first signed short is returned, whatever the count.
            case RawTagType.SShort:
                return ((RawSShortTag)tag).TagValue[0];

            case RawTagType.SLong:
                return ((RawSLongTag)tag).TagValue[0];

            case RawTagType.SRational:
                if (((RawSRationalTag)tag).TagValue.Length == 1)
                {
                    return (float)((RawSRationalTag)tag).TagValue[0].Value;
                }

                double[] srRes = new double[((RawSRationalTag)tag).TagValue.Length];
                for (i = 0; i < ((RawSRationalTag)tag).TagValue.Length; i++)
                {
                    srRes[i] = (double)((RawSRationalTag)tag).TagValue[i].Value;
                }

                return srRes;

            // Only the first element of a Float tag is returned.
            case RawTagType.Float:
                return ((RawFloatTag)tag).TagValue[0];

            case RawTagType.Double:
                return ((RawDoubleTag)tag).TagValue[0];

            // SubIfd returns null. A caller that unboxes it to a value type throws
            // NullReferenceException.
            case RawTagType.SubIfd:
                return null;

            // Any TagType value not listed throws ArgumentOutOfRangeException. The GPS and
            // maker-note mappers turn it into an Exception naming the tag id, while the IFD and
            // EXIF mappers let it propagate.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
