/*
 * Writes a 2D polyline entity through the base handler. Its HasExtraData writes flag, surface
 * type, start and end width, thickness, elevation, extrusion and the number of 2D vertex children,
 * then returns true so the base writes the collected handle references. The remaining helpers
 * build owner-style handle entries from entity and handle pairs.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class Polyline2DEntityHandler : EntityHandlerBase
{
    protected CadPolyline polyline;

    public Polyline2DEntityHandler(BitWriter5 writer, CadPolyline polylineEntity, DimensionData documentData) : base(writer, polylineEntity, AcDbObjectType.POLYLINE_2D, documentData)
    {
        polyline = polylineEntity;
    }

    protected override bool HasExtraData()
    {
        WriteSmallInt((short)polyline.Flag);
        WriteSmallInt(polyline.SurfaceType);
        WriteDouble(polyline.StartWidth);
        WriteDouble(polyline.EndWidth);
        WriteThickness(polyline.Thickness);
        WriteDouble(polyline.Elevation);
        WriteExtrusion(polyline.ExtrusionDirection);
        // Only Cad2DVertex children are counted; for example, three vertices plus one other child
        // object write 3.
        WriteInteger(CountVertices());
        return true;
    }

    public override void WriteString(string text)
    {
        WriteStringField(text);
    }

    private int CountVertices()
    {
        var count = 0;
        foreach (var cadEntityBase in polyline.ChildObjects)
        {
            if (cadEntityBase is Cad2DVertex)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Builds a code 3 entry from the pair's handle, the same code the base uses for hard owners.
    /// </summary>
    private HandleEntry CreateOwnerEntry(Pair<CadEntityBase, long> pair)
    {
        var entry = new HandleEntry();
        entry.SetCode(3);
        entry.SetIndex(CountSignificantBytes(pair.GetSecond()));
        entry.SetHandle(pair.GetSecond());
        return entry;
    }

    [Serializable]
    private sealed class HandleSelectorCache
    {
        public static readonly HandleSelectorCache Instance = new HandleSelectorCache();
        public static Converter2<CadEntityBase, Pair<CadEntityBase, long>> Selector;

        /// <summary>
        /// Pairs an entity with its ObjectHandle parsed as hexadecimal; a non-hex handle throws
        /// FormatException.
        /// </summary>
        internal Pair<CadEntityBase, long> SelectHandlePair(CadEntityBase entity)
        {
            return new Pair<CadEntityBase, long>(entity, Convert.ToInt64(entity.ObjectHandle, 16));
        }
    }
}
