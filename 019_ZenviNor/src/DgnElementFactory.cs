/*
 * Turns DGN record objects into typed drawing elements. A type switch chooses the element class
 * and metadata type, and lines and text pass checks that may reject them as null. Surviving
 * elements get metadata whose color comes from the palette given to the constructor, so callers
 * must expect null for rejected or unsupported records.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.FileFormats.Dgn.DgnElements;

/// <summary>
/// Converts DGN records into typed DgnElement objects.
/// </summary>
internal sealed partial class DgnElementFactory
{
    /// <summary>
    /// Indexed by record color plus one; if its Entries are null, every color becomes opaque black.
    /// </summary>
    private readonly FontMetricsTable2 palette;

    public DgnElementFactory(FontMetricsTable2 a)
    {
        palette = a;
    }

    /// <summary>
    /// Only the list half of the pair is used; the integer key is dropped.
    /// </summary>
    internal List<DgnElementBase> CreateElements(KeyValuePair<int, List<RecordBase6>> a)
    {
        return CreateElements(a.Value);
    }

    /// <summary>
    /// Matches on the record's runtime type and the first matching case wins. RecordHeader10 and
    /// any unlisted type produce null with no metadata.
    /// </summary>
    private DgnElementBase CreateElement(RecordBase6 a)
    {
        if (a == null) return null;
        DgnElementBase b = null;
        DgnElementMetadata c = null;

        switch (a)
        {
            case BinaryRecord10 t:
                {
                    c = CreateMetadata(a, DgnElementType.Line);
                    b = new DgnLineElement(t);
                    b = ValidateLine((DgnLineElement)b);
                    break;
                }
            case BoundedRecord2 o:
                {
                    c = CreateMetadata(a, DgnElementType.Arc);
                    b = new DgnArcElement(o);
                    break;
                }
            case SpatialRecord i:
                {
                    c = CreateMetadata(a, DgnElementType.Ellipse);
                    b = new DgnEllipseElement(i);
                    break;
                }
            case PropertyBlock c1:
                {
                    c = CreateMetadata(a, DgnElementType.Text);
                    b = new DgnTextElement(c1);
                    b = ValidateText(a, (DgnTextElement)b);
                    break;
                }
            case FileSection3 w:
                {
                    c = CreateMetadata(a, DgnElementType.Shape);
                    b = new DgnShapeElement(w);
                    break;
                }
            case ModelSection k:
                {
                    c = CreateMetadata(a, DgnElementType.Curve);
                    b = new DgnCurveLineElement(k);
                    break;
                }
            case CharacterMapTable h:
                {
                    c = CreateMetadata(a, DgnElementType.PolyLine);
                    b = new DgnPolyLineElement(h);
                    // Polylines go through the same vertex check as single lines.
                    b = ValidateLine((DgnLineElement)b);
                    break;
                }
            case HeaderRecord5 g:
                {
                    c = CreateMetadata(a, DgnElementType.CellHeader);
                    b = new DgnCellHeaderElement(g);
                    break;
                }
            case RecordHeader10 _:
                {
                    break;
                }
            case TableRecord2 ro:
                {
                    c = CreateMetadata(a, DgnElementType.SharedCellElement);
                    b = new DgnSharedCellElement(ro);
                    break;
                }
            case Package ad:
                {
                    c = CreateMetadata(a, DgnElementType.DimensionElement);
                    b = new DgnDimensionElement(ad);
                    break;
                }
        }

        // Metadata is attached only to elements that survived validation.
        if (b != null)
        {
            b = b.WithMetadata(c);
        }

        return b;
    }

    /// <summary>
    /// Drops text whose property flags have bit 0x80 set: flags 0x81 give null, while 0x01 keeps
    /// the element.
    /// </summary>
    private DgnElementBase ValidateText(RecordBase6 a, DgnTextElement b)
    {
        PropertyBlock c = (PropertyBlock)a;
        int d = c.GetAbfk().Properties.Flags;
        if ((d & 128) != 0)
        {
            return null;
        }

        return b;
    }

    /// <summary>
    /// Rejects the element if any vertex coordinate is NaN, infinite or at least 1e20 in magnitude,
    /// then if the first and second vertices match exactly, as (1,2,3) and (1,2,3) do. Only those
    /// two vertices are compared, so a polyline whose first two points match is dropped even if
    /// later points differ.
    /// </summary>
    private DgnElementBase ValidateLine(DgnLineElement a)
    {
        foreach (DgnPoint vertex in a.Vertices)
        {
            if (!IsValidPoint(vertex))
            {
                return null;
            }
        }

        DgnPoint first = a.Vertices[0];
        DgnPoint last = a.Vertices[1];

        if (first.X == last.X && first.Y == last.Y && first.Z == last.Z)
        {
            a = null;
        }

        return a;
    }

    private bool IsValidPoint(DgnPoint a)
    {
        if (IsValidCoordinate(a.X) && IsValidCoordinate(a.Y) && IsValidCoordinate(a.Z))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// NaN fails this test because any comparison with NaN is false, so it counts as invalid along
    /// with infinities.
    /// </summary>
    private bool IsValidCoordinate(double a)
    {
        double fd = a;

        if (Math.Abs(fd) < 1e20)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The type is always set. The color is set only when the record implements IAbfkProvider;
    /// otherwise the metadata keeps its default color.
    /// </summary>
    private DgnElementMetadata CreateMetadata(RecordBase6 a, DgnElementType b)
    {
        IAbfkProvider c = null;
        DgnElementMetadata d = new DgnElementMetadata();
        d.Type = b;

        IAbfkProvider fc = a as IAbfkProvider;

        if (fc != null)
        {
            c = fc;
        }

        if (c != null)
        {
            d.SetColor(GetColor(c));
        }

        return d;
    }

    /// <summary>
    /// Adds one to the symbology color before indexing, and any result above 255 falls back to
    /// entry 0, so color 4 reads entry 5 and color 255 reads entry 0. The entry's three bytes are
    /// packed under a fixed 0xFF alpha, so (0x10, 0x20, 0x30) yields 0xFF102030.
    /// </summary>
    private int GetColor(IAbfkProvider a)
    {
        uint fgbc = a.GetAbfk().Symbology.Color + 1;

        if (fgbc < 0 || fgbc > 255)
        {
            fgbc = 0;
        }

        if (palette.Entries == null)
        {
            return unchecked((int)0xff000000);
        }

        ByteTriplet fgrm = palette.Entries[(int)fgbc];
        return unchecked((int)0xff000000 | fgrm.ByteOne << 16 | fgrm.ByteTwo << 8 | fgrm.ByteThree);
    }

    /// <summary>
    /// Forwards to CreateElement unchanged.
    /// </summary>
    private DgnElementBase ConvertRecord(RecordBase6 a)
    {
        return CreateElement(a);
    }

    [Serializable]
    private sealed class ElementFilter
    {
        public static Converter2<DgnElementBase, bool> Filter;
        public static readonly DgnElementFactory.ElementFilter Instance = new DgnElementFactory.ElementFilter();

        /// <summary>
        /// Predicate that keeps non-null results, that is, elements not rejected during conversion.
        /// </summary>
        internal bool IsNotNull(DgnElementBase a)
        {
            return a != null;
        }
    }
}
