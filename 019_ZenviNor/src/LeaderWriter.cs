/*
 * Writes a leader entity's fields to a bit stream in a fixed order. HasExtraData drives the
 * sequence, and the virtual hooks WriteExtra, WriteTextWidth, WriteTrailer and WriteFooter let
 * subclasses add or change fields at set places. WriteOptionalPoint adds a field only for some
 * document labels.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class LeaderWriter : EntityHandlerBase
{
    protected readonly CadLeader Leader;

    public LeaderWriter(BitWriter5 writer, CadLeader leader, DimensionData document)
        : base(writer, leader, AcDbObjectType.LEADER, document)
    {
        Leader = leader;
    }

    protected override bool HasExtraData()
    {
        WriteFlag(false);
        WriteSmallInt(Leader.AnnotType);
        WriteSmallInt(Leader.PathType);
        // The count is written before the points so that a reader knows how many follow.
        int count = Leader.Coordinates.Count;
        WriteInteger(count);
        foreach (Cad3DPoint point in Leader.Coordinates)
        {
            WritePoint3D(point);
        }

        WritePoint3D(Leader.EndPointPrj);
        WritePoint3D(Leader.Extrusion);
        WritePoint3D(Leader.HorizontalDirection);
        WritePoint3D(Leader.OffsetBlock);
        WriteOptionalPoint();
        WriteExtra();
        WriteTextWidth();
        WriteFlag(Leader.HookLineFlag != 0);
        // A missing ArrowHeadFlag is written as true, the same as the value 1. Any other value
        // writes false.
        WriteFlag(!Leader.ArrowHeadFlag.HasValue || Leader.ArrowHeadFlag.Value == 1);
        WriteTrailer();
        WriteFooter();
        return true;
    }

    protected void WriteOptionalPoint()
    {
        // When the document label differs from the resource string, a newly constructed point is
        // written.
        if (GetDocument().GetLabel() != ResourceStrings2.GetString(-923302609))
        {
            Cad3DPoint point = new Cad3DPoint();
            WritePoint3D(point);
        }
    }

    protected virtual void WriteExtra()
    {
    }

    protected virtual void WriteTrailer()
    {
    }

    protected virtual void WriteFooter()
    {
    }

    /// <summary>
    /// Writes zero followed by TextWidth.
    /// </summary>
    protected virtual void WriteTextWidth()
    {
        WriteDouble(0d);
        WriteDouble(Leader.TextWidth);
    }

    public override void WriteString(string value)
    {
        WriteStringField(value);
    }
}
