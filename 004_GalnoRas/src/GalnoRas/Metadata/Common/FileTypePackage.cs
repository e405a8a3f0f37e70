/*
 * Wraps a detected file's format, MIME type and extension as a metadata package of type
 * FileFormat. Each value is stored in the base package's named value store through private
 * setters, so all three are fixed at construction.
 */
namespace GalnoRas.Metadata.Common;

using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Tagging;

[ComVisible(false)]
public class FileTypePackage : CustomPackage
{
    internal FileTypePackage(FileFormat fileFormat, string mimeType, string extension) : base(MetadataType.FileFormat)
    {
        this.FileFormat = fileFormat;
        this.MimeType = mimeType;
        this.Extension = extension;
    }

    public FileFormat FileFormat
    {
        // The enum is stored as an int and cast back to FileFormat on read.
        get => (FileFormat)this.GetValue("FileFormat").ToStruct<int>(0);
        private set => this.SetValue("FileFormat", (int)value);
    }

    public string MimeType
    {
        get => this.GetValue("MimeType").ToClass<string>();
        private set => this.SetValue("MimeType", value);
    }

    public string Extension
    {
        get => this.GetValue("Extension").ToClass<string>();
        private set => this.SetValue("Extension", value);
    }

    /// <summary>
    /// Only FileFormat and MimeType receive descriptors here. FileFormat is read-only, typed as an
    /// integer and shown through an enum interpreter.
    /// </summary>
    internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
    {
        yield return new PropertyDescriptor
        (
            nameof(this.FileFormat),
            MetadataPropertyType.Integer,
            PropertyAccessLevels.Read,
            new EnumValueInterpreter2(typeof(FileFormat)),
            Tags.Content.FileFormat
        );
        yield return new PropertyDescriptor(nameof(this.MimeType), Tags.Content.FileFormat);
    }
}
