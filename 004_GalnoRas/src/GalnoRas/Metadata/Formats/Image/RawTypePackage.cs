/*
 * Describes a raw file type with a byte order stored as an int under the "ByteOrder" key. The
 * constructor writes it, and the ByteOrder getter reads it back. FetchKnownPropertyDescriptors
 * adds a read-only, enum-interpreted descriptor after the base ones.
 */
using System.Collections.Generic;

namespace GalnoRas.Metadata.Formats.Image;

using System.Runtime.InteropServices;
using Common;

[ComVisible(false)]
public class RawTypePackage : FileTypePackage
{
    internal RawTypePackage(FileFormat fileFormat, string contentType, string extension, ByteOrder byteOrder) :
        base(fileFormat, contentType, extension)
    {
        AddProperty(byteOrder);
    }

    public ByteOrder ByteOrder    
    {
        // This casts back the int that AddProperty stored under the same key.
        get { return (ByteOrder)GetValue("ByteOrder").ToStruct<int>(0); }
    }

    private void AddProperty(ByteOrder value)
    {
        this.SetValue("ByteOrder", (int)value);
    }

    internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
    {
        foreach (PropertyDescriptor property in base.FetchKnownPropertyDescriptors())
        {
            yield return property;
        }
        yield return new PropertyDescriptor("ByteOrder", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(ByteOrder)));
    }
}
