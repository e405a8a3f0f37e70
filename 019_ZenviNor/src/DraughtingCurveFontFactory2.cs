/*
 * Supplies a new IFC2X3 predefined draughting curve font entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class DraughtingCurveFontFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        IIfcEntity entity = new IfcDraughtingPreDefinedCurveFont2X3();
        return entity;
    }
}
