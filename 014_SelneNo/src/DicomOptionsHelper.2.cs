/*
 * Builds and repairs DICOM save options, and collects DICOM values from an XMP packet.
 * CreateDefaultDicomOptions produces JPEG compression with fresh JpegOptions.
 * NormalizeDicomOptions uses that default to fill in a null options object or null compression,
 * and adds missing JPEG or JPEG 2000 settings that match the chosen compression type.
 * ReadXmpDicomValues fetches one package from the packet and turns each present string value into
 * a ParameterBinding tied to a Registry2 entry.
 */
using System;
using System.Collections.Generic;
using SelneNo.Xmp;
using SelneNo.Xmp.Schemas.Dicom;
using SelneNo.Xmp.Types;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Dicom;

internal static class DicomOptionsHelper
{
    /// <summary>
    /// Returns a new object on each call, so handing out its Compression in NormalizeDicomOptions
    /// shares nothing between callers.
    /// </summary>
    public static DicomOptions CreateDefaultDicomOptions()
    {
        return new DicomOptions()
        {
            Compression = new Compression()
            {
                Type = CompressionType.Jpeg, 
                Jpeg = new JpegOptions()
            }
        };
    }

    /// <summary>
    /// Returns an empty list, never null, when the packet is null, when the package is missing or
    /// of another type, or when no value is present; bindings keep the fixed order below.
    /// </summary>
    public static List<ParameterBinding> ReadXmpDicomValues(XmpPacketWrapper packet)
    {
        List<ParameterBinding> bindings = new List<ParameterBinding>();
        if (packet != null)
        {
            // The as-cast yields null for a package of any other type, and that case is treated as
            // absent.
            DicomPackage package = packet.GetPackage(StringTable.GetString(1523034951)) as DicomPackage;
            if (package != null)
            {
                AddValue(bindings, Registry2.Entry8x128, package[StringTable.GetString(1523034923)]);
                AddValue(bindings, Registry2.Entry8x112, package[StringTable.GetString(1523034890)]);
                AddValue(bindings, Registry2.Entry16x48, package[StringTable.GetString(1523035092)]);
                AddValue(bindings, Registry2.Entry16x32, package[StringTable.GetString(1523035083)]);
                AddValue(bindings, Registry2.Entry16x16, package[StringTable.GetString(1523035041)]);
                AddValue(bindings, Registry2.Entry16x64, package[StringTable.GetString(1523035033)]);
                AddValue(bindings, Registry2.Entry8x33, package[StringTable.GetString(1523034742)]);
                AddValue(bindings, Registry2.ExtraEntry1, package[StringTable.GetString(1523034731)]);
                AddValue(bindings, Registry2.Entry8x96, package[StringTable.GetString(1523034697)]);
                AddValue(bindings, Registry2.Entry32x17, package[StringTable.GetString(1523034658)]);
                AddValue(bindings, Registry2.ExtraEntry2, package[StringTable.GetString(1523034629)]);
                AddValue(bindings, Registry2.ExtraEntry3, package[StringTable.GetString(1523034879)]);
                AddValue(bindings, Registry2.Entry32x16, package[StringTable.GetString(1523034834)]);
                AddValue(bindings, Registry2.Entry8x4192, package[StringTable.GetString(1523034830)]);
            }
        }

        return bindings;
    }

    /// <summary>
    /// Changes and returns the given object instead of copying it. Only one branch runs, so
    /// compression of any type other than JPEG or JPEG 2000 is left untouched.
    /// </summary>
    public static DicomOptions NormalizeDicomOptions(DicomOptions options)
    {
        DicomOptions defaults = CreateDefaultDicomOptions();
        if (options == null)
        {
            return defaults;
        }

        if (options.Compression == null)
        {
            options.Compression = defaults.Compression;
        }
        else if (options.Compression.Type == CompressionType.Jpeg && options.Compression.Jpeg == null)
        {
            options.Compression.Jpeg = new JpegOptions();
        }
        else if (options.Compression.Type == CompressionType.Jpeg2000 && options.Compression.Jpeg2000 == null)
        {
            options.Compression.Jpeg2000 = new Jpeg2000Options();
        }

        return options;
    }

    private static void AddValue(List<ParameterBinding> bindings, IndexedEntry entry, XmpValue value)
    {
        // The XmpValue's string conversion decides presence: a null result skips the entry, and
        // any other string is bound with the flag set to true.
        if ((string)value != null)
        {
            bindings.Add(new ParameterBinding(entry, (string)value, true));
        }
    }
}
