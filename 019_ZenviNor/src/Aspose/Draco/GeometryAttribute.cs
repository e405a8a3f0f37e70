/*
 * Holds the layout of one geometry attribute: how many components each value has, their data type,
 * whether they are normalized, the byte stride and offset, the attribute kind and a 16-bit id. All
 * state is in plain fields behind get/set properties, which can be set in any order, and CopyFrom
 * duplicates a whole descriptor.
 */
using System.Runtime.InteropServices;

namespace Aspose.Draco;

/// <summary>
/// Keeps the type hidden from COM clients even if the assembly is COM-visible.
/// </summary>
[ComVisible(false)]
public class GeometryAttribute
{
    private int componentsCount;

    private DataType dataType;

    private bool normalized;

    private int byteStride;

    private int byteOffset;

    private AttributeType attributeType;

    /// <summary>
    /// As a ushort the id is limited to 0 through 65535.
    /// </summary>
    private ushort uniqueId;

    public int ComponentsCount
    {
        get
        {
            return componentsCount;
        }
        set
        {
            componentsCount = value;
        }
    }

    public DataType DataType
    {
        get
        {
            return dataType;
        }
        set
        {
            dataType = value;
        }
    }

    public bool Normalized
    {
        get
        {
            return normalized;
        }
        set
        {
            normalized = value;
        }
    }

    public int ByteStride
    {
        get
        {
            return byteStride;
        }
        set
        {
            byteStride = value;
        }
    }

    public int ByteOffset
    {
        get
        {
            return byteOffset;
        }
        set
        {
            byteOffset = value;
        }
    }

    public AttributeType AttributeType
    {
        get
        {
            return attributeType;
        }
        set
        {
            attributeType = value;
        }
    }

    public ushort UniqueId
    {
        get
        {
            return uniqueId;
        }
        set
        {
            uniqueId = value;
        }
    }

    /// <summary>
    /// Only the kind, data type, component count and id are shown, so two descriptors can print the
    /// same while their normalized flag, stride or offset differ.
    /// </summary>
    public override string ToString()
    {
        return string.Format("Aspose.Draco.GeometryAttribute(), AttributeType: {0}, DataType: {1}, Components: {2}, UniqueId: {3}", new object[4] { AttributeType, DataType, ComponentsCount, UniqueId });
    }

    /// <summary>
    /// Copies all seven values through the property setters, so overrides of this virtual method
    /// can add their own state. A null attr throws NullReferenceException on the first read.
    /// </summary>
    public virtual void CopyFrom(GeometryAttribute attr)
    {
        ComponentsCount = attr.ComponentsCount;
        DataType = attr.DataType;
        Normalized = attr.Normalized;
        ByteStride = attr.ByteStride;
        ByteOffset = attr.ByteOffset;
        AttributeType = attr.AttributeType;
        UniqueId = attr.UniqueId;
    }
}
