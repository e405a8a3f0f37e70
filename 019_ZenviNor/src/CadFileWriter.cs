/*
 * Turns an in-memory CAD image into DXF output, either as text tags or as binary, depending on the
 * requested format. The constructor records the settings, takes the AutoCAD version from the
 * header when there is one, and picks a text encoding, but it writes nothing. Close opens the
 * stream, creates the attribute writer and passes this object to a fixed list of section
 * renderers. Those renderers call back into WriteAttribute, WriteOptionalAttribute,
 * WriteCodeValue, WriteXdata and the other write methods. Every write goes through the single
 * writer field, so these methods only work while Close is running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Provides methods and properties used for export CAD entities to the specified CAD DXF image format.
/// </summary>
internal sealed class CadFileWriter : ICloseable
{
    /// <summary>
    /// Gets or sets the stream container.
    /// </summary>
    /// <value>
    /// The stream container.
    /// </value>
    private StreamContainer streamContainer;

    /// <summary>
    /// Gets or sets the image data stream.
    /// </summary>
    /// <value>
    /// The image data stream.
    /// </value>
    private Stream imageDataStream;

    /// <summary>
    /// Gets or sets the image.
    /// </summary>
    /// <value>
    /// The image.
    /// </value>
    private EldeTix image;

    /// <summary>
    /// Gets or sets the CAD text encoding that is used.
    /// </summary>
    /// <value>
    /// The encoding.
    /// </value>
    private Encoding encoding;

    /// <summary>
    /// Gets or sets the rasterization quality value.
    /// </summary>
    /// <value>
    /// The rasterization quality value.
    /// </value>
    private RasterizationQualityValue rasterizationQuality;

    /// <summary>
    /// Gets the saving CAD image format.
    /// </summary>
    /// <value>
    /// The saving CAD image format.
    /// </value>
    private readonly CadFileFormat savingEldeTixFormat;

    /// <summary>
    /// Gets a value indicating whether we should save classes section.
    /// </summary>
    private readonly bool saveClasses;

    /// <summary>
    /// Gets or sets the writer.
    /// </summary>
    /// <value>
    /// The writer.
    /// </value>
    private ICadAttributeWriter writer;

    /// <summary>
    /// Tables mapping definition.
    /// </summary>
    private EntityTypeNameCache _additionalTablesManager = new EntityTypeNameCache();

    /// <summary>
    /// Gets or sets the AutoCAD saving version.
    /// </summary>
    internal CadAcadVersion acadVersion = CadAcadVersion.AC1032;

    /// <summary>
    /// The writer of the image entities.
    /// </summary>
    internal EldeTixWriter imageWriter = new EldeTixWriter();

    /// <summary>
    /// The writer of the objects section.
    /// </summary>
    internal ObjectExporter tableSectionWriter = new ObjectExporter();

    /// <summary>
    /// Initializes a new instance of the writer.
    /// </summary>
    /// <param name="imageDataStream">The image data stream.</param>
    /// <param name="image">The image.</param>
    /// <param name="rasterizationQuality">The rasterization quality value.</param>
    /// <param name="savingEldeTixFormat">The saving CAD image format.</param>
    /// <param name="saveClasses">Whether the classes section is saved.</param>
    /// <param name="codePage">The code page.</param>
    public CadFileWriter(Stream imageDataStream, EldeTix image, RasterizationQualityValue rasterizationQuality, CadFileFormat savingEldeTixFormat, bool saveClasses, CodePages codePage = CodePages.Default)
    {
        this.imageDataStream = imageDataStream;
        this.image = image;
        this.rasterizationQuality = rasterizationQuality;
        this.savingEldeTixFormat = savingEldeTixFormat;
        this.saveClasses = saveClasses;
        // The default AC1032 stays only when the image has no header; otherwise the header's
        // version replaces it.
        if (image.Header != null)
        {
            acadVersion = image.Header.AcadVersion;
        }

        // GetEncoding reads image.Header and image.fnlw(), so it has to run after image is
        // assigned above.
        encoding = GetEncoding(codePage);
    }

    /// <summary>
    /// Gets the text encoding from the code page and the image header.
    /// </summary>
    /// <param name="codePage">The code page.</param>
    /// <returns>The encoding.</returns>
    private Encoding GetEncoding(CodePages codePage)
    {
        // The starting encoding comes from the requested code page. Decoding falls back to
        // replacement characters instead of throwing, and encoding uses
        // CifReplacingEncoderFallback.
        Encoding result = Encoding.GetEncoding(CodePagesConvertHelper.GetIntCode(codePage), new CifReplacingEncoderFallback(), new DecoderReplacementFallback());
        CadHeader header = image.Header;
        // Without a header, the code-page encoding is returned unchanged.
        if (header == null)
        {
            return result;
        }

        // The result does not depend on the order of the header properties. If the code-page
        // branch runs first, a qualifying version still overwrites its result with UTF-8. If the
        // version branch runs first, the result != Encoding.UTF8 test blocks the code-page branch.
        foreach (KeyValuePair<CadHeaderAttribute, List<CadParameter>> property in header.HeaderProperties)
        {
            string name = property.Key.ToString();
            if (name == ResourceStrings2.GetString(-923320034))
            {
                double version;
                // The matched property's first parameter must exist and be a CadStringParameter,
                // otherwise the index or the cast throws. Two substrings are stripped from the
                // text before parsing.
                string versionText = ((CadStringParameter)property.Value[0]).Value
                    .Replace(ResourceStrings2.GetString(-923319584), string.Empty)
                    .Replace(ResourceStrings2.GetString(-923319561), string.Empty);
                // The 0.01 margin admits values just below the threshold: a parsed 1021 or
                // 1020.995 switches to UTF-8, while 1018 keeps the code-page encoding. Text that
                // fails TryParse under the current culture leaves the encoding as it was.
                if (double.TryParse(versionText, out version) && version + 0.01 >= 1021d)
                {
                    result = Encoding.UTF8;
                }
            }
            else if (name == ResourceStrings2.GetString(-923320305) && result != Encoding.UTF8 && codePage == CodePages.Default && image.fnlw() != null)
            {
                // This replacement happens only when the default code page was requested, so an
                // explicit code page is always kept. It also needs the result not to be UTF-8
                // already and image.fnlw() to return an object.
                result = Encoding.GetEncoding(CodePagesConvertHelper.GetIntCode(image.fnlw().ddsi()), new CifReplacingEncoderFallback(), new DecoderReplacementFallback());
            }
        }

        return result;
    }

    /// <summary>
    /// Writes all sections of the image and closes the output.
    /// </summary>
    public void Close()
    {
        // Renderers run in list order, and that order sets the order of the sections in the
        // output. imageWriter and tableSectionWriter are the instances held in fields; the other
        // renderers are created on each call.
        List<IEldeTixRenderer> renderers = new List<IEldeTixRenderer>();
        renderers.Add(new DwgHeaderWriter2());
        renderers.Add(new CadClassListWriter());
        renderers.Add(new TableSectionWriter());
        renderers.Add(new BlockTableWriter2());
        renderers.Add(imageWriter);
        renderers.Add(tableSectionWriter);
        renderers.Add(new ThumbnailSectionWriter2());
        renderers.Add(new CadAcdsWriter());

        // The using block disposes the container once every section and the closing pair have been
        // written.
        streamContainer = new StreamContainer(imageDataStream, false);
        using (streamContainer)
        {
            // The writer is created here and not in the constructor, so a write method called
            // before Close finds writer null and throws.
            writer = CreateWriter(streamContainer);
            foreach (IEldeTixRenderer renderer in renderers)
            {
                renderer.Render(image, this);
            }

            // A final group-0 pair follows all sections and ends the output.
            WriteAttribute(CadEntityAttribute.Cad000, ResourceStrings2.GetString(-923334657));
        }
    }

    internal string GetEntityTypeName(CadEntityTypeName typeName)
    {
        // Each CadFileWriter owns its own EntityTypeNameCache, so type-name lookups are never
        // shared between writers.
        return _additionalTablesManager.GetTypeName(typeName);
    }

    private ICadAttributeWriter CreateWriter(StreamContainer container)
    {
        // Only the Ascii format gets the tag writer, which also takes rasterizationQuality and
        // saveClasses. Any other format value falls through to the binary writer, which receives
        // only the container and the encoding.
        if (savingEldeTixFormat == CadFileFormat.Ascii)
        {
            return new DxfTagWriter(container, rasterizationQuality, encoding, saveClasses);
        }

        return new CadBinaryWriter(container, encoding);
    }

    internal void WriteBinary(byte[] data, CadEntityAttribute attribute)
    {
        writer.SetBinaryAttribute(attribute, data);
    }

    /// <summary>
    /// Writes the extended data of the container.
    /// </summary>
    /// <param name="container">The extended data container.</param>
    internal void WriteXdata(CadXdataContainer container)
    {
        if (container.Xdatas.Count > 0)
        {
            foreach (CadXdata xdata in container.Xdatas)
            {
                // An extended-data block whose name is null or empty still gets a Cad1001 pair,
                // filled with a fixed resource string, so every block starts with a name.
                string name = string.IsNullOrEmpty(xdata.Name) ? ResourceStrings2.GetString(-923332221) : xdata.Name;
                WriteAttribute(CadEntityAttribute.Cad1001, name);
                foreach (CadCodeValue codeValue in xdata.DataList)
                {
                    int code = (int)codeValue.Attribute;
                    // The group code picks the value type: up to 1009 the string is written as is,
                    // 1010 to 1059 as a double, 1060 to 1070 as a short, and 1071 and above as an
                    // int. For example, code 1040 goes through GetDoubleValue. Unlike
                    // WriteCodeValue, this path does not look at binary payloads.
                    if (code <= 1009)
                    {
                        WriteAttribute(codeValue.Attribute, codeValue.Value);
                    }
                    else if (code >= 1010 && code <= 1059)
                    {
                        WriteAttribute(codeValue.Attribute, codeValue.GetDoubleValue(), false);
                    }
                    else if (code >= 1060 && code <= 1070)
                    {
                        WriteAttribute(codeValue.Attribute, codeValue.GetShortValue());
                    }
                    else if (code >= 1071)
                    {
                        WriteAttribute(codeValue.Attribute, codeValue.GetIntValue());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the application codes stored under the key.
    /// </summary>
    /// <param name="container">The application codes container.</param>
    /// <param name="key">The key.</param>
    internal void WriteApplicationCodes(CadApplicationCodesContainer container, string key)
    {
        // A key that is missing from Codes writes nothing.
        if (container.Codes.Count > 0 && container.Codes.ContainsKey(key))
        {
            foreach (CadApplicationCodes codes in container.Codes[key])
            {
                // Each group is bracketed by two Cad102 pairs. The opening pair is a fixed prefix
                // plus the group name, the group's code values follow, and a closing pair ends it.
                WriteAttribute(CadEntityAttribute.Cad102, ResourceStrings2.GetString(-923326331) + codes.Name);
                foreach (CadCodeValue codeValue in codes.CodesList)
                {
                    WriteCodeValue(codeValue);
                }

                // For the four names matched here, the closing pair carries only the fixed suffix.
                // Any other name is repeated in front of that suffix.
                bool isKnownGroup = codes.Name == ResourceStrings2.GetString(-923319554)
                    || codes.Name == ResourceStrings2.GetString(-923319606)
                    || codes.Name == ResourceStrings2.GetString(-923319645)
                    || codes.Name == ResourceStrings2.GetString(-923319627);
                WriteAttribute(CadEntityAttribute.Cad102, isKnownGroup ? ResourceStrings2.GetString(-923316977) : codes.Name + ResourceStrings2.GetString(-923316977));
            }
        }
    }

    /// <summary>
    /// The optional overloads write nothing for a null value, and the double overload below also
    /// drops NaN.
    /// </summary>
    internal void WriteOptionalAttribute(CadEntityAttribute attribute, bool? value)
    {
        if (value.HasValue)
        {
            WriteAttribute(attribute, value.Value);
        }
    }

    internal void WriteAttribute(CadEntityAttribute attribute, CadParameter parameter, bool flag)
    {
        writer.SetAttribute(attribute, parameter, flag);
    }

    internal void WriteAttribute(CadEntityAttribute attribute, bool value)
    {
        writer.SetAttribute(attribute, value);
    }

    internal void WriteOptionalAttribute(CadEntityAttribute attribute, int? value)
    {
        if (value.HasValue)
        {
            WriteAttribute(attribute, value.Value);
        }
    }

    internal void WriteAttribute(CadEntityAttribute attribute, int value)
    {
        writer.SetAttribute(attribute, value);
    }

    internal void WriteOptionalAttribute(CadEntityAttribute attribute, long? value)
    {
        if (value.HasValue)
        {
            WriteAttribute(attribute, value.Value);
        }
    }

    internal void WriteOptionalAttribute(CadEntityAttribute attribute, short? value)
    {
        if (value.HasValue)
        {
            WriteAttribute(attribute, value.Value);
        }
    }

    internal void WriteAttribute(CadEntityAttribute attribute, short value)
    {
        writer.SetAttribute(attribute, value);
    }

    internal void WriteOptionalAttribute(CadEntityAttribute attribute, double? value)
    {
        // NaN counts as absent: 1.5 is written, but double.NaN produces no pair, the same rule the
        // entity writers apply with their own NaN checks.
        if (value.HasValue && !double.IsNaN(value.Value))
        {
            WriteAttribute(attribute, value.Value, false);
        }
    }

    internal void WriteAttribute(CadEntityAttribute attribute, double value, bool flag)
    {
        writer.SetAttribute(attribute, value, flag);
    }

    internal void WriteAttribute(CadEntityAttribute attribute, long value)
    {
        writer.SetAttribute(attribute, value);
    }

    internal void WriteOptionalAttribute(CadEntityAttribute attribute, string value)
    {
        if (value != null)
        {
            WriteAttribute(attribute, value);
        }
    }

    internal void WriteAttribute(CadEntityAttribute attribute, string value)
    {
        writer.SetAttribute(attribute, value);
    }

    internal void WriteOptionalAttribute(CadEntityAttribute xAttribute, CadEntityAttribute yAttribute, Point2D point)
    {
        if (point != null)
        {
            WriteAttribute(xAttribute, yAttribute, point);
        }
    }

    /// <summary>
    /// The non-optional point overloads dereference the point without a check and throw on null.
    /// Callers holding a point that may be null use the optional forms instead.
    /// </summary>
    internal void WriteAttribute(CadEntityAttribute xAttribute, CadEntityAttribute yAttribute, Point2D point)
    {
        WriteAttribute(xAttribute, point.X, false);
        WriteAttribute(yAttribute, point.Y, false);
    }

    internal void WriteOptionalAttribute(CadEntityAttribute xAttribute, CadEntityAttribute yAttribute, Cad2DPoint point)
    {
        if (point != null)
        {
            // Each coordinate passes through its own optional overload, so one coordinate can be
            // dropped while the others are still written.
            WriteOptionalAttribute(xAttribute, point.foeg());
            WriteOptionalAttribute(yAttribute, point.foeh());
        }
    }

    internal void WriteAttribute(CadEntityAttribute xAttribute, CadEntityAttribute yAttribute, Cad2DPoint point)
    {
        WriteAttribute(xAttribute, point.X, false);
        WriteAttribute(yAttribute, point.Y, false);
    }

    internal void WriteOptionalAttribute(CadEntityAttribute xAttribute, CadEntityAttribute yAttribute, CadEntityAttribute zAttribute, Cad3DPoint point)
    {
        if (point != null)
        {
            WriteOptionalAttribute(xAttribute, point.foeg());
            WriteOptionalAttribute(yAttribute, point.foeh());
            WriteOptionalAttribute(zAttribute, point.foev());
        }
    }

    internal void WriteAttribute(CadEntityAttribute xAttribute, CadEntityAttribute yAttribute, CadEntityAttribute zAttribute, Cad3DPoint point)
    {
        WriteAttribute(xAttribute, point.X, false);
        WriteAttribute(yAttribute, point.Y, false);
        WriteAttribute(zAttribute, point.Z, false);
    }

    internal void WriteAttribute(int code, string value)
    {
        writer.SetAttribute(code, value);
    }

    /// <summary>
    /// Writes the code value with the type that its group code defines.
    /// </summary>
    /// <param name="codeValue">The code value.</param>
    internal void WriteCodeValue(CadCodeValue codeValue)
    {
        int code = codeValue.Code;
        // The raw integer code decides the type that is written, and the same number is cast to
        // CadEntityAttribute for the writer.
        CadEntityAttribute attribute = (CadEntityAttribute)codeValue.Code;
        // When a binary payload is present, it wins over the typed getters below. BitConverter
        // reads from index 0 in machine byte order and throws if the array is shorter than the
        // target type, for example fewer than 8 bytes for a double.
        byte[] data = GetBinaryData(codeValue);
        // Ranges are tried in order and the first match returns. Code 70 becomes a short, 90 or
        // 1071 an int, 160 a long, 10 or 1040 a double, 290 a bool, and anything unmatched, such
        // as 1 or 1001, a string.
        if ((code >= 60 && code <= 79) || (code >= 170 && code <= 179) || (code >= 270 && code <= 289) || (code >= 370 && code <= 389) || (code >= 400 && code <= 409) || (code >= 1060 && code <= 1070))
        {
            WriteAttribute(attribute, data == null ? codeValue.GetShortValue() : BitConverter.ToInt16(data, 0));
            return;
        }

        if ((code >= 90 && code <= 99) || (code >= 420 && code <= 429) || (code >= 440 && code <= 449) || code >= 1071)
        {
            WriteAttribute(attribute, data == null ? codeValue.GetIntValue() : BitConverter.ToInt32(data, 0));
            return;
        }

        if (code >= 160 && code <= 169)
        {
            WriteAttribute(attribute, data == null ? codeValue.GetLongValue() : BitConverter.ToInt64(data, 0));
            return;
        }

        if ((code >= 10 && code <= 59) || (code >= 110 && code <= 149) || (code >= 210 && code <= 239) || (code >= 460 && code <= 469) || (code >= 1010 && code <= 1059))
        {
            WriteAttribute(attribute, data == null ? codeValue.GetDoubleValue() : BitConverter.ToDouble(data, 0), false);
            return;
        }

        if (code >= 290 && code <= 299)
        {
            WriteAttribute(attribute, data == null ? codeValue.GetBoolValue() : BitConverter.ToBoolean(data, 0));
            return;
        }

        // In the string case, a payload is written as BitConverter.ToString text, that is
        // hyphen-separated hex pairs such as 0A-FF.
        WriteAttribute(attribute, data == null ? codeValue.Value : BitConverter.ToString(data, 0));
    }

    internal void WriteEntry(KeyValuePair<CadEntityAttribute, string> entry)
    {
        writer.__n1a560b7ca40e925baee64aad(entry.Key, entry.Value);
    }

    private byte[] GetBinaryData(CadCodeValue codeValue)
    {
        // A non-empty Value means there is no payload, and so does the Cad001 attribute even when
        // its value is empty. In both cases the typed getters or the string Value are used
        // instead.
        if (!string.IsNullOrEmpty(codeValue.Value) || codeValue.Attribute == CadEntityAttribute.Cad001)
        {
            return null;
        }

        return codeValue.GetBinaryData();
    }
}
