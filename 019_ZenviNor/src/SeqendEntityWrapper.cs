/*
 * Handles a SEQEND entity. When a polyline or insert is read, the seqend is appended to that
 * parent's ChildObjects and the handler is disabled. Text is read and written through the label
 * helpers, and both extended-data checks report true.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class SeqendEntityWrapper : CadEntityHandler2
{
    private CadSeqend _Seqend;

    public SeqendEntityWrapper(CadSeqend seqend, AcDbObjectType objectType, DimensionData data)
        : base(seqend, objectType, data)
    {
        _Seqend = seqend;
    }

    public override bool HasExtendedData()
    {
        return true;
    }

    /// <summary>
    /// Returns true for any writer; the argument is not consulted.
    /// </summary>
    protected override bool HasExtraData(BitWriter5 writer)
    {
        return true;
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string text)
    {
        WriteLabel(text);
    }

    public override void ReadPolylineBase(CadPolylineBase polyline)
    {
        polyline.ChildObjects.Add(_Seqend);
        SetEnabled(false);
    }

    public override void ReadInsertObject(CadInsertObject insert)
    {
        insert.ChildObjects.Add(_Seqend);
        SetEnabled(false);
    }
}
