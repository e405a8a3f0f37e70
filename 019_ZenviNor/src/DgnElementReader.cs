/*
 * Reads elements from a binary design-file stream, one element per call to ReadElement.
 * ReadMetadata parses a four-byte header and a body, a switch on the element type builds the
 * matching element object, and header types that own following records pull them by calling
 * ReadElement again on the same stream. Cell headers and shared cell definitions gather each
 * following element flagged as part of a compound, then seek back to the first one that is not, so
 * the stream must support Seek. A null result stands for end of stream, a short read, an
 * end-of-design marker or an unhandled type. CollectRootElements works apart from the stream,
 * building elements from already grouped records of level 0.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.FileFormats.Dgn.DgnElements;

internal sealed partial class DgnElementReader
{
    internal List<DgnElementBase> CollectRootElements(Dictionary<int, List<RecordBase6>> recordsByLevel)
    {
        // The factory is built from the records of every level, even though only the level-0 entry
        // is turned into elements below.
        DgnElementFactory factory = new DgnElementFactory(FlattenRecords(recordsByLevel));
        var elements = new List<DgnElementBase>();
        foreach (var entry in recordsByLevel)
        {
            // Dictionary keys are unique, so at most one entry passes this test; input without key
            // 0 yields an empty list.
            if (entry.Key == 0)
            {
                elements.AddRange(factory.CreateElements(entry));
            }
        }
        return elements;
    }

    public DgnElementBase ReadElement(Stream stream, bool preserveData)
    {
        DgnElementMetadata metadata;
        DgnElementBase element;
        DgnElementType type;
        // Set only for SharedCellDefinition and CellHeader; those collect their children in the
        // loop after the switch.
        bool isComposite = false;
        metadata = ReadMetadata(stream);
        if (metadata == null)
        {
            return null;
        }
        type = metadata.Type;
        switch (type)
        {
            case DgnElementType.DigitizerSetup:
                element = new DgnDigitizerElement(metadata.GetData());
                break;
            case DgnElementType.TCB:
                element = new DgnRootElement(metadata.GetData());
                break;
            case DgnElementType.Symbology:
                element = new DgnSymbologyLevelElement(metadata.GetData());
                break;
            case DgnElementType.GroupData:
                // GroupData and ApplicationElement are split by level: only the named level gets
                // the dedicated class, and any other level falls back to the generic core element.
                if (metadata.GetLevel() == DgnLevelNumber.MicrostationPreferences)
                {
                    element = new DgnColorPalette(metadata.GetData());
                    break;
                }
                element = new DgnCoreElement(metadata.GetData());
                break;
            case DgnElementType.ApplicationElement:
                if (metadata.GetLevel() == DgnLevelNumber.TagSet)
                {
                    element = new DgnTagSetElement(metadata.GetData(), metadata.Properties.Attribute);
                    break;
                }
                element = new DgnCoreElement(metadata.GetData());
                break;
            case DgnElementType.SharedCellDefinition:
                element = new DgnSharedCellDefinitionElement(metadata.GetData());
                isComposite = true;
                break;
            case DgnElementType.SharedCellElement:
                element = new DgnSharedCellElement(metadata.GetData(), preserveData);
                break;
            case DgnElementType.Line:
                element = new DgnLineElement(metadata.GetData(), preserveData, false);
                break;
            case DgnElementType.PolyLine:
                element = new DgnPolyLineElement(metadata.GetData(), preserveData);
                break;
            case DgnElementType.Curve:
                element = new DgnCurveLineElement(metadata.GetData(), preserveData);
                break;
            case DgnElementType.Text:
                element = new DgnTextElement(metadata.GetData(), preserveData);
                break;
            case DgnElementType.Ellipse:
                element = new DgnEllipseElement(metadata.GetData(), preserveData);
                break;
            case DgnElementType.Arc:
                element = new DgnArcElement(metadata.GetData(), preserveData);
                break;
            case DgnElementType.Shape:
                element = new DgnShapeElement(metadata.GetData(), preserveData);
                break;
            case DgnElementType.BSplineKnot:
                element = new DgnSplineKnotElement(metadata.GetData());
                break;
            case DgnElementType.BSplinePole:
                element = new DgnSplinePoleElement(metadata.GetData(), preserveData);
                break;
            case DgnElementType.BSplineWeigthFactor:
                element = new DgnSplineWeightFactorElement(metadata.GetData());
                break;
            case DgnElementType.BSplineCurveHeader:
                // B-spline curves, text nodes and surfaces read their follow-on elements directly
                // through the helpers below, which recurse into ReadElement.
                element = ReadBSplineCurve(metadata.GetData(), stream, preserveData);
                break;
            case DgnElementType.TextNode:
                element = ReadTextNode(metadata.GetData(), stream, preserveData);
                break;
            case DgnElementType.Cone:
                element = new DgnConeElement(metadata.GetData(), preserveData);
                break;
            case DgnElementType.Unknown:
                element = new DgnCoreElement(metadata.GetData());
                break;
            case DgnElementType.CellHeader:
                element = new DgnCellHeaderElement(metadata.GetData(), preserveData);
                isComposite = true;
                break;
            case DgnElementType.ComplexShapeHeader:
            case DgnElementType.ComplexChainHeader:
                // Complex headers and the 3D solid and surface headers get a callback that reads
                // the next element from this same stream with the same preserveData, so the
                // element itself decides when and how many further records to read.
                element = new DgnCompoundElement(metadata.GetData(), new ElementReaderFunc(() => ReadElement(stream, preserveData)), preserveData);
                break;
            case DgnElementType.BSplineSurfaceHeader:
                element = ReadSurface(metadata.GetData(), stream, preserveData);
                break;
            case DgnElementType.SolidHeader3D:
                element = new Dgn3DSurfaceElement(metadata.GetData(), DgnSurface3DType.Solid, new ElementReaderFunc(() => ReadElement(stream, preserveData)), preserveData);
                break;
            case DgnElementType.SurfaceHeader3D:
                element = new Dgn3DSurfaceElement(metadata.GetData(), DgnSurface3DType.Surface, new ElementReaderFunc(() => ReadElement(stream, preserveData)), preserveData);
                break;
            case DgnElementType.TagValue:
                element = new DgnTagValueElement(metadata.GetData());
                break;
            case DgnElementType.DimensionElement:
                element = new DgnDimensionElement(metadata.GetData());
                break;
            case DgnElementType.NonGraphicalExtendedElement:
                element = new DgnCoreElement(metadata.GetData());
                break;
            case DgnElementType.EndOfDesignMarker:
                // The end marker and unhandled types both yield null, which callers treat like end
                // of stream; the element's bytes have already been consumed by ReadMetadata.
                return null;
            default:
                return null;
        }

        if (isComposite)
        {
            // position always holds the offset just past the last element accepted as a child,
            // starting just past the header. Example: header ends at 40, children end at 80 and
            // 120, and the element at 120 lacks the compound flag, so two children are added and
            // the stream is reset to 120.
            var position = stream.Position;
            var composite = (ICompositeDgnElement)element;
            DgnElementBase child;
            // Each child is itself read through ReadElement, so a nested header has already
            // consumed its own children before this loop looks at the next element.
            while ((child = ReadElement(stream, preserveData)) != null && child.Metadata.IsPartOfCompound)
            {
                composite.AddChild(child);
                position = stream.Position;
            }

            // A null child means end of stream or an unhandled record and no seek is done; a
            // non-member element is un-read so the next ReadElement call returns it.
            if (child != null)
            {
                stream.Seek(position, SeekOrigin.Begin);
            }
        }

        // Metadata is applied last, after any children are attached, and its result is what the
        // caller receives.
        return element.ApplyMetadata(metadata);
    }

    private DgnElementBase ReadSurface(byte[] data, Stream stream, bool preserveData)
    {
        DgnSplineKnotElement knot = null;
        var surface = new DgnSurfaceElement(data);
        // One element is read ahead: a knot is attached and marks the surface non-uniform, while
        // anything else stays pending and is used as the first boundary, or as the first pole when
        // there are no boundaries.
        var pending = ReadElement(stream, preserveData);
        if (pending is DgnSplineKnotElement knotElement)
        {
            knot = knotElement;
        }

        if (knot != null)
        {
            surface.IsUniform = false;
            surface.SetKnotElement(knot);
            pending = null;
        }

        // Exactly BoundElementsCount boundaries are expected; on the first element that is not
        // drawable, including null at end of stream, the partly filled surface is returned and
        // that element is not pushed back.
        for (int index = 0; index < surface.BoundElementsCount; index++)
        {
            DgnElementBase boundary;
            if (pending != null)
            {
                boundary = pending;
                pending = null;
            }
            else
            {
                boundary = ReadElement(stream, preserveData);
            }

            if (!(boundary is DgnDrawableEntityBase boundaryElement))
            {
                return surface;
            }

            surface.AddBoundaryElement(boundaryElement);
        }

        // Poles follow the boundaries, and for a rational surface each pole must be directly
        // followed by a weight factor. Example: 2 boundaries and PolesCountV 3 with IsRational
        // true consume 2 + 3×2 = 8 elements after the optional knot.
        for (int index = 0; index < surface.PolesCountV; index++)
        {
            DgnElementBase pole;
            if (pending != null)
            {
                pole = pending;
                pending = null;
            }
            else
            {
                pole = ReadElement(stream, preserveData);
            }

            if (!(pole is DgnSplinePoleElement poleElement))
            {
                return surface;
            }

            surface.AddPole(poleElement);

            if (surface.IsRational)
            {
                if (!(ReadElement(stream, preserveData) is DgnSplineWeightFactorElement weightFactor))
                {
                    return surface;
                }

                surface.AddWeightFactor(weightFactor);
            }
        }

        return surface;
    }

    private DgnElementBase ReadBSplineCurve(byte[] data, Stream stream, bool preserveData)
    {
        var curve = new DgnBSplineCurveElement(data);
        // After the header comes an optional knot and then a pole; a null here leaves the curve
        // with neither.
        var next = ReadElement(stream, preserveData);
        if (next == null)
        {
            return curve;
        }

        if (next.Metadata.Type == DgnElementType.BSplineKnot)
        {
            curve.KnotElement = next as DgnSplineKnotElement;
            // The element after a knot is consumed even when it is not a pole, in which case
            // PoleElement ends up null.
            curve.PoleElement = ReadElement(stream, preserveData) as DgnSplinePoleElement;
        }
        else if (next is DgnSplinePoleElement poleElement)
        {
            curve.PoleElement = poleElement;
        }

        // Any other follow-on element has been read and is dropped, not pushed back.
        return curve;
    }

    private DgnElementBase ReadTextNode(byte[] data, Stream stream, bool preserveData)
    {
        var textNode = new DgnMultiTextElement(data, preserveData);
        // Exactly LinesNumber elements are read; ones that are not drawable, including null past
        // the end of the stream, still use up an iteration and are skipped.
        for (int index = 0; index < textNode.LinesNumber; index++)
        {
            var line = ReadElement(stream, preserveData);
            if (line is DgnDrawableEntityBase)
            {
                textNode.AddEntity((DgnDrawableEntityBase)line);
            }
        }

        return textNode;
    }

    private DgnElementMetadata ReadMetadata(Stream stream)
    {
        // Null is returned whenever the header or the body cannot be read in full; any short read
        // counts, whatever its cause.
        byte[] header = new byte[4];
        if (stream.Read(header, 0, header.Length) < header.Length)
        {
            return null;
        }

        DgnElementMetadata metadata;
        int bodyLength;
        // Byte 0 holds the level in its low six bits and the compound flag in its top bit; byte 1
        // holds the type in its low seven bits and the deleted flag in its top bit. Example: 0x85
        // gives level 5 with the compound flag set, and 0x91 gives type 17 marked deleted.
        var level = (DgnLevelNumber)(header[0] & 0x3F);
        var isPartOfCompound = (header[0] & 128) > 0;
        var type = (DgnElementType)(header[1] & 0x7F);
        var isDeleted = (header[1] & 128) > 0;
        metadata = new DgnElementMetadata();
        metadata.SetLevel(level);
        metadata.Type = type;
        metadata.IsDeleted = isDeleted;
        metadata.IsPartOfCompound = isPartOfCompound;
        // The stored length counts 16-bit words, so the body is twice that many bytes: a stored 18
        // means a 36-byte body.
        bodyLength = ByteArrayReader2.ReadUInt16(header, 2) * 2;
        byte[] body = new byte[bodyLength];
        if (stream.Read(body, 0, body.Length) < body.Length)
        {
            return null;
        }

        // At least 32 bytes are needed because the display fields reach up to byte 31; shorter
        // bodies leave those fields unset here.
        if (bodyLength >= 32 && metadata.HasDisplayHeader())
        {
            metadata.SetGraphicGroup(ByteArrayReader2.ReadUInt16(body, 24));
            metadata.SetProperties(new DgnElementProperties(ByteArrayReader2.ReadUInt16(body, 28), body));
            // Byte 30 packs the line style in its low three bits and the weight in its upper five:
            // 0x1A gives style 2 and weight 3.
            metadata.LineStyle = (ZenviNor.FileFormats.Cad.CadConsts.CadLineStyle)(body[30] & 0x07);
            metadata.LineWeight = (byte)((body[30] & 0xf8) >> 3);
            metadata.SetColor(body[31]);
        }

        // The full body is stored whether or not the display fields were parsed.
        metadata.SetData(body);
        return metadata;
    }
}
