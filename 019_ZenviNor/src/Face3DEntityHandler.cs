/*
 * Writes a 3D face entity through the base handler, whose HasExtraData calls the empty
 * PrepareFaceData and FinishFaceData hooks in that order and returns true, so Close goes on to
 * write the collected handle references.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class Face3DEntityHandler : EntityHandlerBase
{
    protected Cad3DFace face3D;

    public Face3DEntityHandler(BitWriter5 writer, Cad3DFace face, DimensionData documentData) : base(writer, face, AcDbObjectType.FACE3D, documentData)
    {
        face3D = face;
    }

    protected override bool HasExtraData()
    {
        PrepareFaceData();
        FinishFaceData();
        return true;
    }

    protected virtual void PrepareFaceData()
    {
    }

    protected virtual void FinishFaceData()
    {
    }

    public override void WriteString(string text)
    {
        WriteStringField(text);
    }
}
