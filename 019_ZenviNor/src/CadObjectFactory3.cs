/*
 * Maps each CAD object kind to the record writer class that serializes it. Every Create method
 * receives the same three inputs (a BitWriter5, the object and the DimensionData) and hands them
 * unchanged to the chosen writer's constructor, so the writer owns the output from then on.
 * CreateReader builds a header reader from the inherited wrapped stream, GetEldeTix() and read
 * context, so those members must be set before it is called.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using System.IO;

internal class CadObjectFactory3 : CadObjectWriterFactory
{
    public override CadHeaderReader3 CreateReader()
    {
        // The wrapped stream is cast to Stream, so it has to be a Stream at run time or this call
        // throws.
        return new DwgHeaderReader((Stream)this.wrappedStream, GetEldeTix(), this.readContext);
    }

    public override CadParameterSink CreateSource(CadObjectWriter writer)
    {
        return new PltSetFlagCommand(writer);
    }

    public override CadObjectRecord3 CreateBlockControl(BitWriter5 writer, CadBlockTableObject obj, DimensionData data)
    {
        return new ResetVisibilityEntity(writer, obj, data);
    }

    public override CadObjectRecord3 CreateLine(BitWriter5 writer, CadLine obj, DimensionData data)
    {
        return new CadEntityPartWriter(writer, obj, data);
    }

    public override CadObjectRecord3 CreateMLeader(BitWriter5 writer, CadMLeader obj, DimensionData data)
    {
        return new LeaderTextStyle(writer, obj, data);
    }

    public override CadObjectRecord3 CreateMLeaderStyle(BitWriter5 writer, CadMLeaderStyleObject obj, DimensionData data)
    {
        return new MLeaderStyleWriter(writer, obj, data);
    }

    public override CadObjectRecord3 CreateSpline(BitWriter5 writer, CadSpline obj, DimensionData data)
    {
        return new SplineFlagsHandler(writer, obj, data);
    }

    public override CadObjectRecord3 CreateXRecord(BitWriter5 writer, CadXRecord obj, DimensionData data)
    {
        return new DefaultsConfigurator(writer, obj, data);
    }

    public override CadObjectRecord3 CreateLineType(BitWriter5 writer, CadLineTypeTableObject obj, DimensionData data)
    {
        return new ShortRecord(writer, obj, data);
    }

    public override CadObjectRecord3 CreateSolid3D(BitWriter5 writer, Cad3DSolid obj, DimensionData data)
    {
        return new CadPointInitializer(writer, obj, data);
    }

    /// <summary>
    /// UCS control records and single UCS records both take a CadUcsTableObject, so the caller
    /// picks the writer by which method it calls, not by the object's type.
    /// </summary>
    public override CadObjectRecord3 CreateUcsControl(BitWriter5 writer, CadUcsTableObject obj, DimensionData data)
    {
        return new BoolWriter(writer, obj, data);
    }

    public override CadObjectRecord3 CreateUcs(BitWriter5 writer, CadUcsTableObject obj, DimensionData data)
    {
        return new ValueSetterHandler(writer, obj, data);
    }

    /// <summary>
    /// The view control and view methods likewise share CadViewTableObject and differ only in the
    /// writer returned.
    /// </summary>
    public override CadObjectRecord3 CreateViewControl(BitWriter5 writer, CadViewTableObject obj, DimensionData data)
    {
        return new DisabledFlagWriter(writer, obj, data);
    }

    public override CadObjectRecord3 CreateView(BitWriter5 writer, CadViewTableObject obj, DimensionData data)
    {
        return new ShortValueApplier(writer, obj, data);
    }
}
