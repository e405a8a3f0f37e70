/*
 * Writes a viewport entity. The base handler is set up with the viewport object type and the mesh
 * data. The extra-data step writes the center point, width and height, then runs five overridable
 * hooks that do nothing here.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class ViewportRecord3 : EntityHandlerBase
{
    private CadViewport viewport;

    public ViewportRecord3(BitWriter5 eldeTix, CadViewport obj, DimensionData dwgMesh)
        : base(eldeTix, obj, AcDbObjectType.VIEWPORT, dwgMesh)
    {
        this.SetViewport(obj);
    }

    protected CadViewport GetViewport()
    {
        return this.viewport;
    }

    protected void SetViewport(CadViewport value)
    {
        this.viewport = value;
    }

    //CenterPoint
    protected override bool HasExtraData()
    {
        WritePoint3D(this.GetViewport().CenterPoint);
        WriteDouble(this.GetViewport().Width);
        WriteDouble(this.GetViewport().Height);

        // Hook two runs before hook one, so an override's output for step two comes before step
        // one's.
        this.OnWriteStepTwo();
        this.OnWriteStepOne();
        this.OnWriteStepThree();
        this.OnWriteStepFour();
        this.OnWriteStepFive();
        // Returns true in every case, after writing.
        return true;
    }

    protected virtual void OnWriteStepOne()
    {
    }

    protected virtual void OnWriteStepTwo()
    {
    }

    protected virtual void OnWriteStepThree()
    {
    }

    protected virtual void OnWriteStepFour()
    {
    }

    protected virtual void OnWriteStepFive()
    {
    }

    public override void WriteString(string ownerDictHnd)
    {
        this.WriteStringField(ownerDictHnd);
    }
}
