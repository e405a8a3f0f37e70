/*
 * Turns CMX document elements into a binary record and back. WriteObject writes a presence flag,
 * the element's assembly-qualified type name, then fields specific to that type; ReadObject reads
 * the flag and name and picks the matching reader. Each Read method must therefore consume fields
 * in exactly the order and types its Write method produced them. Layers, groups and procedures end
 * with their child elements through BinaryStreamList, while styles, strings and rectangles go
 * through converters resolved from ConverterRegistry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxDocumentSerializer2 : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer)
    {
        // The flag lets null round-trip: after reading a false flag, ReadObject returns null, and
        // no type name follows in the stream.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }
        // Containers record their parent type's name rather than the runtime type. Where that
        // parent is CmxLayer, CmxGroup or CmxProcedure, ReadObject's exact type comparisons can
        // then match it.
        var type = value is IElementContainer
            ? value.GetType().BaseType
            : value.GetType();

        writer.Write(type.AssemblyQualifiedName);

        // A value that is not an ICmxDocElement fails this cast with an InvalidCastException
        // before any branch is tried.
        var element = (ICmxDocElement) value;
        if (element is CmxObject)
        {
            WriteCmxObject((CmxObject) element, writer);
        }
        else if (element is CmxLayer)
        {
            WriteLayer((CmxLayer) element, writer);
        }
        else if (element is CmxGroup)
        {
            WriteGroup((CmxGroup) element, writer);
        }
        else if (element is CmxProcedure)
        {
            WriteProcedure((CmxProcedure) element, writer);
        }
        else
        {
            throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312512077), GetType().FullName, type.FullName));
        }
    }

    public object ReadObject(BinaryReader reader)
    {
        if (reader.ReadBoolean() == false)
        {
            return null;
        }

        // Types are compared by exact equality, so a stored subclass name is not sent to its
        // parent's reader and falls through to the exception below.
        var type = Type.GetType(reader.ReadString());
        if (type == typeof (CmxObject))
        {
            return ReadCmxObject(reader);
        }
        else if (type == typeof (CmxLayer))
        {
            return ReadLayer(reader);
        }
        else if (type == typeof (CmxGroup))
        {
            return ReadGroup(reader);
        }
        else if (type == typeof (CmxProcedure))
        {
            return ReadProcedure(reader);
        }

        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312512029), GetType().FullName, type.FullName));
    }

    private void WriteCmxObject(CmxObject value, BinaryWriter writer)
    {
        // FillStyle
        ConverterRegistry.Resolve(typeof (CmxFillStyle)).WriteObject(value.FillStyle, writer);
        
        // Outline
        ConverterRegistry.Resolve(typeof (CmxOutline)).WriteObject(value.Outline, writer);
        
        // ObjectSpec
        ObjectSerializer.WriteObject(value.ObjectSpec, typeof (ICmxObjectSpec), writer);
    }

    private CmxObject ReadCmxObject(BinaryReader reader)
    {
        // FillStyle
        var fillStyle =
            (CmxFillStyle) ConverterRegistry.Resolve(typeof (CmxFillStyle)).ReadObject(reader);

        // Outline
        var outline =
            (CmxOutline) ConverterRegistry.Resolve(typeof (CmxOutline)).ReadObject(reader);

        // Spec
        var spec =
            (ICmxObjectSpec) ObjectSerializer.ReadObject(typeof (ICmxObjectSpec), reader);

        // The object is rebuilt from the three values, read in the same order WriteCmxObject wrote
        // them.
        return new CmxObject
        {
            FillStyle = fillStyle,
            Outline = outline,
            ObjectSpec = spec
        };
    }

    /// <summary>
    /// ReadLayer reads these back as UInt32, string, Int32, Boolean and then the element list, so
    /// the field types and order here must stay in step with it.
    /// </summary>
    private void WriteLayer(CmxLayer value, BinaryWriter writer)
    {
        // Flags
        writer.Write(value.Flags);

        // Name
        ConverterRegistry.Resolve(typeof (string)).WriteObject(value.Name, writer);

        // Number
        writer.Write(value.Number);

        // IsVisible
        writer.Write(value.IsVisible);

        // Elements
        WriteElements(value, writer);
    }

    private CmxLayer ReadLayer(BinaryReader reader)
    {
        var flags = reader.ReadUInt32();
        var name = (string) ConverterRegistry.Resolve(typeof (string)).ReadObject(reader);
        var number = reader.ReadInt32();
        var visible = reader.ReadBoolean();
        var elements = ReadElements(reader);

        // The layer always comes back as an ElementLayer built over the read elements, whatever
        // concrete layer type was written.
        return new ElementLayer(elements)
        {
            Flags = flags,
            Name = name,
            Number = number,
            IsVisible = visible
        };
    }

    /// <summary>
    /// Groups and procedures share this layout, bound box then elements; only the recorded type
    /// name tells them apart when reading.
    /// </summary>
    private void WriteGroup(CmxGroup value, BinaryWriter writer)
    {
        ConverterRegistry.Resolve(typeof (RectangleF)).WriteObject(value.BoundBox, writer);
        WriteElements(value, writer);
    }

    private CmxGroup ReadGroup(BinaryReader reader)
    {
        var boundBox = (RectangleF) ConverterRegistry.Resolve(typeof (RectangleF)).ReadObject(reader);
        var elements = ReadElements(reader);

        // Read groups are rebuilt as CmxElementGroup, and read procedures as CmxElementList.
        return new CmxElementGroup(elements)
        {
            BoundBox = boundBox
        };
    }

    private void WriteProcedure(CmxProcedure value, BinaryWriter writer)
    {
        ConverterRegistry.Resolve(typeof (RectangleF)).WriteObject(value.BoundBox, writer);
        WriteElements(value, writer);
    }

    private CmxProcedure ReadProcedure(BinaryReader reader)
    {
        var boundBox = (RectangleF) ConverterRegistry.Resolve(typeof (RectangleF)).ReadObject(reader);
        var elements = ReadElements(reader);

        return new CmxElementList(elements)
        {
            BoundBox = boundBox
        };
    }

    /// <summary>
    /// Children are handed to BinaryStreamList right after the container's own fields, and
    /// ReadElements reads them back at the same point in the stream.
    /// </summary>
    private void WriteElements(CmxContainer container, BinaryWriter writer)
    {
        BinaryStreamList<ICmxDocElement>.CreateFrom(container.Elements, writer, null);
    }

    private IList<ICmxDocElement> ReadElements(BinaryReader reader)
    {
        return BinaryStreamList<ICmxDocElement>.ReadFrom(reader);
    }
}
