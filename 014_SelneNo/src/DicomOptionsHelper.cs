/*
 * Builds and repairs DICOM save options and turns the DICOM package of an XMP packet into a list
 * of data elements. CreateDefaultDicomOptions produces JPEG-compressed defaults. NormalizeOptions
 * uses those defaults to fill in a null options object or a null Compression, and creates the
 * settings object for the selected codec when the type is JPEG or JPEG 2000 but its settings are
 * missing. ReadXmpTags looks up the DICOM package and, through AddTag, copies each of fourteen
 * named properties that has a string value into a DataElement for the matching DicomTag.
 */
using System.Collections.Generic;
using System;
using SelneNo;
using SelneNo.FileFormats.Dicom;
using SelneNo.ImageOptions;
using SelneNo.Xmp;
using SelneNo.Xmp.Schemas.Dicom;
using SelneNo.Xmp.Types;

/// <summary>
/// Provides common wrapper for DICOM format.
/// </summary>
internal static class DicomOptionsHelper
{
    /// <summary>
    /// Creates the default <see cref="DicomOptions"/> for single <see cref="RasterImage"/> saving.
    /// </summary>
    /// <returns>The default value for <see cref="DicomOptions"/>.</returns>
    public static DicomOptions CreateDefaultDicomOptions()
    {
        // Each call returns a new object graph, so NormalizeOptions can attach the default
        // Compression to a caller's options without sharing it with later calls.
        return new DicomOptions() { Compression = new Compression() { Type = CompressionType.Jpeg, Jpeg = new JpegOptions() } };
    }
    
    /// <summary>
    /// Returns an empty list, never null, when the packet is null or has no DICOM package; element
    /// order follows the AddTag calls below.
    /// </summary>
    public static System.Collections.Generic.List<DataElement> ReadXmpTags(XmpPacketWrapper packet)
    {
        DicomPackage dicomPackage;
        List<DataElement> tags = new List<DataElement>();
        if (packet != null)
        {
            // The `as` cast yields null when the package is missing or of another type, and then
            // no tags are added.
            if ((dicomPackage = packet.GetPackage(StringDecoder.DecodeString(312670132)) as DicomPackage) != null)
            {
                // Properties whose value converts to a null string are left out, so the list holds
                // only properties present in the package.
                AddTag(tags, DicomTags.rbd, dicomPackage[StringDecoder.DecodeString(312670056)]);
                AddTag(tags, DicomTags.rbc, dicomPackage[StringDecoder.DecodeString(312669961)]);
                AddTag(tags, DicomTags.rdg, dicomPackage[StringDecoder.DecodeString(312669991)]);
                AddTag(tags, DicomTags.rdd, dicomPackage[StringDecoder.DecodeString(312669896)]);
                AddTag(tags, DicomTags.rdc, dicomPackage[StringDecoder.DecodeString(312669906)]);
                AddTag(tags, DicomTags.rdi, dicomPackage[StringDecoder.DecodeString(312669946)]);
                AddTag(tags, DicomTags.rah, dicomPackage[StringDecoder.DecodeString(312669829)]);
                AddTag(tags, DicomTags.rbs, dicomPackage[StringDecoder.DecodeString(312669864)]);
                AddTag(tags, DicomTags.raz, dicomPackage[StringDecoder.DecodeString(312669770)]);
                AddTag(tags, DicomTags.roz, dicomPackage[StringDecoder.DecodeString(312669777)]);
                AddTag(tags, DicomTags.rag, dicomPackage[StringDecoder.DecodeString(312669814)]);
                AddTag(tags, DicomTags.rbq, dicomPackage[StringDecoder.DecodeString(312669724)]);
                AddTag(tags, DicomTags.roy, dicomPackage[StringDecoder.DecodeString(312669729)]);
                AddTag(tags, DicomTags.rbw, dicomPackage[StringDecoder.DecodeString(312670669)]);
            }
        }
        return tags;
    }
    /// <summary>
    /// Sets the missing or incomplete properties of the options to default values.
    /// </summary>
    /// <param name="options">The options to check.</param>
    /// <returns>The default value of options with properties values.</returns>
    public static DicomOptions NormalizeOptions(DicomOptions options)
    {
        // Defaults are built before the null check so that a null input returns a complete default
        // object.
        DicomOptions defaults = CreateDefaultDicomOptions();
        if (options == null)
            return defaults;
        // Only one branch runs. A missing Compression is replaced by the JPEG default; otherwise
        // only the sub-options of the selected type are created. Example: Type Jpeg2000 with
        // Jpeg2000 null gets new Jpeg2000Options, while Jpeg stays null.
        if (options.Compression == null)
            options.Compression = defaults.Compression;
        else if (options.Compression.Type == CompressionType.Jpeg && options.Compression.Jpeg == null)
            options.Compression.Jpeg = new JpegOptions();
        else if (options.Compression.Type == CompressionType.Jpeg2000 && options.Compression.Jpeg2000 == null)
            options.Compression.Jpeg2000 = new Jpeg2000Options();
        // The instance passed in is returned, changed in place.
        return options;
    }
    
    private static void AddTag(List<DataElement> tags, DicomTag tag, XmpValue value)
    {
        // The explicit string conversion of the XmpValue decides whether the tag is present, and
        // the same conversion supplies the element's value.
        if (((string)value) != null)
            tags.Add(new DataElement(tag, (string)value, true));
    }
}
